// Stand-in for the GameAnalytics SDK: each design event is logged and kept in a list.
using System.Collections.Generic;
using UnityEngine;

namespace GameAnalyticsSDK {

    public static class GameAnalytics {
        internal static List<string> events = new List<string>();

        public static void NewDesignEvent(string eventName) {
            events.Add(eventName);
            Debug.Log("Analytics: " + eventName);
        }

        public static void NewDesignEvent(string eventName, float eventValue) { NewDesignEvent(eventName + " " + eventValue); }
    }
}
