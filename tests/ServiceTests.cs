using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

public class ServiceTests
{
    /// <summary>
    /// Reads IntegrationManager.Instance on every use instead of caching it, so no test holds an
    /// instance from an earlier one.
    /// </summary>
    static IntegrationManager Services { get { return IntegrationManager.Instance; } }

    [Fact]
    public void RewardedVideoPaysMissilesOrCashOnlyWhenFinished()
    {
        World.Open("MainMenuScene");
        Services.ShowUnityAds_RewardedVideo();
        // In the menu, a rewarded video ends in a "Get your reward" popup instead of a direct
        // payout.
        Assert.Equal("Get your reward", World.Text("Title"));

        World.Open("GamePlay");
        World.Do("click TapToStart");
        // In GamePlay a finished video brings TotalMissile to 2 and shows the missile panel. The
        // cash version adds 100 and shows the cash panel.
        World.Find<UIManager>().ShowRewardedVideo();
        Assert.Equal(2, PlayerPrefs.GetInt("TotalMissile"));
        Assert.True(World.Shown("MissileCongratsPanel"));
        World.Find<UIManager>()._ShowRewardedVideoCash();
        Assert.Equal(100, World.Cash);
        Assert.True(World.Shown("CashCongratsPanel"));

        // Skipped and failed results each show their own title and pay nothing, so cash stays 100
        // and missiles stay 2.
        Advertisement.NextResult = ShowResult.Skipped;
        World.Find<UIManager>()._ShowRewardedVideoCash();
        Assert.Equal("Video Skipped", World.Text("Title"));
        Advertisement.NextResult = ShowResult.Failed;
        World.Find<UIManager>().ShowRewardedVideo();
        Assert.Equal("Video Failed", World.Text("Title"));
        Assert.Equal(100, World.Cash);
        Assert.Equal(2, PlayerPrefs.GetInt("TotalMissile"));

        // With NeedPopup off, a finished cash video still pays, bringing cash to 200.
        Services.NeedPopup = false;
        Advertisement.NextResult = ShowResult.Finished;
        World.Find<UIManager>()._ShowRewardedVideoCash();
        Assert.Equal(200, World.Cash);
    }

    [Fact]
    public void AdsShowUntilTheyAreRemoved()
    {
        World.Open("MainMenuScene");
        Assert.True(World.Printed("[ads] banner 1 shown"));
        Assert.True(World.Printed("[unity ads] initialised 1000000"));
        // Switching to iPhone and clearing isInitialized makes StartUnityAds initialise again with
        // the iOS ID.
        Application.platform = RuntimePlatform.IPhonePlayer;
        Advertisement.isInitialized = false;
        Services.UnityAds_iOSID = "2000000";
        Services.StartUnityAds();
        Assert.True(World.Printed("[unity ads] initialised 2000000"));
        Services.ShowAdmobInterstetials();
        Services.ShowChartBoost_Interstitial();
        Services.ShowUnity_SkipableVideo();
        // Each of the three calls adds exactly one shown line.
        int shown = Engine.Log.Count(l => l.Contains("interstitial shown") || l.Contains("video shown"));
        Assert.Equal(3, shown);

        // Once RemoveAds is "true", the banner is not shown and none of the three calls adds a
        // line.
        PlayerPrefs.SetString("RemoveAds", "true");
        Services.ShowBanner();
        Assert.Empty(UM_AdManager.Shown);
        Services.ShowAdmobInterstetials();
        Services.ShowChartBoost_Interstitial();
        Services.ShowUnity_SkipableVideo();
        Assert.Equal(shown, Engine.Log.Count(l => l.Contains("interstitial shown") || l.Contains("video shown")));
    }

    [Fact]
    public void AnalyticsSendsScreensAndEvents()
    {
        World.Open("MainMenuScene");
        World.Do("click StoreButton", "click BackInapp", "click WatchVideo");
        Assert.True(World.Printed("[analytics] screen InAppScreenUI Screen"));
        Assert.True(World.Printed("[analytics] event WatchVideo Button / Click / True"));
        // Events are logged as category / action / label, with " = value" when a value is given.
        Services.LogEventWithValue("Score", "Level", "1", 500);
        Assert.True(World.Printed("[analytics] event Score / Level / 1 = 500"));
    }

    [Fact]
    public void ShareSendsTextTextureOrScreenshotToEachTarget()
    {
        World.Open("MainMenuScene");
        Services.ShareType = IntegrationManager.typeOfSharing.Twitter_text;
        Services.Share();
        Services.Share_Facebook_Texture();
        Services.Share_WhatsApp_Texture();
        Services.Share_Native_Text();
        Services.Share_Native_ScreenShot();
        // The native screenshot share is not logged right away; it only appears after the 0.02 s
        // wait. Text shares carry no image, texture shares carry a 512x512 image and the
        // screenshot a 1920x1080 one.
        Assert.False(World.Printed("[share] native: Robots - Fight the robots with me! (with a 1920x1080 image)"));
        World.Do("wait 0.02");
        Assert.True(World.Printed("[share] twitter: Fight the robots with me!"));
        Assert.True(World.Printed("[share] facebook: Fight the robots with me! (with a 512x512 image)"));
        Assert.True(World.Printed("[share] whatsapp: Fight the robots with me! (with a 512x512 image)"));
        Assert.True(World.Printed("[share] native: Robots - Fight the robots with me!"));
        Assert.True(World.Printed("[share] native: Robots - Fight the robots with me! (with a 1920x1080 image)"));
    }

    [Fact]
    public void GameServicesConnectThenShowThePlayerScoresAndBoards()
    {
        World.Open("MainMenuScene");
        Assert.Equal("Player", World.Text("PlayerName"));
        Assert.Equal("Connected", World.Text("PlayerRegisteredID"));
        // The player icon is set by 0.04 s and is still the same sprite after another frame.
        World.Do("wait 0.04");
        Sprite icon = Services.PlayerIcon.overrideSprite;
        Assert.NotNull(icon);
        World.Do("wait 0.02");
        Assert.Same(icon, Services.PlayerIcon.overrideSprite);

        // Opening the leaderboard first reports the score of 150 and then shows the board.
        Services.ShowLeaderBoardUI();
        Assert.True(World.Printed("[game services] score 150 to leaderboard_high_score"));
        Assert.True(World.Printed("[game services] leaderboard leaderboard_high_score shown"));
        Services.ShowAchievementUI();
        Assert.True(World.Printed("[game services] achievements shown"));

        // After the connection drops the label reads "DisConnected". The next leaderboard request
        // connects again, giving two "connected" lines in total, and does not show the board a
        // second time.
        Singleton<UM_GameServiceManager>.Instance.ConnectionSate = UM_ConnectionState.DISCONNECTED;
        World.Do("wait 0.02");
        Assert.Equal("DisConnected", World.Text("PlayerRegisteredID"));
        Services.ShowLeaderBoardUI();
        Assert.Equal(2, Engine.Log.Count(l => l.Contains("[game services] connected")));
        Assert.Single(Engine.Log, l => l.Contains("leaderboard leaderboard_high_score shown"));
    }

    [Fact]
    public void NotificationsAreBuiltOnPauseAndCancelledOnResume()
    {
        World.Open("MainMenuScene");
        // Pausing builds and schedules notification #0 for 86400 s, one day ahead. Resuming
        // cancels them all.
        Engine.ApplicationPause(true);
        Assert.True(World.Printed("[notifications] built #0 Robots: Your daily bonus is waiting in 86400 s"));
        Assert.True(World.Printed("[notifications] scheduled #0 in 86400 s"));
        Engine.ApplicationPause(false);
        Assert.True(World.Printed("[notifications] all cancelled"));
    }

    [Fact]
    public void PurchasesFailUnpaidAndCreditOnlyWhenATestMakesThemPaid()
    {
        // With run false no frame has run yet, so the first purchase ends in "Error". After one
        // frame it ends in "Purchase Failed".
        World.Open("MainMenuScene", null, false);
        Services.Purchase_Consumable("cp_1");
        Assert.Equal("Error", World.Text("Title"));
        World.Do("wait 0.02");

        Services.Purchase_Consumable("cp_1");
        Assert.Equal("Purchase Failed", World.Text("Title"));
        // The test product is also logged as not paid and credits nothing.
        Services.TestPurchase();
        Assert.True(World.Printed("[billing] purchase android.test.Purchased: not paid"));
        Assert.Equal(0, World.Cash);

        // Once purchases answer paid, cp_1 credits 10000 and refreshes the top bar.
        UM_InAppPurchaseManager.AnswerPaidForTest(true);
        Services.Purchase_Consumable("cp_1");
        Assert.Equal("Purchase success", World.Text("Title"));
        Assert.Equal(10000, World.Cash);
        Assert.Equal("10000", World.Text("TotalCash"));

        // The first RemoveAds click stores "true" and the second reports "Already purchased". From
        // then on interstitials and the banner stay off.
        World.Do("click RemoveAds");
        Assert.Equal("true", PlayerPrefs.GetString("RemoveAds"));
        World.Do("click RemoveAds");
        Assert.Equal("Already purchased", World.Text("Title"));
        int shown = Engine.Log.Count(l => l.Contains("interstitial shown"));
        Services.ShowAdmobInterstetials();
        Services.ShowBanner();
        Assert.Equal(shown, Engine.Log.Count(l => l.Contains("interstitial shown")));
        Assert.Empty(UM_AdManager.Shown);
    }
}
