// Stand-in for Unity's rendering, animation, audio, particle and 2D collider components. None draws,
// sounds or simulates: each keeps the state the scripts set and read (sprite, colour, text, the state an
// Animator played, an AudioSource's clip, volume, mute and whether it plays).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
    public class Sprite : Object { }
    public struct Bounds
    {
        public Vector3 center, size;
        public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }
    }
    public class Material : Object { public Color color { get; set; } = Color.white; }
    public class Font : Object { }

    public class Canvas : Behaviour
    {
        public int sortingOrder { get; set; }
        public bool overrideSorting { get; set; }
    }

    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        public int sortingOrder { get; set; }
        public Material material { get; set; } = new Material();
        public Bounds bounds => new Bounds(transform.position, Vector3.one);
    }
    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
        public Vector2 size { get; set; } = Vector2.one;
    }
    public class MeshRenderer : Renderer { }
    public class TextMesh : Component
    {
        string t = "";
        public string text { get => t; set => t = value ?? ""; }
        public Color color { get; set; } = Color.white;
        public int fontSize { get; set; }
        public TextAnchor anchor { get; set; }
        public Font font { get; set; }
    }
    public class GUIElement : Behaviour { }
    public class GUIText : GUIElement { public string text { get; set; } = ""; public Color color { get; set; } = Color.white; }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        string state = "";
        public void Play(string stateName) => Play(stateName, -1, 0f);
        public void Play(string stateName, int layer) => Play(stateName, layer, 0f);
        public void Play(string stateName, int layer, float normalizedTime) => state = stateName;
        public void Play(int stateNameHash, int layer = -1, float normalizedTime = 0f) => Play(stateNameHash.ToString(), layer, normalizedTime);
        public void SetBool(string name, bool value) => parameters[name] = value;
        public bool GetBool(string name) => parameters.TryGetValue(name, out var v) && v is bool b && b;
        /// <summary>Stand-in only: the state last played.</summary>
        public string State => state;
    }
    public class AudioClip : Object { public float length { get; set; } = 1f; }
    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool mute { get; set; }
        public bool loop { get; set; }
        bool playing;
        float started;
        /// <summary>A clip plays for its length in game time, or until stopped when it loops.</summary>
        public bool isPlaying { get => playing && clip != null && (loop || Time.time - started < clip.length); private set => playing = value; }
        /// <summary>Stand-in only: the clips played, in order.</summary>
        public readonly List<AudioClip> PlayedClips = new List<AudioClip>();
        public void Play() { isPlaying = clip != null; started = Time.time; PlayedClips.Add(clip); }
        public void Stop() => isPlaying = false;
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

    public class Collider2D : Behaviour { }
    public class BoxCollider2D : Collider2D { public Vector2 size { get; set; } = Vector2.one; }
    public class Collider : Behaviour { }
    /// <summary>Android's Java bridge: not on this device (the scripts call it only on Android).</summary>
    public class AndroidJavaObject
    {
        public AndroidJavaObject(string className, params object[] args) => throw new PlatformNotSupportedException("No Android Java runtime here.");
        public T CallStatic<T>(string method, params object[] args) => default;
    }
    public class AndroidJavaClass : AndroidJavaObject { public AndroidJavaClass(string className) : base(className) { } }
}
