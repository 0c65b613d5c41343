/*
 * Shows a countdown on a gift button, which becomes claimable once the configured minutes and
 * seconds have passed since the recorded claim time. The static oldtime is shared by every
 * TimerGift and starts at DateTime's default value, so the gift reads Free Gift until the first
 * claim sets it. Claiming goes through UIHandler, which advances its gift index and shows the
 * normal or challenge-mode buttons.
 */
using System;
using UnityEngine.UI;
using UnityEngine;
using DG.Tweening;

public class TimerGift : MonoBehaviour
{
    [SerializeField]
    int secs;

    [SerializeField]
    Text timerTxt;

    static DateTime oldtime;
    [SerializeField]
    Transform icon;

    [SerializeField]
    Transform rewardPos;

    [SerializeField]
    GameObject claimEffect;
    [SerializeField]
    Transform coinStatusPos;

    [SerializeField]
    bool isMenuGift;

    TimeSpan duration = new TimeSpan(0, 3, 0);

    [SerializeField]
    int mins = 3;

    public static bool isShowed = false;

    void Start()
    {
        duration = new TimeSpan(0, mins, secs);

        UIHandler.Instance.ShowGiftButton(UIHandler._giftIndex);
        if (GameManager.isChallengeMode)
        {
            UIHandler.Instance.ShowGiftButtonChMode(UIHandler._giftIndex);
        }

        icon.eulerAngles = new Vector3(0, 0, -15);
        icon.DORotate(Vector3.forward * 15, 0.5f).SetLoops(100, LoopType.Yoyo).SetEase(Ease.InSine);
    }

    // Update is called once per frame
    void Update()
    {

        // Before any claim, oldtime is DateTime.MinValue, so the difference is far larger than
        // duration. After a claim with a 3-minute duration and 70 s elapsed, the label shows
        // 00:01:50.
        TimeSpan diff = System.DateTime.Now - oldtime;

        TimeSpan timerVal = duration - diff;
        if (timerVal.TotalSeconds > 0)
        {
            TimeSpan cntDown = new TimeSpan(0, timerVal.Minutes, timerVal.Seconds);
            timerTxt.text = cntDown.ToString();

        }
        else
        {
            timerTxt.text = "Free Gift";
        }
    }

    public void ClaimGift()
    {
        // The label also serves as the ready flag: a claim is accepted only while Update is
        // showing Free Gift.
        if (timerTxt.text.Contains("Free"))
        {

            UIHandler.Instance.ClaimGift(rewardPos.transform, coinStatusPos);
            claimEffect.SetActive(true);

            // The start time is recorded only on the first claim, because isShowed stays true
            // after that.
            if (!isShowed)
            {
                oldtime = System.DateTime.Now;
                isShowed = true;
                Debug.Log(" time now "+System.DateTime.Now);

            }

            UIHandler._giftIndex++;
            // Indexes 0 and 1 show that gift button. Past 1, button 5 is shown and a menu gift
            // hides itself.
            if (UIHandler._giftIndex <= 1)
            {
                if (!GameManager.isChallengeMode)
                {

                    UIHandler.Instance.ShowGiftButton(UIHandler._giftIndex);
                }
                else
                {
                    UIHandler.Instance.ShowGiftButtonChMode(UIHandler._giftIndex);

                }
            }
            else
            {
                if (!GameManager.isChallengeMode)
                {

                    UIHandler.Instance.ShowGiftButton(5);
                }
                else
                {
                    UIHandler.Instance.ShowGiftButtonChMode(5);

                }



                if (isMenuGift)
                {
                    gameObject.SetActive(false);
                }
            }

        }

    }

    public void ShareClaim()
    {
        if (AdManager.instance)
        {
            AdManager.instance.FacebookShare(0);
        }
        // Invoke looks the method up by name after 2 seconds, so renaming ClaimGift breaks these
        // share and follow paths.
        Invoke("ClaimGift", 2);
    }
    public void FollowClaim()
    {
        if (AdManager.instance)
        {
            AdManager.instance.TwitterFollow(0);
        }
        Invoke("ClaimGift", 2);
    }
    public void InstaClaim()
    {
        if (AdManager.instance)
        {
            AdManager.instance.InstagramFollow(0);
        }
        Invoke("ClaimGift", 2);
    }

}
