// Plain stand-in for Unity's runtime services (UnityEngine): time, scenes, player prefs, screen, input, camera, and the host side that runs frames.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine {
    public static class Time {
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float timeScale { get; set; } = 1f;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float realtimeSinceStartup { get; internal set; }
        public static int frameCount { get; internal set; }
    }

    public static class Debug {
        public static void Log(object message) { Console.WriteLine(message); }
    }

    public static class Screen {
        public static int width { get; internal set; } = 1280;
        public static int height { get; internal set; } = 720;
    }

    public static class SystemInfo {
        public static string deviceUniqueIdentifier { get { return "standin-" + Environment.MachineName.ToLowerInvariant(); } }
    }

    public static class QualitySettings {
        /// <summary>
        /// Only logs the index; no settings change as they would in Unity.
        /// </summary>
        public static void SetQualityLevel(int index) { Debug.Log("[quality] " + index); }
    }

    public enum FullScreenMovieControlMode { Full, Minimal, CancelOnInput, Hidden }
    public static class Handheld {
        /// <summary>
        /// Logs the path and returns true; no movie plays as it would in Unity.
        /// </summary>
        public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode) { Debug.Log("[movie] " + path); return true; }
    }

    public static class Resources {
        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }
    }

    public static class Input {
        internal static Touch[] current = new Touch[0], next = new Touch[0];
        internal static HashSet<string> buttons = new HashSet<string>(), nextButtons = new HashSet<string>();
        public static Touch[] touches { get { return (Touch[])current.Clone(); } }
        /// <summary>
        /// An unknown button name gives false, unlike Unity, which throws for a button not set up
        /// in the Input Manager; a button counts as down only in the frame after Host.PressButton.
        /// </summary>
        public static bool GetButtonDown(string buttonName) { return buttons.Contains(buttonName); }
    }

    public static class Application {
        internal static readonly List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
        internal static int pendingLevel = -1;
        public static int loadedLevel { get; internal set; }
        public static int levelCount { get { return scenes.Count; } }
        public static int targetFrameRate { get; set; } = -1;
        public static string persistentDataPath { get { Directory.CreateDirectory(Host.DataPath); return Host.DataPath; } }
        public static void LoadLevel(int index) { pendingLevel = index; }
        public static void LoadLevel(string name) { pendingLevel = scenes.FindIndex(s => s.Key == name); }
        /// <summary>
        /// Records and logs the address instead of opening it as Unity would.
        /// </summary>
        public static void OpenURL(string url) { Host.OpenedUrls.Add(url); Debug.Log("[url] " + url); }
        public static void CaptureScreenshot(string filename) {
            // Writes the same fixed image bytes every time, not a capture of the screen as Unity
            // makes.
            File.WriteAllBytes(Path.Combine(persistentDataPath, filename), Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAAC0lEQVR4nGNgAAIAAAUAAXpeqz8AAAAASUVORK5CYII="));
            Debug.Log("[screenshot] " + filename);
        }
    }

    // Kept in a file under persistentDataPath, written at each change.
    public static class PlayerPrefs {
        static Dictionary<string, object> values;
        static string file;
        static Dictionary<string, object> Values {
            get {
                string path = Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");
                if (values != null && file == path) return values;
                file = path;
                values = new Dictionary<string, object>();
                if (File.Exists(path))
                    foreach (var line in File.ReadAllLines(path)) {
                        var p = line.Split('\t');
                        string key = Uri.UnescapeDataString(p[1]), v = Uri.UnescapeDataString(p[2]);
                        values[key] = p[0] == "i" ? int.Parse(v) : p[0] == "f" ? float.Parse(v, CultureInfo.InvariantCulture) : (object)v;
                    }
                return values;
            }
        }
        static T Get<T>(string key, T defaultValue) { return Values.TryGetValue(key, out var v) && v is T t ? t : defaultValue; }
        static void Set(string key, object value) { Values[key] = value; Save(); }
        public static int GetInt(string key, int defaultValue = 0) { return Get(key, defaultValue); }
        public static float GetFloat(string key, float defaultValue = 0f) { return Get(key, defaultValue); }
        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetFloat(string key, float value) { Set(key, value); }
        public static void Save() {
            File.WriteAllLines(file, values.Select(kv => (kv.Value is int ? "i" : kv.Value is float ? "f" : "s") + "\t" + Uri.EscapeDataString(kv.Key)
                + "\t" + Uri.EscapeDataString(Convert.ToString(kv.Value, CultureInfo.InvariantCulture))));
        }
        internal static void ResetState() { values = null; }
    }

    public class Camera : Behaviour {
        static readonly List<Camera> cameras = new List<Camera>();
        public float orthographicSize = 5f, nearClipPlane = 0.3f, farClipPlane = 1000f;
        public int cullingMask = -1;
        public float aspect { get { return (float)Screen.width / Screen.height; } }
        public static Camera main { get { return cameras.Find(c => c && c.gameObject.tag == "MainCamera"); } }
        void OnEnable() { cameras.Add(this); }
        void OnDisable() { cameras.Remove(this); }
    }

    public static class GeometryUtility {
        // Planes of an orthographic camera looking along +z, in Unity's order: left, right, down, up, near, far.
        public static Plane[] CalculateFrustumPlanes(Camera camera) {
            Vector3 p = camera.transform.position;
            float h = camera.orthographicSize, w = h * camera.aspect;
            return new[] {
                new Plane(Vector3.right, -(p.x - w)), new Plane(-Vector3.right, p.x + w),
                new Plane(Vector3.up, -(p.y - h)), new Plane(-Vector3.up, p.y + h),
                new Plane(Vector3.forward, -(p.z + camera.nearClipPlane)), new Plane(-Vector3.forward, p.z + camera.farClipPlane)
            };
        }
    }

    // Host side of the stand-in: what Unity's player does around the scripts. The example and the tests drive the game through it.
    public static class Host {
        public static string DataPath = Environment.GetEnvironmentVariable("GAME_DATA") ?? Path.Combine(Environment.CurrentDirectory, "gamedata");
        public static readonly List<string> OpenedUrls = new List<string>();
        public static readonly List<Exception> Errors = new List<Exception>();

        internal static void Report(Exception e) { Errors.Add(e); Console.Error.WriteLine("[exception] " + e); }

        public static void AddScene(string name, Action build) { Application.scenes.Add(new KeyValuePair<string, Action>(name, build)); }
        public static void SetScreen(int width, int height) { Screen.width = width; Screen.height = height; }
        public static void Seed(int seed) { Random.Seed(seed); }

        // Marks a built object as a prefab asset: out of the scene, never awake, only a template for Instantiate.
        public static GameObject Prefab(GameObject go) {
            go.prefab = true;
            Engine.objects.Remove(go);
            foreach (Transform child in go.transform) Prefab(child.gameObject);
            return go;
        }

        public static void LoadScene(int index) {
            foreach (var go in Engine.objects.ToArray()) if (go.transform.parentT == null && !go.dontDestroy) Engine.DestroyNow(go);
            Engine.Purge();
            Application.pendingLevel = -1;
            Application.loadedLevel = index;
            Debug.Log("[scene] " + index + " " + Application.scenes[index].Key);
            Engine.loading = true;
            try { Application.scenes[index].Value(); } finally { Engine.loading = false; }
            Engine.AwakeScene();
            foreach (var go in Engine.objects.ToArray()) if (go.activeInHierarchy) go.Send("OnLevelWasLoaded", index);
        }

        public static void Step(float dt = 1f / 60f) {
            Time.frameCount++;
            Time.unscaledDeltaTime = dt;
            Time.deltaTime = dt * Time.timeScale;
            Time.time += Time.deltaTime;
            Time.realtimeSinceStartup += dt;
            Input.current = Input.next; Input.next = new Touch[0];
            Input.buttons = Input.nextButtons; Input.nextButtons = new HashSet<string>();
            Engine.RunStarts();
            // Physics advances once per frame by the scaled frame time, unlike Unity, which steps
            // it in fixedDeltaTime increments, possibly several or none in a frame.
            Physics2D.Step(Time.deltaTime);
            Engine.RunUpdates();
            Engine.RunInvokes();
            Engine.RunCoroutines(false);
            Engine.RunCoroutines(true);
            foreach (var d in Engine.doomed.ToArray()) if (d.Value <= Time.time) { Engine.doomed.Remove(d); Engine.DestroyNow(d.Key); }
            Engine.Purge();
            if (Application.pendingLevel >= 0) LoadScene(Application.pendingLevel);
        }
        public static void Run(float seconds, float dt = 1f / 60f) { for (float t = 0; t < seconds; t += dt) Step(dt); }
        public static bool RunUntil(Func<bool> done, float maxSeconds, float dt = 1f / 60f) {
            for (float t = 0; t < maxSeconds && !done(); t += dt) Step(dt);
            return done();
        }

        // The next frame's input.
        public static void Touch(Vector2 position) { Input.next = Input.next.Append(new Touch { position = position, phase = TouchPhase.Began }).ToArray(); }
        public static void PressButton(string buttonName) { Input.nextButtons.Add(buttonName); }

        // A tap on a UI object, as a Button's OnClick does it: the object becomes the selected one, then its callback runs; a hidden one gets no tap.
        public static void Click(GameObject target, Action onClick) {
            if (!target.activeInHierarchy) return;
            UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(target);
            onClick();
        }
        public static void PointerDown(GameObject target, Vector2 position) { Pointer<UnityEngine.EventSystems.IPointerDownHandler>(target, position, (h, e) => h.OnPointerDown(e)); }
        public static void Drag(GameObject target, Vector2 position) { Pointer<UnityEngine.EventSystems.IDragHandler>(target, position, (h, e) => h.OnDrag(e)); }
        public static void PointerUp(GameObject target, Vector2 position) { Pointer<UnityEngine.EventSystems.IPointerUpHandler>(target, position, (h, e) => h.OnPointerUp(e)); }
        /// <summary>
        /// Only handlers on the target itself are called, unlike Unity's input module, which passes
        /// the event up to the nearest parent that handles it.
        /// </summary>
        static void Pointer<T>(GameObject target, Vector2 position, Action<T, UnityEngine.EventSystems.PointerEventData> send) {
            if (!target.activeInHierarchy) return;
            var data = new UnityEngine.EventSystems.PointerEventData(UnityEngine.EventSystems.EventSystem.current) { position = position };
            foreach (var handler in target.GetComponents<T>()) send(handler, data);
        }

        public static void Reset() {
            foreach (var go in Engine.objects) { go.destroyed = true; go.components.ForEach(c => c.destroyed = true); }
            Engine.objects.Clear(); Engine.invokes.Clear(); Engine.coroutines.Clear(); Engine.doomed.Clear();
            Application.scenes.Clear(); Application.pendingLevel = -1; Application.loadedLevel = 0;
            Time.timeScale = 1f; Time.time = Time.realtimeSinceStartup = Time.deltaTime = 0f; Time.frameCount = 0;
            Input.next = Input.current = new Touch[0]; Input.nextButtons.Clear(); Input.buttons.Clear();
            OpenedUrls.Clear(); Errors.Clear();
            SetScreen(1280, 720);
            PlayerPrefs.ResetState(); Random.ResetState(); Physics2D.ResetState();
            Heyzap.HeyzapAds.ResetState(); com.TallaVan.ElectionWarz.AndroidPlugin.ResetState();
        }
    }
}
