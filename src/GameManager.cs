/*
 * Holds shared static game state (Score, mode flags, GamePaused) and starts a level 0.1 s after
 * being enabled. StartNow picks a random LevelManager unless IsTesting keeps the assigned one,
 * then calls its StartTheGame. LevelManager calls back into InitLevel through UIHandler._Manager.
 * InitLevel randomises the background and particles, writes the heading for help, challenge or
 * normal mode, and unpauses.
 */
using Facebook.Unity;

using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;

public class GameManager : MonoBehaviour
{
    public static int Score = 0;
    public static bool isHelpLevel;
    public static bool isChallengeMode;
    public static bool GamePaused;



    [SerializeField]
    private Camera cam;   
    [SerializeField]
    private Color[] bgColors;
    [SerializeField]
    private GameObject[] particles;

    public Sprite[] playerSkins;
    [SerializeField]
    private LevelManager[] levelSets;
    public LevelManager _levelManager;

    [SerializeField]
    bool IsTesting;
    [HideInInspector]
    public int setsFinished;

    [SerializeField]
    private PlayerController _player;

    void Awake()
    {
    }

    private void OnEnable()
    {

        // The delayed call is cancelled in OnDisable, so disabling within 0.1 s starts no level.
        Invoke("StartNow", 0.1f);
    }
    private void OnDisable()
    {
        CancelInvoke("StartNow");
    }

    public void StartNow()
    {

        Debug.Log("CreateLevel now");
        if (IsTesting == false)
        {
            // The integer Random.Range excludes its upper bound, so the index runs from 0 to
            // Length - 1.
            _levelManager = levelSets[UnityEngine.Random.Range(0, levelSets.Length)];
        }

        _levelManager.StartTheGame();
    }
    public void InitLevel()
    {
        cam.backgroundColor = bgColors[UnityEngine.Random.Range(0, bgColors.Length)];
        for (int i = 0; i < particles.Length; i++)
        {
            particles[i].SetActive(false);
        }
        // After all are turned off, exactly one randomly chosen particle object is turned on.
        particles[UnityEngine.Random.Range(0, particles.Length)].SetActive(true);

        if (isHelpLevel)
        {
            UIHandler.Instance.textfields[0].text = "HELP ";

        }
        else if (isChallengeMode)
        {
            UIHandler.Instance.textfields[0].text = "CHALLENGE " + (LevelManager.currentLevel + 1);
        }
        else
        {
            // Adds 20 per finished set. For example, currentLevel 4 with setsFinished 2 shows
            // "STAGE 25".
            UIHandler.Instance.textfields[0].text = "STAGE " + (LevelManager.currentLevel + 1 + (setsFinished * 20));
        }
        GamePaused = false;
    }
    public void WatchToContinue()
    {
        _player.Continue();
        GamePaused = false;
        UIHandler.Instance.ShowPage(1);
        UIHandler.Instance.cancelTimer();
    }

    public static void IncreaseScore()
    {
        Score++;
        // Score is static, so it carries across levels until something resets it.
        UIHandler.Instance.ShowScoreIngame(Score + string.Empty);
    }
}
