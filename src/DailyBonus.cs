using System;
using System.Globalization;
using UnityEngine;

public class DailyBonus : MonoBehaviour
{

    static string keyy = "DailyCoins";

    private static DateTime lasttime;
    private TimeSpan currentdiff;
    //				Day1    2       3       4       5       6       7
    public static int[] daycoins = new int[] { 50, 60, 70, 80, 90, 100, 100, 100, 100, 100, 100, 100, 100, 100, 100, 100, 100, 100, 100, 100, 100, 100, 100, 100, 100, 100, 100, 100, 100, 100, 100, 100, 100, 100, 100 };
    static string levelkey = "RLevelCoin";
    void Start()
    {

    }

    void Testprint()
    {
        print("Check:" + DailyBonus.CheckDailyCoins());
    }

    /// <summary>
    /// use this to start counting the time after rewarding the player.
    /// use this to start counting the time only !ONE TIME! after the player won the level or whatever you want to reward him.!!!
    /// </summary>
    public static void StartTimer()
    {
        lasttime = DateTime.Now;
        // Saved as invariant-culture text, so GetFromLastTimer reads it back whatever the device's
        // culture is by then.
        PlayerPrefs.SetString(keyy, lasttime.ToString(CultureInfo.InvariantCulture));
    }

    //u may never use this. it only gives aback the timespan which says si u how long it was since the "StartTimer" function was called!
    public static TimeSpan GetFromLastTimer()
    {
        string sp = "n";
        TimeSpan diff = new TimeSpan();
        if (PlayerPrefs.HasKey(keyy))
        {

            sp = PlayerPrefs.GetString(keyy);
            DateTime s1 = DateTime.Parse(sp, CultureInfo.InvariantCulture);
            // Local clock gap. It stays zero when no time was ever saved.
            diff = (DateTime.Now - s1);
        }
        else
        {
            MonoBehaviour.print("Not saved time..");
        }

        return diff;
    }

    /// <summary>
    /// ez: if (CheckDailyCoins() > 0) add these coins!
    /// </summary>
    public static int CheckDailyCoins()
    {
        int addcoins = 0;
        TimeSpan diff = GetFromLastTimer();

        // Only DayKey 0 to 7 pays, so at most eight claims; later array entries are never read.
        if (PlayerPrefs.GetInt("DayKey", 0) > 7)
        {
            return addcoins;
        }

        // An all-zero span is what an unsaved timer gives, so this pays the day-one amount.
        if (diff.Minutes == 0 && diff.Seconds == 0 && diff.Hours == 0 && diff.Days == 0)
        {

            addcoins = daycoins[0];

        }

        // Any gap of one day or more pays the next entry; a longer gap does not reset the streak.
        if (diff.Days >= 1)
        {

            int getday = PlayerPrefs.GetInt("DayKey", 0);
            addcoins = daycoins[getday];
        }

        return addcoins;
    }


    /// <summary>
    /// Same rules as CheckDailyCoins, but it moves DayKey and restarts the timer, so call it once
    /// per claim.
    /// </summary>
    public static int AddDailyCoins()
    {

        int addcoins = 0;

        TimeSpan diff = GetFromLastTimer();

        if (PlayerPrefs.GetInt("DayKey", 0) > 7)
        {
            return addcoins;
        }

        if (diff.Minutes == 0 && diff.Seconds == 0 && diff.Hours == 0 && diff.Days == 0)
        {

            PlayerPrefs.SetInt("DayKey", 0);
            addcoins = daycoins[0];
            // Day one is paid, so the next claim reads index 1.
            PlayerPrefs.SetInt("DayKey", 1);
            StartTimer();
        }

        if (diff.Days >= 1)
        {

            int getday = PlayerPrefs.GetInt("DayKey", 0);
            addcoins = daycoins[getday];
            PlayerPrefs.SetInt("DayKey", getday + 1);
            StartTimer();
        }

        return addcoins;
    }

    public static int GetCurrentDay()
    {
        // 0 before any claim; the panel uses it directly as the index of today.
        return PlayerPrefs.GetInt("DayKey");
    }

}
