// Stand-in for GameAnalyticsSDK.GameAnalytics (the events src sends; the GA* enums sit in src): each event is
// recorded in GameAnalytics.LoggedEvents (stand-in only; cleared by EngineLoop.Reset) and printed as one line.
using System.Collections.Generic;
using UnityEngine;

namespace GameAnalyticsSDK
{
    public static class GameAnalytics
    {
        public static readonly List<string> LoggedEvents = new List<string>();

        static GameAnalytics() { EngineLoop.OnReset += LoggedEvents.Clear; }

        static void Record(string line)
        {
            LoggedEvents.Add(line);
            Debug.Log("[GameAnalytics] " + line);
        }

        public static void NewProgressionEvent(GAProgressionStatus progressionStatus, string progression01, string progression02, int score)
            => Record("Progression " + progressionStatus + " " + progression01 + ":" + progression02 + " score=" + score);

        public static void NewResourceEvent(GAResourceFlowType flowType, string currency, float amount, string itemType, string itemId)
            => Record("Resource " + flowType + " " + currency + " " + amount + " " + itemType + ":" + itemId);

        public static void NewBusinessEventGooglePlay(string currency, int amount, string itemType, string itemId, string cartType, string receipt, string signature)
            => Record("Business " + currency + " " + amount + " " + itemType + ":" + itemId + " cart=" + cartType);
    }
}
