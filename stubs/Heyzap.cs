// Plain stand-in for the Heyzap ad SDK (Heyzap): no ads are drawn; it keeps banner and interstitial state, tells the listener and prints each action.
using UnityEngine;

namespace Heyzap {
    public static class HeyzapAds {
        public const int FLAG_NO_OPTIONS = 0;
        public delegate void NetworkCallbackListener(string network, string callback);
        static NetworkCallbackListener listener;
        public static bool Started { get; private set; }

        public static void Start(string publisherId, int flags) {
            Started = true;
            Debug.Log("[Heyzap] started");
            Tell("initialized");
        }
        public static void SetNetworkCallbackListener(NetworkCallbackListener l) {
            listener = l;
            if (Started) Tell("initialized");
        }
        internal static void Tell(string callback) => listener?.Invoke("heyzap", callback);

        internal static void ResetState() {
            listener = null; Started = false;
            HZBannerAd.IsShowing = false; HZBannerAd.Position = null; HZBannerAd.ShowCount = 0;
            HZInterstitialAd.ShowCount = 0;
        }
    }

    public class HZBannerShowOptions {
        public string Position { get; set; } = "bottom";
    }

    public static class HZBannerAd {
        public static bool IsShowing { get; internal set; }
        public static string Position { get; internal set; }
        public static int ShowCount { get; internal set; }
        public static void ShowWithOptions(HZBannerShowOptions options) {
            IsShowing = true; Position = options?.Position ?? "bottom"; ShowCount++;
            Debug.Log("[Heyzap] banner shown at " + Position);
            HeyzapAds.Tell("banner_shown");
        }
        public static void Hide() {
            IsShowing = false;
            Debug.Log("[Heyzap] banner hidden");
            HeyzapAds.Tell("banner_hidden");
        }
    }

    public static class HZInterstitialAd {
        public static int ShowCount { get; internal set; }
        /// <summary>
        /// Here availability follows only whether Start was called. In the Heyzap SDK it reports
        /// whether an interstitial has been fetched and is ready to show.
        /// </summary>
        public static bool IsAvailable() => HeyzapAds.Started;
        public static void Show() {
            ShowCount++;
            Debug.Log("[Heyzap] interstitial shown");
            HeyzapAds.Tell("interstitial_shown");
        }
    }
}
