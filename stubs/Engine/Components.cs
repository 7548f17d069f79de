// Plain stand-in for Unity's audio, render, particle and animator components and assets (UnityEngine): they hold what scripts set; Animator plays host-given clips and sends their events.
using System.Collections.Generic;

namespace UnityEngine {
    public class AudioClip : Object {
        public AudioClip(string name, float length) { this.name = name; this.length = length; }
        public float length { get; }
    }

    public class AudioSource : Behaviour {
        float vol = 1f;
        public AudioClip clip { get; set; }
        public float volume { get => vol; set => vol = System.Math.Clamp(value, 0f, 1f); }
        public bool isPlaying { get; private set; }
        public bool isPaused { get; private set; }
        public AudioClip lastOneShot { get; private set; }
        public void Play() { isPlaying = true; isPaused = false; }
        public void Stop() { isPlaying = isPaused = false; }
        public void Pause() { if (isPlaying) { isPlaying = false; isPaused = true; } }
        public void UnPause() { if (isPaused) { isPaused = false; isPlaying = true; } }
        /// <summary>
        /// Only records the clip in lastOneShot and ignores volumeScale, while Unity's PlayOneShot
        /// plays the clip scaled by that volume.
        /// </summary>
        public void PlayOneShot(AudioClip clip, float volumeScale) { lastOneShot = clip; }
    }

    public class Renderer : Component {
        Material mat;
        public bool enabled { get; set; } = true;
        public Material material { get => mat ??= new Material(); set => mat = value; }
    }

    public class SpriteRenderer : Renderer {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }

    public class MeshRenderer : Renderer { }

    public class Material : Object {
        public Texture mainTexture { get; set; }
    }

    public class Texture : Object {
        public Texture(string name) { this.name = name; }
    }

    public class Texture2D : Texture {
        public Texture2D(int width, int height) : base("") { this.width = width; this.height = height; }
        public int width { get; private set; }
        public int height { get; private set; }
        /// <summary>
        /// Checks an eight-byte signature and reads width and height as big-endian ints at bytes 16
        /// and 20 without loading pixels, while Unity's LoadImage decodes the whole image into the
        /// texture.
        /// </summary>
        public bool LoadImage(byte[] data) {
            byte[] sig = { 137, 80, 78, 71, 13, 10, 26, 10 };
            if (data == null || data.Length < 24) return false;
            for (int i = 0; i < 8; i++) if (data[i] != sig[i]) return false;
            width = BigEndian(data, 16);
            height = BigEndian(data, 20);
            return true;
        }
        static int BigEndian(byte[] b, int i) => b[i] << 24 | b[i + 1] << 16 | b[i + 2] << 8 | b[i + 3];
    }

    public class Sprite : Object {
        public Sprite(string name) { this.name = name; }
        /// <summary>
        /// Ignores rect and pivot and keeps only the texture's name, while Unity builds the sprite
        /// from that region and pivot.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite(texture.name);
    }

    public class Shader : Object {
        public Shader(string name) { this.name = name; }
    }

    public class ParticleSystem : Component {
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; }
    }

    public class Animator : Behaviour {
        public const string OnEnableClip = "on enable";
        struct Clip { public string trigger, eventMethod; public float length; }
        struct Run { public string eventMethod; public float left; public int frame; }
        List<Clip> clips = new List<Clip>();
        [System.NonSerialized] List<Run> runs = new List<Run>();
        List<string> paramNames = new List<string>();
        List<float> paramValues = new List<float>();
        List<string> triggers = new List<string>();
        public IReadOnlyList<string> setTriggers => triggers;

        public void AddClip(string trigger, float length, string eventMethod = null) {
            clips.Add(new Clip { trigger = trigger, length = length, eventMethod = eventMethod });
            if (trigger == OnEnableClip && isActiveAndEnabled) Begin(trigger);
        }
        public void SetTrigger(string name) { triggers.Add(name); Begin(name); }
        public void Play(string stateName) { Begin(stateName); }
        public void SetBool(string name, bool value) => SetFloat(name, value ? 1f : 0f);
        public bool GetBool(string name) => GetFloat(name) != 0f;
        public void SetFloat(string name, float value) {
            int i = paramNames.IndexOf(name);
            if (i < 0) { paramNames.Add(name); paramValues.Add(value); } else paramValues[i] = value;
        }
        public float GetFloat(string name) { int i = paramNames.IndexOf(name); return i < 0 ? 0f : paramValues[i]; }

        void Begin(string trigger) {
            foreach (Clip c in clips)
                if (c.trigger == trigger) runs.Add(new Run { eventMethod = c.eventMethod, left = c.length, frame = Time.frameCount });
        }
        void OnEnable() => Begin(OnEnableClip);
        void OnDisable() => runs.Clear();
        void Update() {
            var due = new List<string>();
            for (int i = 0; i < runs.Count; i++) {
                Run r = runs[i];
                if (r.frame != Time.frameCount) r.left -= Time.deltaTime;
                if (r.left > 0f) { runs[i] = r; continue; }
                runs.RemoveAt(i--);
                if (r.eventMethod != null) due.Add(r.eventMethod);
            }
            foreach (string m in due) gameObject.Send(m, null);
        }
    }
}
