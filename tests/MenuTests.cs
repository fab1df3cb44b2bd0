/*
 * Drives the menu scenes through World, which gives each test a fresh game, using typed commands
 * (click, wait, key, send) and then checks the labels, the cash and missile counts stored in
 * PlayerPrefs, the engine log and the scene name that result. Each test starts with World.Open.
 * That call resets everything, runs the optional prefs setup before the scene loads, and then runs
 * one frame. World.Do runs its lines in order, so a wait has to come before any assertion about a
 * timed effect. Prices, rewards and timers are checked as exact numbers.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
    /// <summary>
    /// Looks up the last scene object with this name and reads its Button's interactable flag. A
    /// missing object or Button throws, so a renamed control fails the test instead of reading as
    /// disabled.
    /// </summary>
    static bool Clickable(string name) { return World.Named(name).GetComponent<Button>().interactable; }

    [Fact]
    public void StartUpLoadsTheMenuWhileTheBarFollowsProgress()
    {
        World.Open("Startup");
        Image bar = World.Named("LoadingBar").GetComponent<Image>();
        // At 0.02 s the loading bar must be at 0.3 fill, compared to three decimal places. After
        // another 0.1 s the startup must already have switched to the main menu.
        World.Do("wait 0.02");
        Assert.Equal(0.3f, bar.fillAmount, 3);
        World.Do("wait 0.1");
        Assert.Equal("MainMenuScene", Engine.SceneName);
    }

    [Fact]
    public void TopBarShowsCashAndLevelAndOpensMoreGamesAndRating()
    {
        // The setup lambda runs before the scene loads, so the top bar starts with 700 cash and
        // reads level 3 from the "1_" key. The level slider must carry that same number.
        World.Open("MainMenuScene", () => { PlayerPrefs.SetInt("TotalCash", 700); PlayerPrefs.SetInt("1_", 3); });
        Assert.Equal("700", World.Text("TotalCash"));
        Assert.Equal("Level No: 3", World.Text("LevelNo"));
        Assert.Equal(3, World.Named("LevelSlider").GetComponent<Slider>().value);
        Assert.True(World.Printed("[ads] banner 1 shown"));

        // Opening and closing the more-games panel is what logs the Unity Ads video, so the log
        // check comes after the back click.
        World.Do("click MoreGames");
        Assert.True(World.Shown("MoreGamesPanel"));
        World.Do("click BackMoreGame");
        Assert.False(World.Shown("MoreGamesPanel"));
        Assert.True(World.Printed("[unity ads] video shown"));

        World.Do("click RateUs");
        // The expected store link is built from Application.identifier, so this assertion follows
        // whatever identifier the engine reports.
        Assert.True(World.Printed("[open url] https://play.google.com/store/apps/details?id=" + Application.identifier));
    }

    [Fact]
    public void DailyBonusOffersTodayAloneAndPaysItOnce()
    {
        World.Open("MainMenuScene");
        // With fresh prefs the bonus panel is still hidden after the first frame and appears
        // within one second. Only Day1 is offered, because no gift has been collected yet.
        Assert.False(World.Shown("DailyBonus"));
        World.Do("wait 1");
        Assert.True(World.Shown("DailyBonus"));
        Assert.True(Clickable("Day1"));
        Assert.False(Clickable("Day2"));

        // Claiming Day1 pays 50 cash and refreshes the top bar. It also disables the button, turns
        // on the button's first child, spawns the coin effect, plays the "coins" clip and stores 1
        // in CurrentGiftCollected. The effect must be gone 2.1 s later.
        World.Do("click Day1");
        Assert.Equal(50, World.Cash);
        Assert.Equal("50", World.Text("TotalCash"));
        Assert.False(Clickable("Day1"));
        Assert.True(World.Named("Day1").transform.GetChild(0).gameObject.activeSelf);
        Assert.NotNull(World.Named("CoinsEffect(Clone)"));
        Assert.Equal("coins", World.Find<SoundController>().audioOthers.lastOneShot.name);
        Assert.Equal(1, PlayerPrefs.GetInt("CurrentGiftCollected"));
        World.Do("wait 2.1");
        Assert.Null(World.Named("CoinsEffect(Clone)"));

        World.Do("click DailyBonusClose");
        Assert.False(World.Shown("DailyBonus"));
        // Reloading the menu keeps the prefs, so a bonus claimed today must not reappear within
        // 1.5 s.
        Application.LoadLevel("MainMenuScene");
        World.Do("wait 1.5");
        Assert.False(World.Shown("DailyBonus"));
    }

    [Fact]
    public void DailyBonusComesBackAfter24HoursAndWrapsAfterTheSeventhDay()
    {
        // A login 23 hours ago is not enough to offer the bonus again. A login 25 hours ago with
        // six gifts already collected offers Day7 alone, pays 500, and wraps CurrentGiftCollected
        // back to 0.
        World.Open("MainMenuScene", () => { PlayerPrefs.SetInt("HasLogin", 0); PlayerPrefs.SetString("LoginDayTime", DateTime.Now.AddHours(-23).ToString()); });
        World.Do("wait 1.5");
        Assert.False(World.Shown("DailyBonus"));

        World.Open("MainMenuScene", () =>
        {
            PlayerPrefs.SetInt("HasLogin", 0);
            PlayerPrefs.SetInt("CurrentGiftCollected", 6);
            PlayerPrefs.SetString("LoginDayTime", DateTime.Now.AddHours(-25).ToString());
        });
        World.Do("wait 1");
        Assert.True(World.Shown("DailyBonus"));
        Assert.True(Clickable("Day7"));
        Assert.False(Clickable("Day1"));
        World.Do("click Day7");
        Assert.Equal(500, World.Cash);
        Assert.Equal(0, PlayerPrefs.GetInt("CurrentGiftCollected"));
    }

    [Fact]
    public void DailySpinGrantsTheDrawnPrizeThenWaitsAndSellsSpins()
    {
        World.Open("MainMenuScene");
        World.Do("click Spin");
        Assert.True(World.Shown("DailySpin"));
        // A fresh game has one spin. The label contains two spaces before the count, and the hour
        // field reads "00".
        Assert.Equal("Remaining Spins  1", World.Text("RemainingSpins"));
        Assert.Equal("00", World.Text("HR"));

        World.Do("click SpinPlay");
        // While the wheel turns, the back button is disabled; the reward panel is up 3.1 s later.
        Assert.False(Clickable("BackSpin"));
        World.Do("wait 3.1");
        Assert.True(World.Shown("RewardPanel"));
        // The prize is left to the seeded draw, so each possible reward text maps to the effect it
        // must have had. Missiles start at 3 and spins at 1 (1 missile means 4, one free spin
        // means 2). Reward texts are matched exactly, including both spellings of the free spin
        // and the singular "Missile". A text missing from the table throws KeyNotFoundException.
        int missiles = Constants.GetTotalMissile(), spins = PlayerPrefs.GetInt("TotalSpins");
        var granted = new System.Collections.Generic.Dictionary<string, bool>
        {
            { "you have got 300 Cash", World.Cash == 300 }, { "you have got 200 Cash", World.Cash == 200 }, { "you have got 100 Cash", World.Cash == 100 },
            { "You have got 1 Missiles", missiles == 4 }, { "You have got 2 Missiles", missiles == 5 }, { "You have got 3 Missile", missiles == 6 },
            { "you have got 1 free Spin", spins == 2 }, { "You have got 1 free spin", spins == 2 }
        };
        Assert.True(granted[World.Text("RewardText2")]);

        World.Do("click RewardOK");
        Assert.True(World.Shown("ClaimPanel"));
        World.Do("click ClaimOK");
        Assert.False(World.Shown("ClaimPanel"));
        Assert.False(World.Shown("FreeSpinPanel"));
        // Right after the claim the hour field reads 22, in line with the 23-hour wait checked in
        // the next test.
        Assert.Equal("22", World.Text("HR"));

        // A bought spin costs 100. With 40 cash only the Warning popup appears and nothing is
        // charged. The 0.3 s wait lets that popup close. With 150 the spin goes ahead and leaves
        // 50. Afterwards SpinPlay stays disabled because no spins remain.
        PlayerPrefs.SetInt("TotalCash", 40);
        World.Do("click BuySpin");
        Assert.Equal("Warning", World.Text("Title"));
        Assert.Equal(40, World.Cash);
        World.Do("click Close", "wait 0.3");
        PlayerPrefs.SetInt("TotalCash", 150);
        World.Do("click BuySpin");
        Assert.Equal(50, World.Cash);
        World.Do("wait 3.1");
        Assert.True(World.Shown("RewardPanel"));
        Assert.False(Clickable("SpinPlay"));
        World.Do("click RewardOK", "click ClaimOK", "click BackSpin");
        Assert.False(World.Shown("DailySpin"));
    }

    [Fact]
    public void FreeSpinWaits23HoursAndTheWheelPaysTheSectorItDrew()
    {
        // Builds a prefs setup that marks a spin as available and stores LastSpin as a
        // DateTime.ToBinary number the given number of hours back. At 22 hours the free-spin panel
        // stays hidden and the hour field reads "0"; at 23 hours it shows.
        Action lastSpin(int hours) => () => { PlayerPrefs.SetString("SpinAvailable", "true"); PlayerPrefs.SetString("LastSpin", DateTime.Now.AddHours(-hours).ToBinary().ToString()); };
        World.Open("MainMenuScene", lastSpin(22));
        World.Do("click Spin");
        Assert.False(World.Shown("FreeSpinPanel"));
        Assert.Equal("0", World.Text("HR"));

        World.Open("MainMenuScene", lastSpin(23));
        World.Do("click Spin");
        Assert.True(World.Shown("FreeSpinPanel"));

        // all the chance on one sector, listed last: the draw sorts the sectors first
        foreach (BonusItem item in World.Find<DailyBonusController>().sectors) item.ProbabilityPercent = item.ID == 5 ? 100 : 0;
        // With sector 5 certain, the wheel pays 300 cash and comes to rest at a z angle of 180
        // degrees, checked to one decimal place.
        World.Do("click SpinPlay", "wait 3.1");
        Assert.Equal("you have got 300 Cash", World.Text("RewardText2"));
        Assert.Equal(300, World.Cash);
        Assert.Equal(180f, World.Named("Wheel").transform.localEulerAngles.z, 1);

        // Five or more sectors at 60 each push the total past 100, and ChoiceRandom must throw.
        // Assert.Throws<Exception> passes only for exactly System.Exception, not for a subclass.
        foreach (BonusItem item in World.Find<DailyBonusController>().sectors) item.ProbabilityPercent = 60;
        Assert.Throws<Exception>(() => ProbabilityController.ChoiceRandom(World.Find<DailyBonusController>().sectors));
    }

    [Fact]
    public void StoreOpensWithoutTheMenuCameraAndUnpaidPacksChangeNothing()
    {
        World.Open("MainMenuScene");
        // Opening the store deactivates the menu camera, and pack 1 is labelled "$0.99".
        World.Do("click StoreButton");
        Assert.True(World.Shown("Store"));
        Assert.False(World.Shown("Main Camera"));
        Assert.Equal("$0.99", World.Text("Price1"));

        // Purchases are unpaid by default, so pack 1 and remove-ads both end in "Purchase Failed".
        // Cash stays 0 and the RemoveAds pref stays at its default.
        World.Do("click BuyPack1");
        Assert.Equal("Purchase Failed", World.Text("Title"));
        World.Do("click OK", "wait 0.3", "click RemoveAds");
        Assert.Equal("Purchase Failed", World.Text("Title"));
        Assert.Equal(0, World.Cash);
        Assert.Equal("", PlayerPrefs.GetString("RemoveAds"));

        World.Do("click BackInapp");
        Assert.False(World.Shown("Store"));
        Assert.True(World.Shown("Main Camera"));
    }

    [Fact]
    public void WatchVideoFromTheTopBarEndsInAHundredCash()
    {
        World.Open("MainMenuScene");
        // The top-bar video asks first. OK shows the Chartboost rewarded video and then a "Video
        // Reward" popup. Confirming that popup and waiting 0.3 s credits 100, refreshes the label
        // and destroys the popup.
        World.Do("click WatchVideo");
        Assert.Equal("Watch Video", World.Text("Title"));
        World.Do("click OK");
        Assert.True(World.Printed("[chartboost] rewarded video shown"));
        Assert.Equal("Video Reward", World.Text("Title"));
        World.Do("click OK", "wait 0.3");
        Assert.Equal(100, World.Cash);
        Assert.Equal("100", World.Text("TotalCash"));
        Assert.Null(World.Named("PopUp(Clone)"));
    }

    [Fact]
    public void RobotSelectionWrapsAndSellsLockedRobotsForCash()
    {
        // 2000 cash pays for Robot1 only. Left from the starting robot wraps to Robot4 (55000),
        // and two Rights wrap past the start to Robot1. Robot1 is shown with Buy and Lock.
        World.Open("MainMenuScene", () => PlayerPrefs.SetInt("TotalCash", 2000));
        World.Do("click Play", "click Mission1");
        Assert.True(World.Shown("VehicleSelectionPanel"));
        Assert.True(World.Shown("Race"));

        World.Do("click LeftArrow");
        Assert.True(World.Shown("Robot4"));
        Assert.Equal("55000", World.Text("Price"));
        World.Do("click RightArrow", "click RightArrow");
        Assert.True(World.Shown("Robot1"));
        Assert.True(World.Shown("Buy") && World.Shown("Lock"));

        // Buying Robot1 costs 1500, leaving 500. The Buy button hides and Race shows again.
        World.Do("click Buy");
        World.Do("click OK");
        Assert.Equal(500, World.Cash);
        Assert.True(World.Shown("Race"));
        Assert.False(World.Shown("Buy"));

        // The next robot costs more than the 500 left, so the shortage popup appears and cash is
        // unchanged.
        World.Do("wait 0.3", "click RightArrow", "click Buy");
        Assert.Equal("钞票不足", World.Text("Title"));
        World.Do("click OK");
        Assert.Equal(500, World.Cash);

        World.Do("click BackVehicleScreen", "wait 1");
        Assert.True(World.Shown("MissionSelectionPanel"));
        // Going back and returning to the owned robot lets Race lead on to the missile screen.
        World.Do("click Mission1", "click LeftArrow", "click Race", "wait 1");
        Assert.True(World.Shown("MissileScreen"));
    }

    [Fact]
    public void MissileShopSellsPacksItCanAffordAndPlayLoadsTheLevel()
    {
        World.Open("MainMenuScene", () => PlayerPrefs.SetInt("TotalCash", 2500));
        World.Do("click Play", "click Mission1", "click Race", "wait 1");
        // The button named MissilePack1 charges 2000 and adds 3 missiles: 2500 − 2000 = 500 and 3
        // + 3 = 6. Those are the figures of the popup key MissilePack0 in the next test.
        // MissilePack2 is out of reach at 2500.
        World.Do("click MissilePack2");
        Assert.Equal("钞票不足", World.Text("Title"));
        World.Do("click OK", "wait 0.3", "click MissilePack1", "click OK");
        Assert.Equal(500, World.Cash);
        Assert.Equal(6, Constants.GetTotalMissile());

        World.Do("click BackMissileScreen", "wait 1");
        Assert.True(World.Shown("VehicleSelectionPanel"));
        // The loading screen is up by 0.06 s, and GamePlay is loaded 0.1 s after that.
        World.Do("click Race", "wait 1", "click MissilePlay", "wait 0.06");
        Assert.True(World.Shown("Loading"));
        World.Do("wait 0.1");
        Assert.Equal("GamePlay", Engine.SceneName);
    }

    [Fact]
    public void EveryPopUpActionKeyDoesWhatItsBranchSays()
    {
        World.Open("MainMenuScene", () => PlayerPrefs.SetInt("TotalCash", 200000));
        // Opening the spin, play and mission panels first gives the later keys the screens they
        // act on. The 200000 balance covers every purchase below.
        World.Do("click Spin", "click Play", "click Mission1");
        GameObject canvas = World.Named("Canvas");
        // Spawns the top bar's popup prefab under Canvas, sets the given key, waits one frame and
        // presses OK, so each key's branch runs exactly as it would from a real popup.
        Action<string> confirm = key =>
        {
            GameObject go = UnityEngine.Object.Instantiate(World.Find<TopBarUI>().popUp);
            go.transform.SetParent(canvas.transform, false);
            go.GetComponent<PopUp>().setPopUp("t", "m", "b", key);
            World.Do("wait 0.02", "click OK");
        };
        int cash = World.Cash;
        foreach (string key in new[] { "Congrats", "IncCash", "FreeCashOk", "Notification" })
        {
            confirm(key);
            // Each of these four keys adds 100: 200000 becomes 200400.
            Assert.Equal(cash += 100, World.Cash);
        }
        // Each tuple is a key, its price and the missiles it adds. Together they take 16000,
        // leaving 184400.
        foreach (var pack in new[] { Tuple.Create("MissilePack0", 2000, 3), Tuple.Create("MissilePack1", 5000, 10), Tuple.Create("MissilePack2", 9000, 15) })
        {
            int missiles = Constants.GetTotalMissile();
            confirm(pack.Item1);
            Assert.Equal(cash -= pack.Item2, World.Cash);
            Assert.Equal(missiles + pack.Item3, Constants.GetTotalMissile());
        }
        // Vehicle prices are indexed by robot number; index 0 is unused. Robots 1 to 4 take 91500
        // in total, leaving 92900. The RobotBuy pref stays 0, so this branch only charges.
        int[] prices = { 0, 1500, 10000, 25000, 55000 };
        for (int i = 1; i <= 4; i++)
        {
            confirm("Vehicle_" + i);
            Assert.Equal(cash -= prices[i], World.Cash);
            Assert.Equal(0, PlayerPrefs.GetInt("RobotBuy_" + i));
        }
        // playSpin charges 100, leaving 92800. The spin's prize then varies, so cash is read again
        // after the reward is claimed.
        confirm("playSpin");
        Assert.Equal(cash -= 100, World.Cash);
        World.Do("wait 3.1", "click RewardOK", "click ClaimOK");
        cash = World.Cash;

        foreach (string key in new[] { "ok", "Close" })
        {
            confirm(key);
            World.Do("wait 0.3");
            Assert.Null(World.Named("PopUp(Clone)"));
        }
        // An unrecognised key leaves the popup on screen. It is destroyed by hand so later Named
        // lookups don't find it.
        confirm("unknown");
        World.Do("wait 0.3");
        Assert.NotNull(World.Named("PopUp(Clone)"));
        UnityEngine.Object.Destroy(World.Named("PopUp(Clone)"));

        confirm("watch_video");
        Assert.Equal("Video Reward", World.Text("Title"));
        confirm("FreeSpinVideo");
        Assert.True(World.Printed("[heyzap] rewarded video shown"));
        // Named returns the newest "Title", so this checks that the free-spin video ends in a
        // popup under VideoCompleted.
        Assert.Equal("VideoCompleted", World.Named("Title").transform.parent.name);
        confirm("StoreButton");
        Assert.True(World.Shown("Store"));
        // None of the video or store keys changes cash.
        Assert.Equal(cash, World.Cash);
    }

    [Fact]
    public void SoundControllerFollowsTheSoundAndMusicSettings()
    {
        World.Open("MainMenuScene");
        SoundController sound = World.Find<SoundController>();
        World.Do("click StoreButton");
        // Each button click plays the "click" one-shot. Setting the sound flag to 1 silences it,
        // and the music flag works the same way: 1 keeps music off and 0 lets it play.
        Assert.Equal("click", sound.audioOthers.lastOneShot.name);

        Constants.setSound(1);
        sound.audioOthers.lastOneShot = null;
        World.Do("click BackInapp");
        Assert.Null(sound.audioOthers.lastOneShot);

        Constants.setMusic(1);
        sound.PlayerInGameSound();
        Assert.False(sound.audioMusic.isPlaying);
        Constants.setMusic(0);
        sound.PlayerInGameSound();
        Assert.True(sound.audioMusic.isPlaying);
        sound.StopMusic();
        Assert.False(sound.audioMusic.isPlaying);
    }

    [Fact]
    public void FadingAndTheLoadingBarRun()
    {
        World.Open("MainMenuScene");
        Fading fading = World.Find<GameController>().GetComponent<Fading>();
        fading.enabled = true;
        fading.alpha = 0;
        // BeginFade(1) returns 0.8. Starting from alpha 0, half a second later alpha is about 0.4
        // and the fade texture is drawn by GameController.
        Assert.Equal(0.8f, fading.BeginFade(1));
        World.Do("wait 0.5");
        Assert.Equal(0.4f, fading.alpha, 1);
        Assert.Contains(GUI.LastFrame, d => d.owner == "GameController" && d.kind == "texture");

        World.Open("MissionSelection");
        World.Do("click Continue");
        Assert.False(World.Shown("Continue"));
        Assert.True(World.Shown("ProgressBarPanel"));
        Image bar = World.Named("ProgressBar").GetComponent<Image>();
        float seen = 0;
        // Samples the bar's highest fill for up to 20 frames while the scene has not changed. The
        // cap keeps a stalled load from looping forever, and the final assertion then fails.
        for (int i = 0; i < 20 && Engine.SceneName == "MissionSelection"; i++) { seen = Math.Max(seen, bar.fillAmount); Engine.Frame(); }
        Assert.True(seen > 0);
        Assert.Equal("PlayScene", Engine.SceneName);
    }
}
