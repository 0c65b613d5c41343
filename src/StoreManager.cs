/*
 * Keeps the player's coin balance in PlayerPrefs under GameEnums.totalCoins, mirrored in the
 * static totalCoins. It raises coinsUpdatedEvent after each change so listeners can refresh.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Events;


public class StoreManager : MonoBehaviour {

    public delegate void CoinsUpdateStatus();

    public static event CoinsUpdateStatus coinsUpdatedEvent;

    public static int totalCoins = 0;

    public static int GetCoins()
    {
        totalCoins = PlayerPrefs.GetInt(GameEnums.totalCoins, totalCoins);
        return totalCoins;
    }
    public static void AddCoins(int _coins, bool toastEnable=true)
    {
        // Rereads the saved balance before adding, then clamps at 0: 30 plus -50 stores 0. The
        // toast appears only for positive gains.
        totalCoins = GetCoins();
        totalCoins += _coins;
        totalCoins = Mathf.Clamp(totalCoins, 0, int.MaxValue);
        PlayerPrefs.SetInt(GameEnums.totalCoins, totalCoins);
        if (coinsUpdatedEvent != null) {
            coinsUpdatedEvent();
        }
        Debug.LogError("-->> AddCoins "+_coins);
        if (AdManager.instance&& _coins>0&& toastEnable)
        { 
            AdManager.instance.ShowToast(_coins + " 金币获得");
        }
    }

    public static void DeductCoins(int coins)
    {
        // Subtracts from the cached static value without rereading PlayerPrefs.
        totalCoins -= coins;
        totalCoins = Mathf.Clamp(totalCoins, 0, int.MaxValue);
        PlayerPrefs.SetInt(GameEnums.totalCoins, totalCoins);
        if (coinsUpdatedEvent != null) {
            coinsUpdatedEvent();
        }
    }
}
