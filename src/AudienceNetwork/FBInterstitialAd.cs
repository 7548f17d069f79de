/*
 * Defines the callback shapes for interstitial ad events. The public ones take nothing or an error
 * string, and the internal ones add an integer unique id first.
 */
using AudienceNetwork.Utility;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace AudienceNetwork
{
    public delegate void FBInterstitialAdBridgeCallback();

    public delegate void FBInterstitialAdBridgeErrorCallback(string error);

    internal delegate void FBInterstitialAdBridgeErrorExternalCallback(int uniqueId, string error);

    internal delegate void FBInterstitialAdBridgeExternalCallback(int uniqueId);
}
