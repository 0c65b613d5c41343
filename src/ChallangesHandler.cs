/*
 * Tracks which challenge the player picked and how many challenges are unlocked, keeping the
 * unlock count in PlayerPrefs under GameEnums.challangesCompleted with a default of 1.
 * OpenChallenge and StartChallenge work out the level from the chosen button's place in a grid of
 * pages holding 9 buttons each. StartChallenge then sets GameManager.isChallengeMode and starts
 * play through UIHandler. The static instance exposes challengeLevel, which LevelManager reads
 * when it builds the level. Each completion path pays 50 coins. It raises the unlock count only
 * when the finished challenge is the newest unlocked one.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.UI;

public class ChallangesHandler : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so IsActive and other callers only work after this object has woken.
    /// </summary>
    public static ChallangesHandler instance = null;    // global instance

    public ChallangeData[] _challanges;
    public int challengeLevel;
    [SerializeField]
    public GameObject challengeUI;
    [SerializeField]
    public GameObject challengeDetailPop;
    [SerializeField]
    private Text timerTxt;
    [SerializeField]
    private Text detailsTxt;
    [SerializeField]
    private Text ingameDetail;
    [SerializeField]
    private Text detailTitle;
    [SerializeField]
    private Image targetcolor;
    [SerializeField]
    private Image targetcolor2;
    [SerializeField]
    private GameObject completeEffect;
    public static int unlockedChallenges = 0;
    private Transform challengeSlide;
    System.TimeSpan tsp;
    public int challengeCollectIndex;

    private Color nocolor = Color.black;
    int collected = 0;
    private void Awake()
    {
        challengeUI.SetActive(false);
        instance = this;
        unlockedChallenges = PlayerPrefs.GetInt(GameEnums.challangesCompleted, 1);

        Debug.Log("unlockedChallenges" + unlockedChallenges);
        // Alpha 0 turns nocolor into fully transparent black.
        nocolor.a = 0f;
    }
    public void OpenChallenge(Transform tr)
    {
        challengeDetailPop.SetActive(true);
        challengeSlide = tr;
        // Button index within its page plus 9 per page before it. For example, sibling 2 on page 1
        // gives 2 + 9 = 11, which is shown as "Challenge 12".
        challengeLevel = tr.GetSiblingIndex() + tr.parent.GetSiblingIndex() * 9;
        detailTitle.text = "Challenge " + (challengeLevel + 1)+ "   (Reward 50 coins)" ;
    }
    public void HideChallengePop()
    {
        challengeDetailPop.SetActive(false);
    }
    public void StartChallenge()
    {
        GameManager.isChallengeMode = true;
        var tr = challengeSlide;
        Debug.Log("tr" + tr.name);
        challengeLevel = (tr.GetSiblingIndex() + tr.parent.GetSiblingIndex() * 9);
        // Only levels up to and including unlockedChallenges get through. With 3 unlocked, levels
        // 0 to 3 start and level 4 returns here.
        if (challengeLevel > unlockedChallenges)
        {
            return;
        }
        challengeUI.SetActive(true);
        UIHandler.Instance.StartGame(true);
  
    }
    private void RunTimer()
    {
        ingameDetail.text = "Survive for " + _challanges[challengeLevel].timeToSurvive + " seconds";

        // Each call removes one second. Cancelling by name stops further repeats once the time
        // reaches zero.
        tsp = tsp.Subtract(TimeSpan.FromSeconds(1));

        timerTxt.text = tsp.ToString();
        if (tsp.TotalSeconds <= 0)
        {
            completeEffect.SetActive(true);
            StoreManager.AddCoins(50, true);
            CancelInvoke("RunTimer");
            // Replaying an earlier challenge keeps the count. With 3 unlocked, finishing level 2
            // gives 4, while finishing level 0 stays at 3.
            if (challengeLevel >= unlockedChallenges - 1)
            {
                unlockedChallenges++;
            }
            PlayerPrefs.SetInt(GameEnums.challangesCompleted, unlockedChallenges);
        }
    }

    private void ValidateKills()
    {
        // Clamping keeps the remaining count between 0 and 1000, so collecting more than needed
        // shows 0 rather than a negative number.
        timerTxt.text = "Collect X" + Mathf.Clamp(_challanges[challengeLevel].targetsToKill - collected,0,1000) + " ";
        if (collected >= _challanges[challengeLevel].targetsToKill)
        {
            completeEffect.SetActive(true);
            StoreManager.AddCoins(50, true);
            CancelInvoke("ValidateKills");
            if (challengeLevel >= unlockedChallenges - 1)
            {
                unlockedChallenges++;
            }
            PlayerPrefs.SetInt(GameEnums.challangesCompleted, unlockedChallenges);
        }

    }
    public void ValidateChallenge()
    {
        if (challengeLevel >= unlockedChallenges - 1)
        {
            unlockedChallenges++;
        }
        PlayerPrefs.SetInt(GameEnums.challangesCompleted, unlockedChallenges);
        UIHandler.Instance.ShowScores();
        UIHandler.Instance.ShowPage(5,0.5f);
        StoreManager.AddCoins(50, true);
    }
    public void NextChallenge()
    {
        challengeLevel++;
        UIHandler.Instance.challengeGameObj.SetActive(false);
        UIHandler.Instance.StartGame(true);
    }
    public static bool IsActive()
    {
        // Reports whether the in-game challenge UI is showing. Awake hides it and StartChallenge
        // shows it.
        return instance.challengeUI.activeSelf;
    }

    public void Collect()
    {
        collected++;
    }
}
[System.Serializable]
public class ChallangeData
{
    public int timeToSurvive;
    public int taregetScore;
    public int targetsToKill;
}
