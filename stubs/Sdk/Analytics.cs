// Stand-in for the analytics SDK (SA.Analytics.Google) and the plugin's shared result type
// (SA.Common.Models, SA.Common.Pattern): screens and events are printed with their values.
using UnityEngine;

namespace SA.Analytics.Google
{
    public class GoogleAnalyticsClient
    {
        public void SendScreenHit(string screenName) { Debug.Log("[analytics] screen " + screenName); }
        public void SendEventHit(string category, string action, string label, int value, bool nonInteraction)
        {
            Debug.Log("[analytics] event " + category + " / " + action + " / " + label + (value >= 0 ? " = " + value : ""));
        }
    }

    public static class Manager
    {
        public static readonly GoogleAnalyticsClient Client = new GoogleAnalyticsClient();
        static string trackingId;
        public static void SetTrackingId(string id) { trackingId = id; }
        public static void StartTracking() { Debug.Log("[analytics] tracking " + trackingId); }
    }
}

namespace SA.Common.Models
{
    public class Result
    {
        public bool IsSucceeded;
    }
}

namespace SA.Common.Pattern
{
}
