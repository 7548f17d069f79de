// Plain stand-in for the phone plugin's Java side (com.TallaVan.ElectionWarz.AndroidPlugin): no store and no game service; it records requests, scores, shares and analytics events.
using System.Collections.Generic;
using UnityEngine;

namespace com.TallaVan.ElectionWarz {
    /// <summary>
    /// Purchase requests are only recorded and logged, so none ever completes, and every price call
    /// returns an empty string. Submitted scores are kept sorted highest first. ResetState empties
    /// every record and clears the last share and the leaderboard-show count.
    /// </summary>
    public static class AndroidPlugin {
        static readonly List<string> requests = new List<string>();
        static readonly List<int> scores = new List<int>();
        static readonly List<KeyValuePair<string, string>> events = new List<KeyValuePair<string, string>>();
        public static IReadOnlyList<string> Requests => requests;
        public static IReadOnlyList<int> Leaderboard => scores;
        public static IReadOnlyList<KeyValuePair<string, string>> Events => events;
        public static int LeaderboardShows { get; private set; }
        public static (string imagePath, string message, string url, float cropRatio)? LastShare { get; private set; }

        internal static void ResetState() {
            requests.Clear(); scores.Clear(); events.Clear();
            LastShare = null; LeaderboardShows = 0;
        }

        static void Log(string s) => Debug.Log("[AndroidPlugin] " + s);
        static void Request(string s) { requests.Add(s); Log(s + ": no store here, never completes"); }
        static string Price(string s) { Log(s + ": no store here, no price"); return string.Empty; }

        public static void requestProductInfo() => Log("requestProductInfo: no store here");
        public static void buyProduct(int index) => Request("buyProduct " + index);
        public static void buyPresident(int index) => Request("buyPresident " + index);
        public static void buyBundle(int index) => Request("buyBundle " + index);
        public static void removeAds() => Request("removeAds");
        public static void restorePurchases() => Log("restorePurchases: nothing to restore");
        public static string getRemoveAdsPrice() => Price("getRemoveAdsPrice");
        public static string getProductPrice(int index) => Price("getProductPrice " + index);
        public static string getPresidentsPrice(int index) => Price("getPresidentsPrice " + index);
        public static string getBundlesPrice(int index) => Price("getBundlesPrice " + index);

        public static void authenticate() { Log("authenticate: no game service here, signed out"); }
        public static void submitScore(int score) {
            scores.Add(score);
            scores.Sort((a, b) => b.CompareTo(a));
            Log("submitScore " + score);
        }
        public static void showLeaderboard() { LeaderboardShows++; Log("leaderboard: " + (scores.Count == 0 ? "empty" : string.Join(", ", scores))); }
        public static void shareImage(string imagePath, string message, string url, float cropRatio) {
            LastShare = (imagePath, message, url, cropRatio);
            Log("shareImage " + imagePath + " \"" + message + "\" " + url + " crop " + cropRatio);
        }
        public static void shareDataOnServer() => Log("shareDataOnServer: nothing to share");
        public static void appboyLogEvent(string key, string value) {
            events.Add(new KeyValuePair<string, string>(key, value));
            Log("appboyLogEvent " + key + " = " + value);
        }
    }
}
