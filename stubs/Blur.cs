// Plain stand-in for Standard Assets' Blur image effect (UnityStandardAssets.ImageEffects), plus namespaces the game only imports (an empty namespace does not reach another assembly, so each holds one internal marker); nothing is drawn.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects {
    public class Blur : MonoBehaviour {
        public Shader blurShader;
    }
}

// Standard Assets' cross-platform input: imported by GameDirector, nothing used.
namespace UnityStandardAssets.CrossPlatformInput { internal static class Marker { } }

// Facebook Audience Network utilities: imported by the FB* wrappers, nothing used.
namespace AudienceNetwork.Utility { internal static class Marker { } }

// Unity's scene management: imported by the FB* wrappers, nothing used (levels load through Application.LoadLevel).
namespace UnityEngine.SceneManagement { internal static class Marker { } }
