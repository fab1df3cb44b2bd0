// Stand-ins for the share, game services and notification plugins (UM_ShareUtility,
// UM_GameServiceManager, the GK_* Game Center types, GameCenterManager, IOSNativePopUpManager,
// AndroidNotificationBuilder, AndroidNotificationManager) and the engine's UnityEngine.SocialPlatforms.
// Shares print what is shared; game services connect a local player and keep submitted scores;
// notification builders keep what is set on them; scheduling and cancelling are printed.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UnityEngine.SocialPlatforms
{
    public enum TimeScope { Today, Week, AllTime }
}

public static class UM_ShareUtility
{
    static void Share(string target, string text, Texture2D texture)
    {
        Debug.Log("[share] " + target + ": " + text + (texture != null ? " (with a " + texture.width + "x" + texture.height + " image)" : ""));
    }
    public static void FacebookShare(string text) { Share("facebook", text, null); }
    public static void FacebookShare(string text, Texture2D texture) { Share("facebook", text, texture); }
    public static void TwitterShare(string text) { Share("twitter", text, null); }
    public static void TwitterShare(string text, Texture2D texture) { Share("twitter", text, texture); }
    public static void WhatsappShare(string text, Texture2D texture) { Share("whatsapp", text, texture); }
    public static void ShareMedia(string caption, string message) { Share("native", caption + " - " + message, null); }
    public static void ShareMedia(string caption, string message, Texture2D texture) { Share("native", caption + " - " + message, texture); }
}

public enum UM_ConnectionState { UNDEFINED, CONNECTING, CONNECTED, DISCONNECTED }
public enum UM_TimeSpan { TODAY, WEEK, ALL_TIME }
public enum UM_CollectionType { GLOBAL, FRIENDS }

public class UM_Score
{
    public long LongScore;
}

public class UM_PlayerTemplate
{
    public string PlayerId = "local-player";
    public string Name = "Player";
    public Texture2D SmallPhoto;
    public void LoadSmallPhoto() { SmallPhoto = new Texture2D(96, 96); }
}

public class UM_GameServiceManager : MonoBehaviour
{
    public static event Action OnPlayerConnected;
    public static event Action OnPlayerDisconnected;
    public UM_ConnectionState ConnectionSate = UM_ConnectionState.DISCONNECTED;
    public UM_PlayerTemplate Player;
    readonly Dictionary<string, long> scores = new Dictionary<string, long>();

    /// <summary>
    /// Connects at once with no sign-in step, and cannot fail.
    /// </summary>
    public void Connect()
    {
        ConnectionSate = UM_ConnectionState.CONNECTED;
        Player = new UM_PlayerTemplate();
        Debug.Log("[game services] connected as " + Player.Name);
        if (OnPlayerConnected != null) OnPlayerConnected();
    }

    public void SubmitScore(string leaderboardId, long score) { scores[leaderboardId] = score; Debug.Log("[game services] score " + score + " to " + leaderboardId); }
    /// <summary>
    /// Span and collection are ignored, and the last score submitted is returned, even a lower one;
    /// a leaderboard with nothing submitted gives 0.
    /// </summary>
    public UM_Score GetCurrentPlayerScore(string leaderboardId, UM_TimeSpan span, UM_CollectionType collection)
    {
        long s; scores.TryGetValue(leaderboardId, out s);
        return new UM_Score { LongScore = s };
    }
    public void ShowLeaderBoardUI(string leaderboardId) { Debug.Log("[game services] leaderboard " + leaderboardId + " shown"); }
    public void ShowAchievementsUI() { Debug.Log("[game services] achievements shown"); }
    public void ResetAchievements() { Debug.Log("[game services] achievements reset"); }
    public void UnlockAchievement(string id) { Debug.Log("[game services] achievement " + id + " unlocked"); }
    public void IncrementAchievement(string id, float value) { Debug.Log("[game services] achievement " + id + " +" + value); }
    internal static void Reset() { OnPlayerConnected = null; OnPlayerDisconnected = null; }
}

public enum GK_TimeSpan { TODAY, WEEK, ALL_TIME }
public enum GK_CollectionType { GLOBAL, FRIENDS }

public class GK_Score
{
    public long LongScore;
    public int Rank;
}

public class GK_Leaderboard
{
    /// <summary>
    /// Always an empty score (0, rank 0), since no leaderboard data is ever loaded here.
    /// </summary>
    public GK_Score GetCurrentPlayerScore(GK_TimeSpan span, GK_CollectionType collection) { return new GK_Score(); }
}

public class GK_LeaderboardResult : SA.Common.Models.Result
{
    public GK_Leaderboard Leaderboard = new GK_Leaderboard();
}

public class GK_Player
{
    public string Id = "local-player";
    public string Alias = "Player";
}

public static class GameCenterManager
{
    public static readonly GK_Player Player = new GK_Player();
    /// <summary>
    /// Only prints; no loaded result is delivered.
    /// </summary>
    public static void LoadLeaderboardInfo(string leaderboardId) { Debug.Log("[game center] leaderboard " + leaderboardId + " loaded"); }
}

public static class IOSNativePopUpManager
{
    public static void showMessage(string title, string message) { Debug.Log("[popup] " + title + ": " + message); }
}

public class AndroidNotificationBuilder
{
    public readonly int Id, Time;
    public readonly string Title, Message;
    public string IconName, SoundName;
    public bool Vibration;

    public AndroidNotificationBuilder(int id, string title, string message, int time)
    {
        Id = id; Title = title; Message = message; Time = time;
        Debug.Log("[notifications] built #" + id + " " + title + ": " + message + " in " + time + " s");
    }
    public void SetIconName(string name) { IconName = name; }
    public void SetSoundName(string name) { SoundName = name; }
    public void SetVibration(bool on) { Vibration = on; }
}

public class AndroidNotificationManager : MonoBehaviour
{
    public event Action<int> OnNotificationIdLoaded;
    /// <summary>The app is never launched from a notification here, so no id is loaded.</summary>
    public void LocadAppLaunchNotificationId() { }
    /// <summary>
    /// Only prints; nothing is shown to the user when the time comes.
    /// </summary>
    public void ScheduleLocalNotification(AndroidNotificationBuilder builder) { Debug.Log("[notifications] scheduled #" + builder.Id + " in " + builder.Time + " s"); }
    public void CancelAllLocalNotifications() { Debug.Log("[notifications] all cancelled"); }
}

/// <summary>Puts the stand-ins' static state back as at a fresh start (used between tests).</summary>
public static class StandIns
{
    public static void Reset()
    {
        UnityEngine.Advertisements.Advertisement.isInitialized = false;
        UnityEngine.Advertisements.Advertisement.NextResult = UnityEngine.Advertisements.ShowResult.Finished;
        Heyzap.HZIncentivizedAd.Reset();
        ChartboostSDK.Chartboost.Reset();
        UM_AdManager.Reset();
        UM_InAppPurchaseManager.Reset();
        UM_GameServiceManager.Reset();
    }
}
