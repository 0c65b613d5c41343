/*
 * Checks the rules behind the jobs. Some checks call DailyBonus and StoreManager directly; others
 * go through short plays. Between calls the saved claim time in PlayerPrefs is rewritten to move
 * the clock. Random.InitState reseeds Unity's generator so that repeated runs build the same
 * layout.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;
using static Game;

// The rules that the jobs rest on.
public class RuleTests
{
    [Fact]
    public void DailyBonusPaysItsTableOnePerDayKeepsTheStreakOverGapsAndStopsAfterEightClaims()
    {
        Clean();
        // After Clean, the first claim pays 50.
        var paid = new List<int> { DailyBonus.AddDailyCoins() };
        PlayerPrefs.SetString("DailyCoins", DateTime.Now.AddMinutes(-5).ToString(CultureInfo.InvariantCulture));
        // With the last claim only five minutes old, both the check and the claim pay 0.
        paid.Add(DailyBonus.CheckDailyCoins());
        paid.Add(DailyBonus.AddDailyCoins());
        for (int day = 0; day < 8; day++)
        {
            // Each pass dates the last claim one day back, except the second pass, which uses
            // three days. The loop is expected to pay 60, 70, 80, 90, 100, 100, 100 and then 0: a
            // gap keeps the streak, and eight paid claims end the table.
            PlayerPrefs.SetString("DailyCoins", DateTime.Now.AddDays(day == 1 ? -3 : -1).ToString(CultureInfo.InvariantCulture));
            paid.Add(DailyBonus.AddDailyCoins());
        }
        Assert.Equal(new[] { 50, 0, 0, 60, 70, 80, 90, 100, 100, 100, 0 }, paid);
        Assert.Equal(8, DailyBonus.GetCurrentDay());
    }

    [Fact]
    public void CoinsNeverGoBelowZeroAndDeductCoinsTakesFromTheBalance()
    {
        Start();
        // The balance moves from 100 to 70, then clamps at 0 when 500 is deducted.
        StoreManager.AddCoins(100, false);
        Assert.Contains("Coins: 100", Do("wait 0.1"));
        StoreManager.DeductCoins(30);
        Assert.Contains("Coins: 70", Do("wait 0.1"));
        StoreManager.DeductCoins(500);
        Assert.Equal(0, PlayerPrefs.GetInt(GameEnums.totalCoins));
        // Adding a negative amount keeps the balance at 0.
        StoreManager.AddCoins(-10);
        Assert.Contains("Coins: 0", Do("wait 0.1"));
        // None of these calls logs a toast, whether or not the second argument is passed.
        Assert.DoesNotContain("toast", Log.ToString());
    }

    [Fact]
    public void AChallengeIsItsSlideOnItsPageAndOnlyTheNewestUnlocksTheNext()
    {
        // With 11 unlocked, Challenge 11 sits on page 1 and is the one marked Unlock.
        StartTutorialSeen(11);
        var screen = Do("click Challenges", "scroll Challenge Pages 1");
        Assert.Contains("Challenge 11 | Unlock", Buttons(screen));
        Assert.Contains("Popup Title: Challenge 11", Do("click Challenge 11"));
        Assert.Contains("Title: CHALLENGE 11", Do("click Start", "wait 1.1"));
        Assert.StartsWith("== Challenge Done", Do("tap", "wait 0.4", "tap", "wait 3"));
        Assert.Equal(12, PlayerPrefs.GetInt(GameEnums.challangesCompleted));

        // Replaying the older Challenge 2 still pays 50 coins, making 100, but leaves the unlocked
        // count at 12.
        Do("click Home", "click Challenges", "click Challenge 2", "click Start", "wait 1.1", "tap", "wait 0.4", "tap", "wait 3");
        Assert.Equal(12, PlayerPrefs.GetInt(GameEnums.challangesCompleted));
        Assert.Equal(100, PlayerPrefs.GetInt(GameEnums.totalCoins));
    }

    [Fact]
    public void AFailedChallengeRetriesIntoTheChallengesPageWhenItsCountdownEnds()
    {
        StartTutorialSeen(6);
        Assert.Contains("Title: CHALLENGE 6", Do("click Challenges", "click Challenge 6", "click Start", "wait 1.1"));
        TapOver("Danger");
        Assert.StartsWith("== Continue", Do("wait 1.5"));
        // Eight seconds outlast the countdown of 6, after which a challenge run ends on the
        // Challenges page with nothing paid.
        var screen = Do("wait 8");
        Assert.StartsWith("== Challenges", screen);
        Assert.Contains("Challenge Gift 1 Timer", screen);
        Assert.Equal(0, PlayerPrefs.GetInt(GameEnums.totalCoins));
    }

    [Fact]
    public void ASkinWithoutEnoughCoinsStaysLocked()
    {
        Clean();
        PlayerPrefs.SetInt(GameEnums.totalCoins, 99);
        Start(false);
        // With 99 coins the purchase on screen 1 is refused and the Buy button stays.
        var screen = Do("scroll Skins 1", "click Buy");
        Assert.Contains("Coins: 99", screen);
        Assert.Contains("Buy", Buttons(screen));
        // Only position 2 of the 28 characters is marked, the screen where the skin scroll starts.
        Assert.Equal("0010000000000000000000000000", PlayerPrefs.GetString(GameEnums.charactersBought));
    }

    [Fact]
    public void AGiftClaimedBeforeItIsFreePaysNothing()
    {
        Start();
        // The second click falls inside the new three-minute wait, so the total stays at 50.
        var screen = Do("click Gift Claim", "click Gift Claim");
        Assert.Contains("Coins: 50", screen);
        Assert.Contains("Gift 2 Timer: 00:02:5", screen);
    }

    [Fact]
    public void TheFourthFailGoesStraightToGameOverAndPaysOnce()
    {
        Play();
        // The run scores 1 before the first fail.
        Do("tap", "wait 0.4");
        TapOver("Danger");
        // Each pass continues once and then fails again, so the loop brings the total to four
        // fails.
        for (int i = 0; i < 3; i++)
        {
            Do("wait 1.5", "click Continue");
            TapOver("Danger");
        }
        var screen = Do("wait 1.5");
        // The fourth fail skips the Continue screen; the run pays 2 coins once, and waiting
        // another 15 seconds pays nothing more.
        Assert.StartsWith("== Game Over", screen);
        Assert.Contains("Final Score: 1", screen);
        Assert.Equal(2, PlayerPrefs.GetInt(GameEnums.totalCoins));
        Assert.StartsWith("== Game Over", Do("wait 15"));
        Assert.Equal(2, PlayerPrefs.GetInt(GameEnums.totalCoins));
        Assert.Equal(1, UIHandler.totalFails);
    }

    [Fact]
    public void ARunEndedByNoThanksOrByItsCountdownLeavesTheNextRunAFullCountdown()
    {
        StartTutorialSeen();
        string FailARun()
        {
            // Reseeding before each run rebuilds the same stage, so TapOver finds the same Danger
            // slice every time.
            UnityEngine.Random.InitState(1);
            Do("click Play", "wait 1.2", "tap", "wait 0.4");
            TapOver("Danger");
            return Do("wait 1.3");
        }
        FailARun();
        Assert.StartsWith("== Game Over", Do("click No Thanks"));
        Assert.StartsWith("== Menu", Do("click Home", "wait 10"));
        // Ending with No Thanks pays 2 coins.
        Assert.Equal(2, PlayerPrefs.GetInt(GameEnums.totalCoins));
        for (int run = 0; run < 2; run++)
        {
            var screen = FailARun();
            Assert.StartsWith("== Continue", screen);
            Assert.Contains("Timer: 6", screen);
            Assert.Contains("buttons: Continue", screen);
            // In the first loop pass the countdown is left to run out; the next run must still
            // start again from 6 with Continue offered.
            if (run == 0) Assert.StartsWith("== Menu", Do("wait 9", "click Home", "wait 10"));
        }
        Assert.StartsWith("== Game", Do("click Continue", "wait 0.3"));
        Assert.Equal(2, UIHandler.totalFails);
    }

    [Fact]
    public void AfterASetsLastStageANewSetGoesOnWithTheStageNumber()
    {
        Assert.Contains("Title: STAGE 1", Play());
        // Setting the level to the last index of the set makes NextStage roll over into a new set.
        // The stage title keeps counting, reaching 21, and only one Level object remains.
        LevelManager.currentLevel = UIHandler._Manager._levelManager.totalLevelsHave() - 1;
        UIHandler.Instance.NextStage();
        Assert.Contains("Title: STAGE 21", Do("wait 0.1"));
        Assert.Equal(1, UIHandler._Manager.setsFinished);
        Assert.Single(UnityEngine.Object.FindObjectsOfType<Transform>(), t => t.name == "Level");
    }

    [Fact]
    public void ASliceShowsTheColourOfItsStrengthAndItsLevelColourAtOne()
    {
        Play();
        var slice = UnityEngine.Object.FindObjectsOfType<OrbitSlice>().Single(s => s.strength == 2);
        var arc = slice.GetComponentInChildren<SpriteRenderer>();
        // A slice of strength 2 is drawn in grey 0.4.
        Assert.Equal(new Color(0.4f, 0.4f, 0.4f), arc.color);
        Do("tap", "wait 0.3");
        Assert.Equal(1, slice.strength);
        // One hit drops the strength to 1 and lightens the arc to 0.6. The hit effect takes the
        // colour the slice had before the hit.
        Assert.Equal(new Color(0.6f, 0.6f, 0.6f), arc.color);
        Assert.Equal(new Color(0.4f, 0.4f, 0.4f), UnityEngine.Object.FindObjectsOfType<ParticleSystem>().Single(p => p.name == "Hit Effect(Clone)").main.startColor);
        Do("wait 0.2", "tap", "wait 0.3");
        // A second hit destroys the slice; Unity's Object comparison then reads as false.
        Assert.False(slice);
    }
}
