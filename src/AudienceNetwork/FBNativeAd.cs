/*
 * Defines the callback shapes for native ad events, in public and id-carrying internal forms, plus
 * a validation callback that reports success as a bool.
 */
using AudienceNetwork.Utility;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace AudienceNetwork
{
    public delegate void FBNativeAdBridgeCallback();

    public delegate void FBNativeAdBridgeErrorCallback(string error);

    internal delegate void FBNativeAdBridgeErrorExternalCallback(int uniqueId, string error);

    internal delegate void FBNativeAdBridgeExternalCallback(int uniqueId);

    public delegate void FBNativeAdHandlerValidationCallback(bool success);
}
