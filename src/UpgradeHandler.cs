/*
 * Runs the skin shop on a horizontal scroll snap. Each screen index is also an index into prices
 * and unlocked, and unlocked is stored as a bool array under the charactersBought key. Every
 * frame, Update picks which of the play, buy or social buttons shows for the current screen.
 * Screens 3, 5 and 7 unlock through share or follow actions after a two-second delay instead of
 * coins. Screen 2 is always owned.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.UI.Extensions;

public class UpgradeHandler : MonoBehaviour
{
    [SerializeField] Button buyBtn;
    [SerializeField] Button socialBtn;
    [SerializeField] GameObject playbtn;
    [SerializeField] Text priceTxt;
    [SerializeField] Text socialTxt;
    [SerializeField] HorizontalScrollSnap horizonScroll;
    [SerializeField] GameObject[] socialIcons;
    public bool[] unlocked;
    [SerializeField] Color _orgColor;
    [SerializeField] Color color1;
    [SerializeField] Color color2;
    [SerializeField] Color color3;
    /// <summary>
    /// Coin cost per screen index. Its length fixes the size of the saved unlocked array.
    /// </summary>
    int[] prices = new int[] {
        100,
        100,
        0,
        400,
        450,
        500,
        500,//6
        450,
        400,
        450,
        500,
        350,
        400,
        250,//13
        200,
        300,
        100,//16
        400,
        450,
        500,
        250,
        400,
        450,
        350,
        350,
        300,
        500,
        400
    };


    void Awake()
    {
         // Default length is the number of prices, so every screen has an owned flag.
         unlocked = PlayerPrefsX.GetBoolArray(GameEnums.charactersBought, false, prices.Length);
         // Screen 2 is forced to owned and saved back, so one skin is always playable.
         unlocked[2] = true;
         PlayerPrefsX.SetBoolArray(GameEnums.charactersBought, unlocked);
         ShareIconsCheck();
    }
    
    void ShareIconsCheck()
    {
        // socialIcons must have at least as many entries as unlocked. A null entry is skipped, and
        // a non-null icon is shown only while its screen is locked.
        for(int i = 0; i<unlocked.Length; i++)
        {
            if(socialIcons[i])
            socialIcons[i].SetActive(!unlocked[i]);
        }
    }

    void Update()
    {
        // This runs every frame, so the buttons follow the scroll position without any event
        // wiring.
        if(unlocked[horizonScroll._currentScreen])
        {
            playbtn.SetActive(true);
            buyBtn.gameObject.SetActive(false);
            socialBtn.gameObject.SetActive(false);
        }
        else
        {
            buyBtn.gameObject.SetActive(true);
            playbtn.SetActive(false);
            socialBtn.gameObject.SetActive(false);
            // The price text is filled even on the social screens, where the buy button is then
            // hidden.
            priceTxt.text = prices[horizonScroll._currentScreen].ToString();
            if(horizonScroll._currentScreen==3)
            {
                socialTxt.text = "SHARE";
                socialBtn.image.color = color1;
                buyBtn.gameObject.SetActive(false);
                socialBtn.gameObject.SetActive(true);
            }
            else if(horizonScroll._currentScreen==5)
            {
                socialTxt.text = "FOLLOW";
                socialBtn.image.color = color2;
                buyBtn.gameObject.SetActive(false);
                socialBtn.gameObject.SetActive(true);
            }
            else if(horizonScroll._currentScreen==7)
            {
                socialTxt.text = "FOLLOW";
                socialBtn.image.color = color3;
                buyBtn.gameObject.SetActive(false);
                socialBtn.gameObject.SetActive(true);
            }
        }
    }

    public void BuyChar()
    {
         // On the social screens, the unlock is scheduled before the share or follow call and
         // completes two seconds later, with no result checked.
         if(horizonScroll._currentScreen==3)
        {
            StartCoroutine(Unlock(horizonScroll._currentScreen));
            if(AdManager.instance)
            AdManager.instance.FacebookShare(0);
            return;
        }
        else if(horizonScroll._currentScreen==5)
        {
            StartCoroutine(Unlock(horizonScroll._currentScreen));
            if(AdManager.instance)
            AdManager.instance.TwitterFollow(0);
            return;
        }
         else if(horizonScroll._currentScreen==7)
        {
            StartCoroutine(Unlock(horizonScroll._currentScreen));
            if(AdManager.instance)
            AdManager.instance.InstagramFollow(0);
            return;
        }
        Debug.Log("Current char "+horizonScroll._currentScreen);
        // The comparison uses >=, so exact change buys. For example, 250 coins buys screen 13 and
        // leaves 0.
        if(StoreManager.GetCoins() >= prices[horizonScroll._currentScreen])
        {
            StoreManager.DeductCoins(prices[horizonScroll._currentScreen]);
            unlocked[horizonScroll._currentScreen] = true;
            PlayerPrefsX.SetBoolArray(GameEnums.charactersBought, unlocked);
            return;
        }
        else
        {
            Debug.Log("Not enough coins");
            return;
        }
    }
    
       /// <summary>
       /// Waits two seconds, then marks the screen owned, saves the array and refreshes the social
       /// icons.
       /// </summary>
       IEnumerator Unlock(int i)
    {
        yield return new WaitForSeconds(2f);
        unlocked[i] = true;
        PlayerPrefsX.SetBoolArray(GameEnums.charactersBought, unlocked);
        ShareIconsCheck();
    }
}
