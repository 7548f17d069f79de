/*
 * Defines the three banner size choices and the callback shapes for ad view events. The public
 * callbacks take nothing or an error string. The internal ones add an integer unique id first.
 */
using AudienceNetwork.Utility;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace AudienceNetwork
{
    public enum AdSize
    {
        /// <summary>
        /// The explicit zero makes the later members 1 and 2 in declaration order.
        /// </summary>
        BANNER_HEIGHT_50 = 0,
        BANNER_HEIGHT_90,
        RECTANGLE_HEIGHT_250
    }

    public delegate void FBAdViewBridgeCallback();

    public delegate void FBAdViewBridgeErrorCallback(string error);

    internal delegate void FBAdViewBridgeErrorExternalCallback(int uniqueId, string error);

    internal delegate void FBAdViewBridgeExternalCallback(int uniqueId);
}
