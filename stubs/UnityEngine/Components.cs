// Stand-in for the engine's rendering, audio, animation and immediate-mode GUI types
// (UnityEngine). Nothing is drawn or played: each keeps what is set on it, and GUI records the
// buttons and textures drawn in a frame so that a tap can press the first button under it.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Texture : Object
    {
        public int width, height;
    }

    public enum TextureFormat { RGB24, RGBA32, ARGB32 }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        public Texture2D(int width, int height, TextureFormat format, bool mipChain) : this(width, height) { }
        /// <summary>Keeps the bytes; no image is decoded here, so the size stays as it was.</summary>
        public bool LoadImage(byte[] data) { return data != null && data.Length > 0; }
        public void ReadPixels(Rect source, int destX, int destY) { }
        public void Apply() { }
    }

    public class Sprite : Object
    {
        public Texture2D texture;
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit) { return new Sprite { texture = texture }; }
    }

    public class Shader : Object
    {
        static readonly Dictionary<string, int> ids = new Dictionary<string, int>();
        public static int PropertyToID(string name) { int id; if (!ids.TryGetValue(name, out id)) ids[name] = id = ids.Count + 1; return id; }
    }

    public class Material : Object
    {
        public Color color = Color.white;
        readonly Dictionary<int, float> floats = new Dictionary<int, float>();
        readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
        public Material() { }
        public Material(Material source) { color = source.color; name = source.name; }
        public void SetFloat(int id, float value) { floats[id] = value; }
        public float GetFloat(int id) { float v; return floats.TryGetValue(id, out v) ? v : 0f; }
        public void SetTextureOffset(string property, Vector2 offset) { offsets[property] = offset; }
        public Vector2 GetTextureOffset(string property) { Vector2 v; return offsets.TryGetValue(property, out v) ? v : Vector2.zero; }
    }

    /// <summary>Reading material or materials gives this renderer its own copies, as the engine does.</summary>
    public class Renderer : Behaviour
    {
        public Material[] sharedMaterials = { new Material() };
        bool instanced;
        void Instance()
        {
            if (instanced) return;
            instanced = true;
            sharedMaterials = Array.ConvertAll(sharedMaterials, m => m == null ? null : new Material(m));
        }
        public Material material { get { Instance(); return sharedMaterials[0]; } set { instanced = true; sharedMaterials = new[] { value }; } }
        public Material[] materials { get { Instance(); return sharedMaterials; } set { instanced = true; sharedMaterials = value; } }
    }
    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer { }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public static Camera main
        {
            get { GameObject go = GameObject.FindGameObjectWithTag("MainCamera"); return go == null ? null : go.GetComponent<Camera>(); }
        }
        /// <summary>A perspective projection: x and y in pixels from the bottom left, z the depth.</summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float half = Screen.height / 2f / (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2f);
            float depth = Math.Abs(local.z) < 1e-4f ? 1e-4f : local.z;
            return new Vector3(Screen.width / 2f + local.x / depth * half, Screen.height / 2f + local.y / depth * half, local.z);
        }
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        public void SetFloat(string name, float value) { parameters[name] = value; }
        public void SetBool(string name, bool value) { parameters[name] = value; }
        public float GetFloat(string name) { object v; return parameters.TryGetValue(name, out v) && v is float ? (float)v : 0f; }
        public bool GetBool(string name) { object v; return parameters.TryGetValue(name, out v) && v is bool && (bool)v; }
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public bool isPlaying;
        /// <summary>The last clip started with PlayOneShot; kept since nothing is heard here.</summary>
        public AudioClip lastOneShot;
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
        public void PlayOneShot(AudioClip clip) { lastOneShot = clip; }
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool useGravity = true;
        public bool isKinematic;
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
    }

    public class GUIStyleState
    {
        public Color textColor;
        public Texture2D background;
    }

    public class GUIStyle
    {
        public TextAnchor alignment;
        public int fontSize;
        public GUIStyleState normal = new GUIStyleState();
    }

    /// <summary>What the scripts drew in the last frame; a pending tap presses the first button under it.</summary>
    public static class GUI
    {
        public struct Drawn { public string owner; public string kind; public Rect rect; }
        public static Color color = Color.white;
        public static int depth;
        internal static MonoBehaviour owner;
        static Vector2? pendingTap;
        static List<Drawn> drawing = new List<Drawn>();
        public static List<Drawn> LastFrame = new List<Drawn>();

        internal static void Clear() { pendingTap = null; drawing.Clear(); LastFrame.Clear(); }
        /// <summary>A tap at a point measured from the top left, as GUI rects are.</summary>
        public static void Tap(Vector2 point) { pendingTap = point; }
        internal static void BeginFrame() { drawing = new List<Drawn>(); }
        internal static void EndFrame() { LastFrame = drawing; pendingTap = null; owner = null; }

        static void Record(string kind, Rect rect) { drawing.Add(new Drawn { owner = owner == null ? "" : owner.name, kind = kind, rect = rect }); }

        public static bool Button(Rect position, string text, GUIStyle style)
        {
            Record("button", position);
            if (pendingTap == null || !position.Contains(pendingTap.Value)) return false;
            pendingTap = null;
            return true;
        }
        public static bool Button(Rect position, string text) { return Button(position, text, null); }
        public static void DrawTexture(Rect position, Texture image) { Record("texture", position); }
    }
}
