/*
 * Drives the game through the helpers in Game, the way a player would. Clean and Start reset the
 * static fields and the saved preferences. Do feeds text commands to Program.Run and returns the
 * last screen text. The tests then check that text, PlayerPrefs, scene objects and Log, which
 * holds everything written to Console's error stream since the last Start. Each test must open
 * with Clean, Start, StartTutorialSeen or Play, because the game state lives in statics that are
 * shared between tests.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using Xunit;
using static Game;

// One test for each job of the game, played through the start as a player plays it.
public class JobTests
{
    [Fact]
    public void StartShowsTheMenuWithSavedCoinsAndSkinAndHidesChallengesUntilTheTutorial()
    {
        // Start(false) skips Clean, so the 120 coins saved here are what the start reads; a plain
        // Start() would delete the preferences file first.
        Clean();
        PlayerPrefs.SetInt(GameEnums.totalCoins, 120);
        var screen = Start(false);
        Assert.StartsWith("== Menu\nCoins: 120\n", screen);
        Assert.EndsWith("playing: menu music", screen);
        Assert.DoesNotContain("Challenges", Buttons(screen));
        // A fresh start expects the skin scroll to sit on screen 2.
        Assert.Equal(2, Find<HorizontalScrollSnap>("Skins")._currentScreen);

        // The chosen skin is kept in a static field, so a reload of the scene returns to it.
        PlayerPrefs.SetInt(GameEnums.helpShowed, 1);
        UIHandler.skinIndex = 4;
        // Loading the scene directly bypasses Game.Start, so the statics are not reset and
        // skinIndex 4 survives the reload; the wait lets the new menu build before its buttons are
        // read.
        UnityEngine.SceneManagement.SceneManager.LoadScene(GameScene.Name);
        Assert.Contains("Challenges", Buttons(Do("wait 0.3")));
        Assert.Equal(4, Find<HorizontalScrollSnap>("Skins")._currentScreen);
    }

    [Fact]
    public void TutorialBlocksShootingUntilOverASafeSliceThenClearsItAndReachesTheTarget()
    {
        // Start() wipes helpShowed, so Play opens the tutorial instead of stage 1.
        Start();
        Assert.Contains("Title: HELP", Do("click Play", "wait 1"));
        // A tap before the ball is over a safe slice must not start a score.
        Assert.DoesNotContain("Score", Do("tap", "wait 0.5"));
        // After two more seconds the tutorial shows its first help line; only the tap that follows
        // scores.
        var screen = Do("wait 2");
        Assert.Contains("Help: 点击清除灰色让小球到达中心", screen);
        screen = Do("tap", "wait 0.5");
        Assert.Contains("Score: 1", screen);
        Assert.Contains("Help: 现在让小球进入中心，完成关卡", screen);
        // The last tap sends the ball into the centre, which ends the tutorial on Game Over and
        // saves helpShowed as 1.
        screen = Do("tap", "wait 2");
        Assert.Contains("Help: 教学完成！", screen);
        Assert.StartsWith("== Game Over", screen);
        Assert.Equal(1, PlayerPrefs.GetInt(GameEnums.helpShowed));
    }

    [Fact]
    public void PlayScoresOnSafeSlicesAndPassesToTheNextStageAtTheTarget()
    {
        // Play() is StartTutorialSeen followed by click Play and wait 1.2, so stage 1 is already
        // running here with four slices.
        Assert.Contains("Title: STAGE 1", Play());
        Assert.Equal(4, UnityEngine.Object.FindObjectsOfType<OrbitSlice>().Length);
        // A second tap mid-dive is not a new shot: the ball returns to its ring.
        Assert.Contains("Score: 1", Do("tap", "wait 0.05", "tap", "wait 0.4"));
        // The float magnitude is compared as a double rounded to one decimal place, so any
        // distance from 6.95 to 7.05 passes as 7.
        Assert.Equal(7, Find<PlayerController>("Ball").transform.position.magnitude, 1);
        Assert.Equal(4, UnityEngine.Object.FindObjectsOfType<OrbitSlice>().Length);
        Assert.Contains("Score: 2", Do("tap", "wait 0.4"));
        // The second scoring tap destroys a slice, leaving three.
        Assert.Equal(3, UnityEngine.Object.FindObjectsOfType<OrbitSlice>().Length);
        // The third tap reaches the target; three seconds later stage 2 is built, again with three
        // slices.
        var screen = Do("tap", "wait 3");
        Assert.Contains("Title: STAGE 2", screen);
        Assert.Equal(3, UnityEngine.Object.FindObjectsOfType<OrbitSlice>().Length);
    }

    [Fact]
    public void ADangerSliceFailsThenContinueResumesNoThanksEndsTheRunAndRetryReloads()
    {
        Play();
        // TapOver casts a ray of length 8 from the ball toward the origin and skips hits on layer
        // 8. It counts consecutive frames in which the first hit is tagged Danger, resetting the
        // count on any other tag. It taps after 50 such frames, or after 5000 frames in all.
        var screen = TapOver("Danger");
        Assert.StartsWith("== Game", screen);
        Assert.DoesNotContain("game music", screen);
        // A fail stops the game music and tints the background red (red channel above 0.5) before
        // the Continue screen appears.
        Assert.True(Camera.main.backgroundColor.r > 0.5f);
        screen = Do("wait 1.3");
        Assert.StartsWith("== Continue", screen);
        Assert.Contains("Timer: 6", screen);
        // The countdown starts at 6 and reads 4 two seconds later.
        Assert.Contains("Timer: 4", Do("wait 2"));
        screen = Do("click Continue", "wait 0.3");
        Assert.StartsWith("== Game", screen);
        Assert.Contains("game music", screen);
        // After Continue the ball is back on its ring at radius 7.
        Assert.Equal(7, Find<PlayerController>("Ball").transform.position.magnitude, 1);
        // A tap made right after resuming, with no wait for a safe slice, again leads to the
        // Continue screen.
        Assert.StartsWith("== Continue", Do("tap", "wait 1.5"));
        Assert.StartsWith("== Game Over", Do("click No Thanks"));
        Assert.StartsWith("== Menu", Do("click Retry"));
    }

    [Fact]
    public void CoinsFromTheDailyBonusShowOnEveryLabelWithAToast()
    {
        Start();
        // The claimed coins reach the menu label within 1.5 seconds, and AdManager writes the
        // toast to the error stream captured in Log.
        Assert.Contains("Coins: 50", Do("wait 1", "click Claim Bonus", "wait 1.5"));
        Assert.Contains("AdManager: toast: 50", Log.ToString());
        Assert.Equal(50, PlayerPrefs.GetInt(GameEnums.totalCoins));
        // The in-game label shows the same balance.
        Assert.Contains("Coins: 50", Do("wait 1", "click Play", "wait 0.2"));
    }

    [Fact]
    public void DailyBonusPaysOncePerDayAndTheNextDayPaysTheNextAmount()
    {
        // The claim time is saved while a Korean culture is current.
        CultureInfo.CurrentCulture = new CultureInfo("ko-KR");
        Start();
        var screen = Do("wait 1");
        Assert.Contains("Day 1 Name: TODAY", screen);
        Assert.Contains("Day 2 Name: DAY 2", screen);
        Assert.Contains("Reward: 50", screen);
        // Coins arrive after a delay: the label still shows 0 1.3 seconds after the claim and 50
        // only 0.2 seconds later.
        Assert.Contains("Coins: 0", Do("click Claim Bonus", "wait 1.3"));
        screen = Do("wait 0.2");
        Assert.Contains("Coins: 50", screen);
        // Close is the last button once the coins land, and it is gone a second later.
        Assert.EndsWith("Close", Buttons(screen));
        Assert.DoesNotContain("Close", Buttons(Do("wait 1")));
        // The claim's time is read back under another locale.
        CultureInfo.CurrentCulture = new CultureInfo("en-US");
        Assert.True(DailyBonus.GetFromLastTimer() < TimeSpan.FromMinutes(1));
        // Back a few minutes later the same day: no bonus.
        PlayerPrefs.SetString("DailyCoins", DateTime.Now.AddMinutes(-5).ToString(CultureInfo.InvariantCulture));
        // Start(false) keeps the edited DailyCoins value; both screens are joined so that neither
        // may show a reward.
        Assert.DoesNotContain("Reward", Start(false) + Do("wait 2"));

        PlayerPrefs.SetString("DailyCoins", DateTime.Now.AddDays(-1).ToString(CultureInfo.InvariantCulture));
        // A claim dated one day back moves the bonus to day 2, worth 60, so the balance becomes 50
        // + 60 = 110.
        screen = Start(false) + Do("wait 1");
        Assert.Contains("Day 2 Name: TODAY", screen);
        Assert.Contains("Reward: 60", screen);
        Assert.Contains("Coins: 110", Do("click Claim Bonus", "wait 2"));
        // Game.Clean does not touch the culture, so the invariant culture is restored here for the
        // tests that follow.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
    }

    [Fact]
    public void TimerGiftPaysFiftyWithFlyingCoinsAndShowsTheNextGift()
    {
        Start();
        // At a fresh start the first gift is free straight away.
        Assert.Contains("Gift 1 Timer: Free Gift", Do("wait 0.1"));
        var screen = Do("click Gift Claim");
        Assert.Contains("Coins: 50", screen);
        Assert.Contains("Gift 2 Timer: 00:02:59", screen);
        // The claim spawns 15 flying coins, each a clone carrying AutoDestroy.
        Assert.Equal(15, UnityEngine.Object.FindObjectsOfType<AutoDestroy>().Count(a => a.name == "Coin(Clone)"));
    }

    [Fact]
    public void SkinsAreBoughtWithCoinsOrUnlockedBySharingAndColourTheBall()
    {
        Clean();
        PlayerPrefs.SetInt(GameEnums.totalCoins, 150);
        Start(false);
        // Screen 0 is a locked skin priced at 100, so Play is hidden until the skin is bought.
        var screen = Do("scroll Skins 0");
        Assert.Contains("Price: 100", screen);
        Assert.DoesNotContain("Play", Buttons(screen));
        screen = Do("click Buy");
        Assert.Contains("Coins: 50", screen);
        Assert.Contains("Play", Buttons(screen));
        // Buying screen 0 leaves 150 − 100 = 50 coins and sets the first character of
        // charactersBought to '1'.
        Assert.StartsWith("1", PlayerPrefs.GetString(GameEnums.charactersBought));
        Assert.Contains("Price: 250", Do("scroll Skins 20"));

        // Screen 3 is unlocked by sharing rather than with coins; after the share, Play returns
        // and character 3 of charactersBought becomes '1'.
        Assert.Contains("Social Label: SHARE", Do("scroll Skins 3"));
        Assert.Contains("Social", Buttons(Do("click Social", "wait 1.5")));
        Assert.Contains("Play", Buttons(Do("wait 0.5")));
        Assert.Equal('1', PlayerPrefs.GetString(GameEnums.charactersBought)[3]);

        var skin = Find<Image>("Skin 4").color;
        // Entering a game gives the ball the sprite "skin 4", and both the ball and the target
        // take the colour of the Skin 4 menu image.
        Do("click Play", "wait 0.2");
        Assert.Equal("skin 4", Find<SpriteRenderer>("Ball Sprite").sprite.name);
        Assert.Equal(skin, Find<SpriteRenderer>("Ball Sprite").color);
        Assert.Equal(skin, Find<SpriteRenderer>("Target").color);
    }

    [Fact]
    public void ChallengesOpenTheirPopupPlayAndUnlockTheNext()
    {
        StartTutorialSeen();
        var screen = Do("click Challenges");
        // With one challenge unlocked, slide 9 shows its number and only Challenge 1 carries the
        // Unlock tag.
        Assert.Contains("Challenge 9: 9", screen);
        Assert.Contains("Challenge 1 | Unlock", Buttons(screen));
        Assert.Contains("Challenge 10", Do("scroll Challenge Pages 1"));
        // After moving to page 1, Dot 2 and Dot 4 are expected to share a position.
        Assert.Equal(Find<Transform>("Dot 2").position, Find<Transform>("Dot 4").position);
        Do("scroll Challenge Pages 0");
        Assert.Contains("Popup Title: Challenge 1   (Reward 50 coins)", Do("click Challenge 1"));
        Assert.DoesNotContain("Popup", Do("click Close"));
        // Start in the popup runs the challenge; in the title the challenge name is upper-cased.
        Assert.Contains("Title: CHALLENGE 1", Do("click Challenge 1", "click Start", "wait 1.1"));
        // Two taps clear the challenge. That raises challangesCompleted to 2 and pays the 50 coins
        // named in the popup title.
        screen = Do("tap", "wait 0.4", "tap", "wait 3");
        Assert.StartsWith("== Challenge Done", screen);
        Assert.Equal(2, PlayerPrefs.GetInt(GameEnums.challangesCompleted));
        Assert.Equal(50, PlayerPrefs.GetInt(GameEnums.totalCoins));
        Assert.Contains("Title: CHALLENGE 2", Do("click Next", "wait 0.2"));
    }

    [Fact]
    public void SoundOffMutesEverythingAndSoundOnRestartsTheMusic()
    {
        Start();
        // The "playing" line lists the menu music and the click sound of the button.
        Assert.Contains("playing: menu music, click", Do("click Leaderboard"));
        var screen = Do("click Sound Off");
        // Sound Off silences everything, including later clicks, and the button swaps to Sound On.
        Assert.EndsWith("playing: ", screen);
        Assert.Contains("Sound On", Buttons(screen));
        Assert.DoesNotContain("Sound Off", Buttons(screen));
        Assert.EndsWith("playing: ", Do("click Leaderboard"));
        screen = Do("click Sound On");
        Assert.Contains("Sound Off", Buttons(screen));
        // Sound On restarts the menu music as well as unmuting the clicks.
        Assert.EndsWith("playing: menu music, click", screen);
    }

    [Fact]
    public void ServicesAreReachedFromTheirButtons()
    {
        Start();
        // Each button's only visible result is a line in Log.
        Do("click Leaderboard", "click Achievements", "click YouTube", "click More Games", "click Gift Share");
        Assert.Contains("AdManager: leaderboards shown", Log.ToString());
        Assert.Contains("AdManager: achievements shown", Log.ToString());
        Assert.Contains("AdManager: YouTube subscribe (reward 100 coins)", Log.ToString());
        Assert.Contains("AdManager: Facebook share", Log.ToString());
        // The share gift pays its 50 coins between 1.5 and 2 seconds after the click.
        Assert.Contains("Coins: 0", Do("wait 1.5"));
        Assert.Contains("Coins: 50", Do("wait 0.5"));
    }

    [Fact]
    public void EffectsRemoveThemselvesTheLogoScalesInAndTestContinueForwardsAContinue()
    {
        Assert.Contains("Logo Rings: 3", Start());
        // The logo starts below 0.9 scale and reaches exactly 1 within a second.
        Assert.True(Find<OrbitSet>("Logo").transform.localScale.x < 0.9f);
        Do("wait 1");
        Assert.Equal(1, Find<OrbitSet>("Logo").transform.localScale.x);

        Play();
        Do("tap", "wait 0.4");
        // One scoring tap leaves exactly one hit effect, and that effect is destroyed within 1.5
        // seconds.
        Assert.Single(UnityEngine.Object.FindObjectsOfType<ParticleSystem>(), p => p.name == "Hit Effect(Clone)");
        Do("wait 1.5");
        Assert.DoesNotContain(UnityEngine.Object.FindObjectsOfType<ParticleSystem>(), p => p.name == "Hit Effect(Clone)");

        TapOver("Danger");
        var screen = Do("wait 1.5");
        Assert.StartsWith("== Continue", screen);
        // The Test Continue object is not listed among the buttons, so it is found among the
        // children of GameScene.Pages[2] and its Continue is called directly.
        Assert.DoesNotContain("Test Continue", Buttons(screen));
        var page = GameScene.Pages[2].transform;
        Enumerable.Range(0, page.childCount).Select(page.GetChild).Single(c => c.name == "Test Continue").GetComponent<TestContinue>().Continue();
        Assert.StartsWith("== Game", Do("wait 0.3"));
    }
}
