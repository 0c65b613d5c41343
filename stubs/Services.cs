// Stand-in for the game's ad, social-sharing and leaderboard services (AdManager), and for the
// Facebook and Unity Ads SDK namespaces that the scripts import but do not use. Each call writes
// one log line of what the service would do or show.
using System;
using UnityEngine;

public class AdManager : MonoBehaviour
{
    public static AdManager instance;
    public enum PageType { Menu, InGame, LC, PreLF }

    void Awake()
    {
        instance = this;
    }

    static void Log(string what) => Debug.Log("AdManager: " + what);
    public void RunActions(PageType page, int count, int score) => Log($"page actions for {page} ({count}, {score})");
    public void ShowToast(string text) => Log("toast: " + text);
    public void FacebookShare(int id) => Log("Facebook share");
    public void TwitterFollow(int id) => Log("Twitter follow");
    public void InstagramFollow(int id) => Log("Instagram follow");
    public void YoutubeSubscribe(int rewardCoins) => Log($"YouTube subscribe (reward {rewardCoins} coins)");
    public void ShowLeaderBoards() => Log("leaderboards shown");
    public void ShowAchievements() => Log("achievements shown");
    public void ShowLCMoreGames() => Log("more games shown");
    public void HideLCMoreGames() => Log("more games hidden");

    // The rewarded ad is reported watched.
    public void ShowRewardedVideo(Action<bool> onResult)
    {
        Log("rewarded video watched");
        onResult(true);
    }
}

namespace Facebook.Unity { internal class FB { } }
namespace UnityEngine.Advertisements { internal class Advertisement { } }
