// Stand-in for Unity's rendering types: Camera, Renderer, MeshRenderer, LineRenderer, Material,
// Shader, ParticleSystem, Light, Projector, RenderSettings, Sprite, Texture, TextAsset and
// ScreenCapture. Nothing is drawn: each keeps the state the game sets and reads. Camera projects
// world points onto Screen.width x Screen.height as a perspective camera does; ScreenCapture writes
// a blank PNG of the screen's size.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using StandIn;

namespace UnityEngine {
    public sealed class Camera : Behaviour {
        static readonly List<Camera> enabledCameras = new List<Camera>();
        static Camera() { Engine.Resetting += () => enabledCameras.Clear(); }

        private float _fieldOfView = 60f;
        private float _nearClipPlane = 0.3f;
        /// <summary>The vertical field of view in degrees.</summary>
        public float fieldOfView { get => _fieldOfView; set => _fieldOfView = Mathf.Clamp(value, 1e-5f, 179f); }
        public float nearClipPlane { get => _nearClipPlane; set => _nearClipPlane = value; }

        /// <summary>The first enabled camera on an active object tagged "MainCamera".</summary>
        public static Camera main {
            get {
                foreach (var cam in enabledCameras)
                    if (cam.isLive && cam.gameObject.tag == "MainCamera") return cam;
                return null;
            }
        }

        void OnEnable() { if (!enabledCameras.Contains(this)) enabledCameras.Add(this); }
        void OnDisable() => enabledCameras.Remove(this);
        void OnDestroy() => enabledCameras.Remove(this);

        /// <summary>Pixels from the bottom left of the screen; z is the depth in world units in front of the camera.</summary>
        public Vector3 WorldToScreenPoint(Vector3 position) {
            Vector3 v = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float tanHalf = (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            float aspect = Screen.width / (float)Screen.height;
            float ndcX = v.x / (v.z * tanHalf * aspect), ndcY = v.y / (v.z * tanHalf);
            return new Vector3((ndcX + 1f) * 0.5f * Screen.width, (ndcY + 1f) * 0.5f * Screen.height, v.z);
        }
    }

    public class Renderer : Component {
        private Material[] shared = new Material[0];
        [NonSerialized] private readonly List<Material> instances = new List<Material>();

        public bool enabled { get; set; } = true;

        /// <summary>The materials as assigned, shared with every renderer that uses them.</summary>
        public Material[] sharedMaterials {
            get => (Material[])shared.Clone();
            set => shared = value == null ? new Material[0] : (Material[])value.Clone();
        }

        /// <summary>The first material, copied for this renderer on first use as Unity does.</summary>
        public Material material {
            get => shared.Length == 0 ? null : own(0);
            set {
                if (shared.Length == 0) shared = new Material[1];
                shared[0] = value;
            }
        }

        /// <summary>All materials, each copied for this renderer on first use.</summary>
        public Material[] materials {
            get {
                for (int i = 0; i < shared.Length; i++) own(i);
                return (Material[])shared.Clone();
            }
            set => sharedMaterials = value;
        }

        Material own(int i) {
            var m = shared[i];
            if (m == null || instances.Contains(m)) return m;
            var copy = new Material(m) { name = m.name + " (Instance)" };
            instances.Add(copy);
            return shared[i] = copy;
        }
    }

    public class MeshRenderer : Renderer { }

    public sealed class LineRenderer : Renderer {
        private Vector3[] positions = new Vector3[0];

        public int positionCount {
            get => positions.Length;
            set => Array.Resize(ref positions, Math.Max(0, value));
        }

        /// <summary>Sets the first positionCount points from the array (fewer if the array is shorter).</summary>
        public void SetPositions(Vector3[] newPositions) =>
            Array.Copy(newPositions, positions, Math.Min(newPositions.Length, positions.Length));

        public Vector3 GetPosition(int index) => positions[index];
    }

    public class Material : Object {
        [Serializable]
        struct TextureOffset { public string property; public Vector2 offset; }
        private List<TextureOffset> offsets = new List<TextureOffset>();

        public Shader shader { get; set; }
        /// <summary>The main colour ("_Color").</summary>
        public Color color { get; set; } = Color.white;

        private Material() { }
        public Material(Shader shader) {
            this.shader = shader;
            name = shader == null ? "" : shader.name;
        }
        public Material(Material source) {
            name = source.name;
            shader = source.shader;
            color = source.color;
            offsets = new List<TextureOffset>(source.offsets);
        }

        public void SetTextureOffset(string name, Vector2 value) {
            offsets.RemoveAll(o => o.property == name);
            offsets.Add(new TextureOffset { property = name, offset = value });
        }

        public Vector2 GetTextureOffset(string name) {
            foreach (var o in offsets) if (o.property == name) return o.offset;
            return new Vector2(0f, 0f);
        }
    }

    public sealed class Shader : Object {
        static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();
        private Shader() { }

        /// <summary>The shader of that name; there are no shader files here, so every name has one.</summary>
        public static Shader Find(string name) {
            if (name == null) return null;
            if (!shaders.TryGetValue(name, out var shader) || shader == null)
                shaders[name] = shader = new Shader { name = name };
            return shader;
        }
    }

    /// <summary>
    /// A particle system without particles drawn: while playing it emits emissionRate particles a
    /// second, each living startLifetime seconds (at most maxParticles alive); particleCount is how
    /// many of those are alive now. Defaults are Unity's: 10 a second for 5 seconds, playing on awake.
    /// (The settings carry the names of Unity's older top-level properties; the start may set them.)
    /// </summary>
    public sealed class ParticleSystem : Component {
        public float emissionRate { get; set; } = 10f;
        public float startLifetime { get; set; } = 5f;
        public int maxParticles { get; set; } = 1000;
        public bool playOnAwake { get; set; } = true;
        // the spans of game time in which it emitted; the last one is open while it plays
        [NonSerialized] private readonly List<(float start, float stop)> emitting = new List<(float, float)>();
        [NonSerialized] private bool playing;

        public bool isPlaying => playing;

        public int particleCount {
            get {
                if (emissionRate <= 0f || startLifetime <= 0f) return 0;
                float now = Time.time, oldest = now - startLifetime;
                int alive = 0;
                foreach (var (start, stop) in emitting) {
                    // one particle is born every 1/rate seconds; those born in (from, to] are alive
                    float from = Math.Max(start, oldest), to = Math.Min(stop, now);
                    if (to > from) alive += (int)Math.Floor(to * emissionRate) - (int)Math.Floor(from * emissionRate);
                }
                return Math.Min(alive, maxParticles);
            }
        }

        void OnEnable() { if (playOnAwake) Play(); }
        void OnDisable() => Clear();

        public void Play() {
            if (playing) return;
            float oldest = Time.time - startLifetime;
            emitting.RemoveAll(e => e.stop <= oldest);
            emitting.Add((Time.time, float.PositiveInfinity));
            playing = true;
        }

        /// <summary>Stops emitting; the particles already out live on for their lifetime.</summary>
        public void Stop() {
            if (!playing) return;
            playing = false;
            emitting[emitting.Count - 1] = (emitting[emitting.Count - 1].start, Time.time);
        }

        /// <summary>Stops and removes every particle.</summary>
        public void Clear() {
            playing = false;
            emitting.Clear();
        }
    }

    public sealed class Light : Behaviour {
        public Color color { get; set; } = Color.white;
    }

    public sealed class Projector : Behaviour {
        public float aspectRatio { get; set; } = 1f;
        public float orthographicSize { get; set; } = 2f;
    }

    public static class RenderSettings {
        static RenderSettings() { Engine.Resetting += () => fog = false; }
        public static bool fog { get; set; }
    }

    public class Texture : Object {
        protected Texture() { }
    }

    public sealed class Sprite : Object {
        internal Sprite() { }
    }

    public class TextAsset : Object {
        private string _text = "";
        public TextAsset() { }
        public TextAsset(string text) { _text = text ?? ""; }
        public string text => _text;
        public byte[] bytes => System.Text.Encoding.UTF8.GetBytes(_text);
        public override string ToString() => _text;
    }

    public static class ScreenCapture {
        /// <summary>Writes a blank (black) PNG of Screen.width x Screen.height at the path.</summary>
        public static void CaptureScreenshot(string filename) {
            try {
                File.WriteAllBytes(filename, blankPng(Screen.width, Screen.height));
            } catch (Exception e) {
                Debug.LogError("Failed to store screen shot (" + filename + "): " + e.Message);
            }
        }

        static byte[] blankPng(int width, int height) {
            var png = new MemoryStream();
            png.Write(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A }, 0, 8);
            var header = new byte[13];
            bigEndian(header, 0, (uint)width);
            bigEndian(header, 4, (uint)height);
            header[8] = 8;  // bit depth
            header[9] = 2;  // colour type: RGB
            chunk(png, "IHDR", header);
            var pixels = new MemoryStream();
            using (var z = new ZLibStream(pixels, CompressionLevel.Fastest, true)) {
                var row = new byte[1 + width * 3];  // filter byte 0, then black pixels
                for (int y = 0; y < height; y++) z.Write(row, 0, row.Length);
            }
            chunk(png, "IDAT", pixels.ToArray());
            chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        static void chunk(Stream s, string type, byte[] data) {
            var b = new byte[12 + data.Length];
            bigEndian(b, 0, (uint)data.Length);
            for (int i = 0; i < 4; i++) b[4 + i] = (byte)type[i];
            Array.Copy(data, 0, b, 8, data.Length);
            bigEndian(b, 8 + data.Length, crc(b, 4, 4 + data.Length));
            s.Write(b, 0, b.Length);
        }

        static void bigEndian(byte[] b, int at, uint v) {
            b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v;
        }

        static uint crc(byte[] b, int start, int count) {
            uint c = 0xFFFFFFFF;
            for (int i = start; i < start + count; i++) {
                c ^= b[i];
                for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320 ^ (c >> 1) : c >> 1;
            }
            return ~c;
        }
    }
}

namespace StandIn {
    /// <summary>Blank assets for the start's scenes, of types Unity makes only in its editor.</summary>
    public static partial class Blank {
        /// <summary>A blank sprite with that name.</summary>
        public static UnityEngine.Sprite Sprite(string name) => new UnityEngine.Sprite { name = name };
    }
}
