// Stands in for Unity's rendering, audio, particles and animation: components that keep their state and draw nothing.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera, WorldSpace }
    public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }

    public class Camera : Behaviour
    {
        /// <summary>
        /// Defaults to true, and the screen mappings below always use the orthographic formula; a
        /// new Unity camera is perspective by default.
        /// </summary>
        public bool orthographic { get; set; } = true;
        public float orthographicSize { get; set; } = 5f;
        public float fieldOfView { get; set; } = 60f;
        public Color backgroundColor { get; set; }
        public int pixelWidth => Screen.width;
        public int pixelHeight => Screen.height;
        public float aspect => (float)pixelWidth / pixelHeight;

        /// <summary>The first enabled camera tagged MainCamera, else the first camera.</summary>
        public static Camera main
        {
            get
            {
                // Falls back to the first enabled camera when none is tagged MainCamera; Unity
                // returns null in that case.
                Camera first = null;
                foreach (var c in FindObjectsOfType<Camera>())
                {
                    if (!c.enabled) continue;
                    if (c.CompareTag("MainCamera")) return c;
                    first ??= c;
                }
                return first;
            }
        }

        /// <summary>Orthographic mapping: the screen spans 2*orthographicSize world units vertically around the camera.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            float h = orthographicSize, w = h * aspect;
            var local = new Vector3((p.x / pixelWidth * 2 - 1) * w, (p.y / pixelHeight * 2 - 1) * h, p.z);
            return transform.TransformPoint(local);
        }
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            var l = transform.InverseTransformPoint(p);
            float h = orthographicSize, w = h * aspect;
            return new Vector3((l.x / w + 1) / 2 * pixelWidth, (l.y / h + 1) / 2 * pixelHeight, l.z);
        }
        public Vector3 ViewportToWorldPoint(Vector3 p) => ScreenToWorldPoint(new Vector3(p.x * pixelWidth, p.y * pixelHeight, p.z));
    }

    public class Canvas : Behaviour
    {
        private RenderMode mode;
        public RenderMode renderMode { get => mode; set { mode = value; Place(); } }
        public Camera worldCamera { get; set; }
        public int sortingOrder { get; set; }

        /// <summary>Unity drives a root Screen Space - Overlay canvas: its transform sits at the screen's centre, a unit a pixel (placed as it awakes).</summary>
        internal void Place()
        {
            if (mode == RenderMode.ScreenSpaceOverlay && transform.parent == null)
                transform.position = new Vector3(Screen.width / 2f, Screen.height / 2f, 0);
        }
    }

    public class Renderer : Behaviour
    {
        public Material material { get; set; }
        public Material sharedMaterial { get => material; set => material = value; }
        public Bounds bounds => new Bounds(transform.position, transform.lossyScale);
        public int sortingOrder { get; set; }
        /// <summary>
        /// Only checks active and enabled; Unity's isVisible is true when some camera can see the
        /// renderer.
        /// </summary>
        public bool isVisible => isActiveAndEnabled;
        private bool inView;

        /// <summary>After LateUpdate: OnBecameVisible/OnBecameInvisible to each active renderer's object as its bounds enter or leave the main camera's view.</summary>
        internal static void SendVisibility()
        {
            var camera = Camera.main;
            if (!camera) return;
            foreach (var r in FindObjectsOfType<Renderer>())
            {
                if (!r.isActiveAndEnabled) continue;
                Vector3 min = camera.WorldToScreenPoint(r.bounds.min), max = camera.WorldToScreenPoint(r.bounds.max);
                var inView = max.x >= 0 && min.x <= camera.pixelWidth && max.y >= 0 && min.y <= camera.pixelHeight;
                if (inView == r.inView) continue;
                r.inView = inView;
                r.gameObject.SendMessage(inView ? "OnBecameVisible" : "OnBecameInvisible", null, SendMessageOptions.DontRequireReceiver);
            }
        }
    }
    public class MeshRenderer : Renderer { }
    public class TrailRenderer : Renderer { public float time { get; set; } = 5f; public void Clear() { } }
    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }
    public class Light : Behaviour { public Color color { get; set; } = Color.white; public float intensity { get; set; } = 1f; }

    public class Material : Object
    {
        public Color color { get; set; } = Color.white;
        public Material() { }
        public Material(Material source) { color = source.color; name = source.name; }
    }
    public class Font : Object { }
    public class Shader : Object { }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }
    public class Texture2D : Texture
    {
        public Texture2D() : this(2, 2) { }
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }
        public void ReadPixels(Rect source, int destX, int destY) { }
        public void Apply() { }
        /// <summary>
        /// Only reports whether data is non-empty: nothing is decoded and width and height stay as
        /// they were, whereas Unity decodes the image and resizes the texture.
        /// </summary>
        public bool LoadImage(byte[] data) => data != null && data.Length > 0;
        /// <summary>A blank image: an 8-byte PNG signature and nothing drawn.</summary>
        public byte[] EncodeToPNG() => new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A };
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Bounds bounds => new Bounds(Vector3.zero, new Vector3(rect.width / 100f, rect.height / 100f, 0));
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { texture = texture, rect = rect };
    }

    public class TextMesh : Component
    {
        public string text { get; set; } = "";
        public Color color { get; set; } = Color.white;
    }

    public static class RenderSettings
    {
        public static Material skybox { get; set; }
    }

    public class RuntimeAnimatorController : Object { }

    public class Animator : Behaviour
    {
        private readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
        public float speed { get; set; } = 1f;

        public void SetBool(string name, bool value) { parameters[name] = value; EngineHost.RaiseAnimator(this, name); }
        public bool GetBool(string name) => parameters.TryGetValue(name, out var v) && v is bool b && b;
        public void SetFloat(string name, float value) => parameters[name] = value;
        public float GetFloat(string name) => parameters.TryGetValue(name, out var v) && v is float f ? f : 0f;
        public void SetInteger(string name, int value) => parameters[name] = value;
        public int GetInteger(string name) => parameters.TryGetValue(name, out var v) && v is int i ? i : 0;
        /// <summary>A trigger stays set until ResetTrigger (no state machine consumes it).</summary>
        public void SetTrigger(string name) { parameters[name] = true; EngineHost.RaiseAnimator(this, name); }
        public void ResetTrigger(string name) => parameters.Remove(name);
        public bool IsTriggerSet(string name) => GetBool(name);
        /// <summary>
        /// Does nothing in this stub; Unity switches to the named state.
        /// </summary>
        public void Play(string stateName) { }
        public void Rebind() => parameters.Clear();
    }

    public class AudioClip : Object
    {
        public float length { get; set; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        public bool mute { get; set; }
        public bool playOnAwake { get; set; } = true;
        public bool isPlaying { get; private set; }
        public AudioClip lastOneShot { get; private set; }
        /// <summary>
        /// isPlaying then stays true until Stop or Pause, as no time passes on the clip; Unity
        /// clears it when a non-looping clip ends.
        /// </summary>
        public void Play() => isPlaying = clip != null;
        public void Stop() => isPlaying = false;
        public void Pause() => isPlaying = false;
        public void PlayOneShot(AudioClip clip) => lastOneShot = clip;
        public void PlayOneShot(AudioClip clip, float volumeScale) => lastOneShot = clip;
    }

    public static class AudioListener
    {
        public static bool pause { get; set; }
        public static float volume { get; set; } = 1f;
    }

    public class ParticleSystem : Component
    {
        public bool enableEmission { get; set; } = true;
        public float emissionRate { get; set; } = 10f;
        public float startSize { get; set; } = 1f;
        public Color startColor { get; set; } = Color.white;
        public bool isPlaying { get; private set; } = true;
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
        public void Clear() { }
    }
}
