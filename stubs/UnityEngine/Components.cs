// Stand-in for Unity's rendering, animation, audio, particle and 2D physics components. None draws,
// sounds or simulates: each keeps the state the scripts set and read (sprite, colour, text, the state an
// Animator played, an AudioSource's clip, volume, mute and whether it plays).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
    public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }
    public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera, WorldSpace }
    public enum FilterMode { Point, Bilinear, Trilinear }
    public enum TextAlignment { Left, Center, Right }
    [Serializable] public class RectOffset { public int left, right, top, bottom; public RectOffset() { } public RectOffset(int l, int r, int t, int b) { left = l; right = r; top = t; bottom = b; } }

    public class Texture : Object { public int width { get; set; } = 1; public int height { get; set; } = 1; public FilterMode filterMode { get; set; } }
    public class Texture2D : Texture { public Texture2D() { } public Texture2D(int w, int h) { width = w; height = h; } }
    public class Sprite : Object
    {
        public Texture2D texture { get; set; } = new Texture2D();
        public Rect rect => new Rect(0, 0, texture.width, texture.height);
        public Bounds bounds => new Bounds(Vector3.zero, new Vector3(1, 1, 0));
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { texture = texture };
    }
    public struct Bounds
    {
        public Vector3 center, size;
        public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }
        public Vector3 extents => size * 0.5f;
        public Vector3 min => center - extents;
        public Vector3 max => center + extents;
    }
    public class Material : Object { public Color color { get; set; } = Color.white; public Material() { } public Material(Material m) { color = m.color; } }
    public class Shader : Object { public static Shader Find(string n) => new Shader { name = n }; }
    public class Font : Object { }
    public class RuntimeAnimatorController : Object { }

    public class Canvas : Behaviour
    {
        public RenderMode renderMode { get; set; }
        public int sortingOrder { get; set; }
        public bool overrideSorting { get; set; }
        public string sortingLayerName { get; set; } = "Default";
        public int sortingLayerID { get; set; }
        public Camera worldCamera { get; set; }
        public float planeDistance { get; set; } = 100f;
        public float scaleFactor { get; set; } = 1f;
        public bool isRootCanvas => transform.parent == null || transform.parent.GetComponentInParent<Canvas>() == null;
        public Canvas rootCanvas { get { Canvas c = this; for (var t = transform.parent; t != null; t = t.parent) c = t.GetComponent<Canvas>() ?? c; return c; } }
        public static void ForceUpdateCanvases() { }
    }
    public class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;
        public bool interactable { get; set; } = true;
        public bool blocksRaycasts { get; set; } = true;
        public bool ignoreParentGroups { get; set; }
    }
    public class CanvasRenderer : Component { public void SetAlpha(float a) => alpha = a; public float GetAlpha() => alpha; float alpha = 1f; public void SetColor(Color c) { } }

    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        public int sortingOrder { get; set; }
        public string sortingLayerName { get; set; } = "Default";
        public int sortingLayerID { get; set; }
        public Material material { get; set; } = new Material();
        public Material sharedMaterial { get => material; set => material = value; }
        public Material[] materials { get; set; } = new Material[0];
        public bool isVisible => enabled && gameObject.activeInHierarchy;
        public Bounds bounds => new Bounds(transform.position, Vector3.one);
    }
    public enum SpriteDrawMode { Simple, Sliced, Tiled }
    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
        public bool flipX { get; set; }
        public bool flipY { get; set; }
        public Vector2 size { get; set; } = Vector2.one;
        public SpriteDrawMode drawMode { get; set; }
    }
    public class MeshRenderer : Renderer { }
    public class LineRenderer : Renderer { public int positionCount { get; set; } public void SetPosition(int i, Vector3 p) { } }
    public class TextMesh : Component
    {
        string t = "";
        public string text { get => t; set => t = value ?? ""; }
        public Color color { get; set; } = Color.white;
        public int fontSize { get; set; }
        public float characterSize { get; set; } = 1f;
        public FontStyle fontStyle { get; set; }
        public TextAnchor anchor { get; set; }
        public TextAlignment alignment { get; set; }
        public Font font { get; set; }
    }
    public class GUIElement : Behaviour { }
    public class GUIText : GUIElement { public string text { get; set; } = ""; public Color color { get; set; } = Color.white; }

    public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3, Nothing = 4 }
    public class Camera : Behaviour
    {
        public static Camera main => Object.FindObjectOfType<Camera>();
        public float orthographicSize { get; set; } = 5f;
        public bool orthographic { get; set; } = true;
        public Color backgroundColor { get; set; }
        public float aspect => (float)Screen.width / Screen.height;
        public int cullingMask { get; set; } = -1;
        public CameraClearFlags clearFlags { get; set; }
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            float h = orthographicSize * 2f, w = h * aspect;
            return transform.position + new Vector3(p.x / Screen.width * w - w / 2f, p.y / Screen.height * h - h / 2f, p.z);
        }
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            float h = orthographicSize * 2f, w = h * aspect;
            Vector3 d = p - transform.position;
            return new Vector3((d.x + w / 2f) / w * Screen.width, (d.y + h / 2f) / h * Screen.height, d.z);
        }
        public Vector3 ScreenToViewportPoint(Vector3 p) => new Vector3(p.x / Screen.width, p.y / Screen.height, p.z);
        public Vector3 WorldToViewportPoint(Vector3 p) => ScreenToViewportPoint(WorldToScreenPoint(p));
        public Vector3 ViewportToWorldPoint(Vector3 p) => ScreenToWorldPoint(new Vector3(p.x * Screen.width, p.y * Screen.height, p.z));
    }

    public struct AnimatorStateInfo
    {
        internal string state; internal float time, length;
        public bool IsName(string name) => state == name || state != null && state.EndsWith("." + name);
        public float normalizedTime => length > 0f ? time / length : 1f;
        public float length_ => length;
        public int shortNameHash => Animator.StringToHash(state ?? "");
        public int fullPathHash => shortNameHash;
    }
    public enum AnimatorUpdateMode { Normal, AnimatePhysics, UnscaledTime }
    public class Animator : Behaviour
    {
        /// <summary>Stand-in only: the states played and triggers set, in order.</summary>
        public readonly List<string> Played = new List<string>();
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        string state = "";
        public float speed { get; set; } = 1f;
        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
        public AnimatorUpdateMode updateMode { get; set; }
        public bool applyRootMotion { get; set; }
        public bool isInitialized => true;
        public static int StringToHash(string name) => name.GetHashCode();
        public void Play(string stateName) => Play(stateName, -1, 0f);
        public void Play(string stateName, int layer) => Play(stateName, layer, 0f);
        public void Play(string stateName, int layer, float normalizedTime) { state = stateName; Played.Add(stateName); }
        public void Play(int stateNameHash, int layer = -1, float normalizedTime = 0f) => Play(stateNameHash.ToString(), layer, normalizedTime);
        public void CrossFade(string stateName, float duration) => Play(stateName);
        public void SetTrigger(string name) { parameters[name] = true; Played.Add(name); }
        public void SetTrigger(int id) => SetTrigger(id.ToString());
        public void ResetTrigger(string name) => parameters[name] = false;
        public void SetBool(string name, bool value) => parameters[name] = value;
        public bool GetBool(string name) => parameters.TryGetValue(name, out var v) && v is bool b && b;
        public void SetInteger(string name, int value) => parameters[name] = value;
        public int GetInteger(string name) => parameters.TryGetValue(name, out var v) && v is int i ? i : 0;
        public void SetFloat(string name, float value) => parameters[name] = value;
        public float GetFloat(string name) => parameters.TryGetValue(name, out var v) && v is float f ? f : 0f;
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) => new AnimatorStateInfo { state = state, time = 1f, length = 1f };
        public void Rebind() { }
        public void Update(float deltaTime) { }
        /// <summary>Stand-in only: the state last played.</summary>
        public string State => state;
    }
    public class Animation : Behaviour
    {
        public bool isPlaying { get; private set; }
        public bool Play() => isPlaying = true;
        public bool Play(string animation) => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public class AudioClip : Object { public float length { get; set; } = 1f; }
    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool mute { get; set; }
        public bool loop { get; set; }
        public bool playOnAwake { get; set; } = true;
        public float time { get; set; }
        bool playing;
        float started;
        /// <summary>A clip plays for its length in game time, or until stopped when it loops.</summary>
        public bool isPlaying { get => playing && clip != null && (loop || Time.time - started < clip.length); private set => playing = value; }
        /// <summary>Stand-in only: the clips played, in order.</summary>
        public readonly List<AudioClip> PlayedClips = new List<AudioClip>();
        public void Play() { isPlaying = clip != null; started = Time.time; PlayedClips.Add(clip); }
        public void Play(ulong delay) => Play();
        public void PlayDelayed(float delay) => Play();
        public void PlayOneShot(AudioClip c) => PlayedClips.Add(c);
        public void PlayOneShot(AudioClip c, float volumeScale) => PlayedClips.Add(c);
        public void Stop() => isPlaying = false;
        public void Pause() => isPlaying = false;
        public void UnPause() { isPlaying = clip != null; started = Time.time; }
        public static void PlayClipAtPoint(AudioClip c, Vector3 position) { }
    }
    public class AudioListener : Behaviour
    {
        public static float volume { get; set; } = 1f;
        public static bool pause { get; set; }
    }

    /// <summary>A particle system: it plays on awake by default, and one that does not loop is alive for its
    /// duration and then its particles' lifetime. Only its timing is kept; no particles are simulated.</summary>
    public class ParticleSystem : Component
    {
        public struct MainModule
        {
            readonly ParticleSystem ps;
            internal MainModule(ParticleSystem ps) { this.ps = ps; }
            public float duration { get => ps.duration; set => ps.duration = value; }
            public bool loop { get => ps.loop; set => ps.loop = value; }
            public float startLifetime { get => ps.lifetime; set => ps.lifetime = value; }
            public bool playOnAwake { get => ps.playOnAwake; set => ps.playOnAwake = value; }
        }
        float duration = 5f, lifetime = 5f, playedAt = -1f;
        bool loop = true, playOnAwake = true;
        public MainModule main => new MainModule(this);
        internal void Awaken() { if (playOnAwake && playedAt < 0f) playedAt = Time.time; }
        public bool IsAlive() => playedAt >= 0f && (loop || Time.time - playedAt < duration + lifetime);
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger { get; set; }
        public Vector2 offset { get; set; }
        public Bounds bounds => new Bounds(transform.position, Vector3.one);
        public bool OverlapPoint(Vector2 point) => false;
    }
    public class BoxCollider2D : Collider2D { public Vector2 size { get; set; } = Vector2.one; }
    public class CircleCollider2D : Collider2D { public float radius { get; set; } = 0.5f; }
    public class PolygonCollider2D : Collider2D { }
    public class Collider : Behaviour { public bool isTrigger { get; set; } }
    public class BoxCollider : Collider { public Vector3 size { get; set; } = Vector3.one; }
    public enum RigidbodyType2D { Dynamic, Kinematic, Static }
    public class Rigidbody2D : Component
    {
        public Vector2 velocity { get; set; }
        public float gravityScale { get; set; } = 1f;
        public bool isKinematic { get; set; }
        public RigidbodyType2D bodyType { get; set; }
        public bool simulated { get; set; } = true;
    }
    public struct RaycastHit2D { public Collider2D collider { get; set; } public Transform transform => collider?.transform; public static implicit operator bool(RaycastHit2D h) => h.collider != null; }
    public static class Physics2D
    {
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction) => new RaycastHit2D();
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance) => new RaycastHit2D();
        public static Collider2D OverlapPoint(Vector2 point) => null;
    }
    /// <summary>Android's Java bridge: not on this device (the scripts call it only on Android).</summary>
    public class AndroidJavaObject : IDisposable
    {
        public AndroidJavaObject(string className, params object[] args) => throw new PlatformNotSupportedException("No Android Java runtime here.");
        public T Call<T>(string method, params object[] args) => default;
        public void Call(string method, params object[] args) { }
        public T CallStatic<T>(string method, params object[] args) => default;
        public T GetStatic<T>(string field) => default;
        public void Dispose() { }
    }
    public class AndroidJavaClass : AndroidJavaObject { public AndroidJavaClass(string className) : base(className) { } }
    public static class Handheld { public static void Vibrate() { } }
}
