/*
 * Builds and runs the daily bonus panel from the stored day index and the coin table in
 * DailyBonus. Awake labels every slot once, marks the current day's slot as TODAY and hides the
 * panel. OnEnable replays the intro tweens each time the panel is shown. ClaimBonus plays the
 * effects, then AddReward pays out at 1.5 s and Close hides the panel at 2.5 s.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class DailyBonus_BM : MonoBehaviour
{
    public static DailyBonus_BM Instance;
    [SerializeField]
    Canvas thisCanvas;

    [SerializeField]
    ParticleSystem effect,coineffect;
    [SerializeField]
    GameObject coinsPlace;
    [SerializeField]
    GameObject _coin;
    [SerializeField]
    GameObject coinStatus;
    public GameObject[] objectsType2, objectsType3;
    [SerializeField] GameObject rewardEffect;

    public Scrollbar _scrollBar;
    public dailyBonusObj_BM[] objects;
    public Text rewardTxt;
    public int TodayReward;


    public static bool dailyBonusOpened=false;


    float val = 1000;
    private void Awake()
    {
        Instance = this;

        // Each slot i shows DailyBonus.daycoins[i], so objects must not have more entries than
        // that table.
        for (int i = 0; i < objects.Length; i++)
        {
            objects[i].thisImg.color = Color.white;

            objects[i].dayTxt.text = "DAY " + (i + 1);

            objects[i].bonusTxt.text = DailyBonus.daycoins[i] + string.Empty;

            objects[i].GetComponent<CanvasGroup>().alpha = 0.5f;

        }

        for (int i = 0; i < DailyBonus.GetCurrentDay(); i++)
        {
            objects[i].GetComponent<CanvasGroup>().alpha = 0.5f;
        }

        // The stored day must be a valid index into objects; on a fresh install it reads 0, so Day
        // 1 is highlighted.
        objects[DailyBonus.GetCurrentDay()].GetComponent<CanvasGroup>().alpha = 1f;

     
            objects[DailyBonus.GetCurrentDay()].thisImg.color = Color.white;
            objects[DailyBonus.GetCurrentDay()].dayTxt.text = "TODAY";

        // Hidden right after setup, so the panel only appears when Open enables it; the canvas is
        // enabled so it is visible once the object is active.
        gameObject.SetActive(false);
        thisCanvas.enabled = true;
    }
    // Start is called before the first frame update
    void Start()
    {
        _scrollBar.value = 0;

       
    }

    private void OnEnable()
    {
        _scrollBar.value = 0;
        float t = 0.5f;
        // Staggered pop-in: the first item starts after 0.5 s, the next after 0.7 s, then 0.9 s,
        // each scaling up from zero over 1 s.
        foreach (var item in objectsType2)
        {
            // Stopping first keeps tweens from piling up when the panel is reopened.
            iTween.Stop(item);
            iTween.ScaleFrom(item, iTween.Hash("Scale", Vector3.zero, "time", 1f, "delay",t));
            t += 0.2f;
        }

        foreach (var item in objectsType3)
        {
            iTween.Stop(item);
            iTween.FadeFrom(item, iTween.Hash("a", 0 ,"time",1f));
        }

        dailyBonusOpened = true;
        

    }

    public void Close()
    {
        gameObject.SetActive(false);
    }

    public void Open()
    {
        gameObject.SetActive(true);
    }

    public void OpenMenu()
    {
        Close();
    }

    public void ClaimBonus(Button btn)
    {
        btn.enabled = false;
        // Read before AddReward runs, so this is the slot being claimed, not the next one.
        int i = DailyBonus.GetCurrentDay();

        Debug.Log(" day " + i);

        objects[i].GetComponent<CanvasGroup>().alpha = 0.5f;

        effect.transform.position = objects[i].transform.position;
        effect.Emit(50);

        rewardEffect.SetActive(true);
        Invoke("AddReward", 1.5f);

        Invoke("Close", 2.5f);
            



        // The timing works out as follows: coin 0 leaves for coinStatus at 0.5 s and coin 14 at
        // 1.9 s, landing by 2.2 s, before Close at 2.5 s.
        for (int j = 0; j < 15; j++)
        {
            Vector3 randomizePos = coinsPlace.transform.position;
            randomizePos.x = Random.Range(coinsPlace.transform.position.x+1.5f, coinsPlace.transform.position.x - 1.5f);
            randomizePos.y = Random.Range(coinsPlace.transform.position.y+1.5f, coinsPlace.transform.position.y - 1.5f);
            GameObject _Coins = Instantiate(_coin, coinsPlace.transform);
            _Coins.transform.localScale = Vector3.one;
            _Coins.transform.position = coinsPlace.transform.position;

            _Coins.transform.DOMove(randomizePos, 0.3f);
            _Coins.transform.DOMove(coinStatus.transform.position, 0.3f).SetDelay(j * 0.1f + 0.5f);

        }
    }

    void AddReward()
    {

        // AddDailyCoins returns the coins for the stored day, advances that day and restarts the
        // timer, so it is called once per claim.
        StoreManager.AddCoins(DailyBonus.AddDailyCoins(), true);
    }
}
