/*
 * Runs the menu and in-game UI. It shows one page at a time, drives the fail, continue-countdown
 * and results flow, the gift and coin rewards, and sound toggles, and chooses which of three
 * GameManager objects (help, challenge or normal) plays. Instance and the static _Manager are set
 * here and read elsewhere: PlayerController uses Instance.Fail and _Manager's level manager.
 * Static counters such as totalFails, totalRetrys and skinIndex keep their values when Retry
 * reloads the scene, while instance fields such as totalContinues and the timer come back with
 * their scene values. StartGame must run before anything reads _Manager.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI.Extensions;
using DG.Tweening;

public class UIHandler : MonoBehaviour
{
    [SerializeField] public GameObject ingameObj;
    [SerializeField] public GameObject helpIngame;
    [SerializeField] public GameObject challengeGameObj;
    /// <summary>
    /// Assigned in Awake; Fail and the timer call through it.
    /// </summary>
    public static UIHandler Instance = null;
    public Text countdown;
    public Text levelTxt;
    [SerializeField] SoundManager _soundManager;
    [SerializeField] public GameObject[] giftButtons;
    [SerializeField] public GameObject[] giftButtonsChMode;
    [SerializeField] Button challengeBtn; 
    [SerializeField] int StartPageIndex;
    [SerializeField] GameObject[] pages;

    [SerializeField] public Text[] textfields;
    
    /// <summary>
    /// Seconds left on the continue countdown. Fail and cancelTimer reset it to 7, and Update
    /// counts it down while startTimer is set.
    /// </summary>
    float timerVal = 7;
    [SerializeField] Image failtimer;
    [SerializeField] Text timerTxt;
    /// <summary>
    /// Continues used in the current session. After three, Fail skips the continue page.
    /// ShowPage(0) resets the count, and it rises only when a rewarded video succeeds.
    /// </summary>
    public int totalContinues;
    /// <summary>
    /// Static, so it accumulates across scene reloads; ShowRetryPage increments it and page 4
    /// passes it to AdManager.
    /// </summary>
    public static int totalFails;
    bool startTimer;
    [SerializeField] Button continueBtn;
    public static int _giftIndex;
    [SerializeField] GameObject coinEffect;
    [SerializeField] GameObject _coin;
    [SerializeField] GameObject coinStatus;

    public static int totalRetrys;
    [SerializeField] public HorizontalScrollSnap scrollRef;
    /// <summary>
    /// Selected skin screen. StartGame copies it from the scroll view, and gotolastUpgrade scrolls
    /// back to it.
    /// </summary>
    public static int skinIndex;
    /// <summary>
    /// The GameManager that StartGame activated, shared statically with gameplay scripts.
    /// </summary>
    public static GameManager _Manager;

    [SerializeField] GameObject sounOn;
    [SerializeField] GameObject soundOff;

    void Awake()
    {
        // Awake hides all three game roots, so StartGame can turn on exactly one.
        Instance = this;
        ingameObj.SetActive(false);
        helpIngame.SetActive(false);
        challengeGameObj.SetActive(false);
        CheckSoundBtn();
    }

    void Start()
    {
        // Challenge mode overrides the serialized start page with page 3.
        if(GameManager.isChallengeMode)
        {
            StartPageIndex = 3;
        }
        ShowPage(StartPageIndex);
        
        // A start page of 1 means gameplay begins at once, using the skin currently shown in the
        // scroll view.
        if(StartPageIndex==1)
        {
            StartGame(true);
        }
        // The daily bonus popup opens after one second, only if coins are due and it has not
        // already been opened.
        if(DailyBonus.CheckDailyCoins()>0 && !DailyBonus_BM.dailyBonusOpened)
        {
            DailyBonus_BM.Instance.Invoke("Open", 1f);
            DailyBonus_BM.Instance.rewardTxt.text = string.Empty+DailyBonus.CheckDailyCoins();
        }

        countdown.enabled = false;
        // Delayed 0.2 seconds, presumably to let the scroll view finish its own setup before
        // GoToScreen is called.
        Invoke("gotolastUpgrade", 0.2f);
    }

    void gotolastUpgrade()
    {
        Debug.Log("--goto upgrade "+skinIndex);
        // Index 0 is never restored; with no stored skin, the view goes to screen 2, which
        // UpgradeHandler always marks as owned.
        if(skinIndex >0)
            scrollRef.GoToScreen(skinIndex);
        else
            scrollRef.GoToScreen(2);
    }
    public void ShowPage(int index, float delay=0)
    {
        StartCoroutine(ShowPageFun(index, delay));
    }
    /// <summary>
    /// The single-argument call binds to this overload rather than the one with a default delay,
    /// and it behaves the same with zero delay.
    /// </summary>
    public void ShowPage(int index)
    {
        StartCoroutine(ShowPageFun(index, 0f));
    }
    IEnumerator ShowPageFun (int index, float _delay)
    {
        // The page switch happens after this wait, so callers such as Fail can schedule a page one
        // second ahead.
        yield return new WaitForSeconds(_delay);
        

        // Every page is hidden first, so exactly the requested page remains visible.
        foreach(GameObject _page in pages)
        {
            _page.SetActive(false);
        }
        pages[index].SetActive(true);
        Debug.Log("page Index "+index);
        if(AdManager.instance)
            AdManager.instance.HideLCMoreGames();

        // Returning to the menu clears the help and challenge flags and the continue count. It
        // also shows the challenge button only once the help has been completed.
        if(index==0)
        {
            _soundManager.PlayBgOf(0, true, 0f);
            ingameObj.SetActive(false);
            helpIngame.SetActive(false);
            challengeGameObj.SetActive(false);
            GameManager.isHelpLevel =false;
            GameManager.isChallengeMode = false;
            totalContinues =0;

            if(PlayerPrefs.GetInt(GameEnums.helpShowed, 0) == 0)
            {
                challengeBtn.gameObject.SetActive(false);
            }
            else
            {
                challengeBtn.gameObject.SetActive(true);
            }
            
            if(AdManager.instance)
                AdManager.instance.RunActions(AdManager.PageType.Menu, 1, 0);
        }
        else if(index==1)
        {
            _soundManager.PlayBgOf(1, true, 0f);

            if(AdManager.instance)
            AdManager.instance.RunActions(AdManager.PageType.InGame, 1, 0);
        }
        else if(index==4)
        {
            _soundManager.PlayBgOf(2, false, 0f);

            if(AdManager.instance)
            {
                AdManager.instance.ShowLCMoreGames();
            }
            
            Debug.Log("TotalFails "+ totalFails+" best Score "+PlayerPrefs.GetInt(GameEnums.bestScore)+" currentLevel "+LevelManager.currentLevel);
           if(AdManager.instance)
            {
                AdManager.instance.RunActions(AdManager.PageType.LC, totalFails, PlayerPrefs.GetInt(GameEnums.bestScore));
            }  
        }
        else if(index==2)
        {
            if(AdManager.instance)
                AdManager.instance.RunActions(AdManager.PageType.PreLF, 1, 0);
            
        }
        else if(index==3)
        {
            if(AdManager.instance)
                AdManager.instance.RunActions(AdManager.PageType.InGame, 1, 0);
        }
        else if(index==5)
        {
            // The count of unlocked challenges minus one is passed as the LC value on the
            // challenge result page.
            if(AdManager.instance)
                AdManager.instance.RunActions(AdManager.PageType.LC, (ChallangesHandler.unlockedChallenges-1), 0);
            if(AdManager.instance)
            {
                AdManager.instance.ShowLCMoreGames();
            }
               
        }

    }
       public void Fail()
    {
        Debug.Log("Fail "+GameManager.Score +"  "+GameManager.isHelpLevel);
        // A countdown runs only outside the help level while fewer than three continues are used.
        // In the help level, page 2 still appears, but without a running timer.
        if(!GameManager.isHelpLevel && totalContinues<3)
        {
            startTimer = true;
            timerVal = 7;
            continueBtn.interactable = true;
        }
        ShowScores();
        // Example: with totalContinues at 3, the continue page is skipped and results appear after
        // one second through ShowRetryPage.
        if(totalContinues<3)
        {
            Instance.ShowPage(2, 1f);
        }
        else
        {
            StartCoroutine(ShowRetryPage(1));
        }
    }
    
    public void ShowScores()
    {
        textfields[2].text = GameManager.Score.ToString();
        textfields[4].text = GameManager.Score.ToString();
        // The best score defaults to 0 when nothing is stored, so the first positive score is
        // always saved.
        if(GameManager.Score > PlayerPrefs.GetInt(GameEnums.bestScore))
        {
            PlayerPrefs.SetInt(GameEnums.bestScore, GameManager.Score);
        }
        textfields[3].text = "BEST SCORE : "+PlayerPrefs.GetInt(GameEnums.bestScore);
    }
    public void cancelTimer()
    {
        startTimer = false;
        timerVal = 7;
    }
    void Update()
    {
        if(startTimer)
        {
            timerVal-=Time.deltaTime;
            // Dividing by 5 while starting from 7 makes the fill ratio above 1 until five seconds
            // remain, so the bar only visibly drains over the last five seconds.
            failtimer.fillAmount = timerVal/5;
            int _timerVal = Mathf.RoundToInt(timerVal);
            _timerVal = Mathf.Clamp(_timerVal,0, 10);
            timerTxt.text = _timerVal.ToString();
            // At zero the continue button locks, but the page stays up for two more seconds.
            if(timerVal <= 0)
            {
                continueBtn.interactable = false;
            }
            
            // Past -2, the countdown ends: normal mode goes to the results page, and challenge
            // mode reloads the scene directly.
            if(timerVal <= -2)
            {
                startTimer = false;
                // Removes any Fail still scheduled with Invoke on the instance.
                Instance.CancelInvoke("Fail");
                if(!GameManager.isChallengeMode)
                    StartCoroutine(ShowRetryPage(0));
                else
                    Retry(); 
           
            }
        }
   
    }
    IEnumerator ShowRetryPage(int val)
    {
        yield return new WaitForSeconds(val);
        // The score is doubled into coins before the results page. For example, a score of 12 adds
        // 24 coins, and totalFails rises by one.
        StoreManager.AddCoins(GameManager.Score*2, false);
        totalFails++;
        ShowPage(4);
    }

    public void Continue()
    {
        startTimer = false;
        // Stopping the countdown first keeps the timeout path from firing while the rewarded video
        // plays. The continue itself happens only in RewardedVideoResult.
        Instance.CancelInvoke("Fail");
        if(AdManager.instance)
            AdManager.instance.ShowRewardedVideo(RewardedVideoResult);
    }

    public void ShowGiftButton(int val)
    {
        // An index past the end hides every gift button instead of throwing, so callers can pass
        // an ever-growing count.
        if(val>= giftButtons.Length)
        {
            val =0;
            foreach(GameObject gift in giftButtons)
            {
                gift.SetActive(false);
            }
            return;
        }

        foreach(GameObject gift in giftButtons)
        {
            gift.SetActive(false);
        }
        // A null slot simply leaves all buttons hidden.
        if(giftButtons[val])
        {
            giftButtons[val].SetActive(true);
        }
    }

    public void ShowGiftButtonChMode(int val)
    {
        if(val>= giftButtonsChMode.Length)
        {
            val =0;
            foreach(GameObject gift in giftButtonsChMode)
            {
                gift.SetActive(false);
            }
            return;
        }

        foreach(GameObject gift in giftButtonsChMode)
        {
            gift.SetActive(false);
        }
        if(giftButtonsChMode[val])
        {
            giftButtonsChMode[val].SetActive(true);
        }
    }

    public void ClaimGift(Transform trans, Transform coinStatusPos)
    {
        StoreManager.AddCoins(50, true);
        coinEffect.SetActive(true);
        SoundManager.obj.PlaySource2Clip(0, 0);
        // Spawns 15 coin visuals, each flying to a random point between the gift and the effect,
        // then on to the coin counter.
        for (int i = 0; i < 15; i++)
        {
            Vector3 spawnPos = trans.position;
            spawnPos.x = Random.Range(trans.position.x+1.5f, 
            coinEffect.transform.position.x - 1.5f);

            spawnPos.y = Random.Range(trans.position.y+1.5f, 
            coinEffect.transform.position.y- 1.5f);

            // Each coin is parented to the gift transform and starts exactly at its position; only
            // the tweens move it.
            GameObject coin = Instantiate(_coin, trans);

            coin.transform.localScale = Vector3.one;

            coin.transform.position = trans.position;

            coin.transform.DOMove(spawnPos, 0.3f);
            // The second move is staggered by i*0.1+0.5 seconds, so the first coin leaves at 0.5
            // seconds and the fifteenth at 1.9 seconds. Until its delay ends, the first tween runs
            // alone.
            coin.transform.DOMove(coinStatusPos.position, 0.3f).SetDelay(i*0.1f+0.5f);
        }
    }

    public void Retry()
    {
        Debug.Log(" isChallengeMode "+GameManager.isChallengeMode);
        startTimer = false;
        // Reloading the active scene resets every scene object, but static fields such as
        // totalRetrys, skinIndex and _Manager keep their values.
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
        // This still runs, because LoadScene takes effect on the next frame.
        totalRetrys++;
    }

    public void NextStage()
    {
        Debug.Log(" isChallengeMode "+GameManager.isChallengeMode +" curr level "+LevelManager.currentLevel+ " total "+_Manager._levelManager.totalLevelsHave());
       if(!GameManager.isChallengeMode)
       {
           // Indices run from 0 to count-1. For example, with 5 levels, finishing level 4 counts a
           // finished set, wraps to 0 and restarts through StartNow.
           if(LevelManager.currentLevel >= (_Manager._levelManager.totalLevelsHave()-1) )
            {
                _Manager.setsFinished++;
                LevelManager.currentLevel = 0;
                _Manager.StartNow();
            }
            else
            {
                LevelManager.currentLevel++;
                        _Manager._levelManager.CreteNextStage();
            }
       }  
       else 
       {
            // In challenge mode, the last level returns to the menu after half a second; any
            // earlier level is handed to ChallangesHandler.
            if(LevelManager.currentLevel >= (_Manager._levelManager.totalLevelsHave()-1) )
            {
                Instance.ShowPage(0, 0.5f);
            }
            else
            {
                ChallangesHandler.instance.ValidateChallenge();
            }
       }

        
    }
   
    
    

    public void StartGame(bool needSkinSelect = true)
    {        
        // Until the help has been seen once, every start is routed into the help level, and help
        // takes priority over challenge mode below.
        if(PlayerPrefs.GetInt(GameEnums.helpShowed, 0) == 0)
        {
            GameManager.isHelpLevel =true;
        }
        LevelManager.currentLevel = 0;
        GameManager.Score =0;
        // The skin is taken before any game root is activated, because PlayerController.Awake
        // reads skinIndex to pick its sprite.
        if(needSkinSelect)
            skinIndex = scrollRef._currentScreen;
        ShowPage(1);

        
        Debug.Log("isHelpLevel??? "+GameManager.isHelpLevel);
        Debug.Log("ischallenge??? "+GameManager.isChallengeMode);

        _Manager = ingameObj.GetComponent<GameManager>();
        // Only one of the three roots is activated, and _Manager is pointed at its GameManager.
        // The first assignment is replaced in every branch.
        if(GameManager.isHelpLevel)
        {
            helpIngame.SetActive(true);
           _Manager =  helpIngame.GetComponent<GameManager>();
        }
        else if(GameManager.isChallengeMode)
        {
            challengeGameObj.SetActive(true);
            _Manager = challengeGameObj.GetComponent<GameManager>();
        }
        else
        {
            ingameObj.SetActive(true);
            _Manager = ingameObj.GetComponent<GameManager>();
        }
        
       
       
    }

    public void ShowScoreIngame(string str)
    {
        textfields[5].text = str;
        textfields[5].transform.DOPunchScale(Vector3.one*0.1f, 0.5f, 10, 1);
    }

    private void RewardedVideoResult(bool result)
    {
        if (result)
        {
            // A continue is used up only after the video reports success; failed or skipped videos
            // change nothing.
            totalContinues ++;
            _Manager.WatchToContinue();
        }
    }
    
    public void SoundOn()
    {
        SoundManager.obj.EnableSounds();
        SoundManager.obj.EnableMusic();
        CheckSoundBtn();
    }
    public void SoundOff()
    {
        SoundManager.obj.DisableMusic();
        SoundManager.obj.DisableSounds();
        CheckSoundBtn();
    }
    void CheckSoundBtn()
    {
        // The two icons are always opposite, driven only by the SoundManager's mute flag.
        sounOn.SetActive(!SoundManager.ismutesound);
        soundOff.SetActive(SoundManager.ismutesound);
    }

    public void StartHelp()
    {
        GameManager.isHelpLevel = true;
        StartGame();
    }

    public void ShowFail()
    {
        // The countdown is stopped first so it cannot fire the retry path a second time.
        cancelTimer();
        if(!GameManager.isChallengeMode)
        {
            StartCoroutine(ShowRetryPage(0));
        }
        else
        {
            Retry();
        }
    }

    public void ShowLeaderBoard()
    {
        // Unlike the page calls, this does not check that AdManager.instance exists first.
        AdManager.instance.ShowLeaderBoards();
    }
    public void ShowAchievements()
    {
        AdManager.instance.ShowAchievements();
    }
    
}
