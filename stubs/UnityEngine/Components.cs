// Stand-in for Unity's rendering, audio and effect components (UnityEngine): Animator, AudioClip,
// AudioSource, Renderer, SpriteRenderer, Sprite, Light, Camera, GUILayer, GUIText, TextMesh and
// ParticleSystem. Nothing is drawn or heard: values are kept, and played clips are recorded.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Components keep plain values for the host to read back, and particle lifetimes are timed
    /// against Time.Now.
    /// </summary>
    public enum TextAlignment { Left, Center, Right }
    public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }
    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

    public class Animator : Behaviour
    {
        private Dictionary<string, object> mParameters;
        private Dictionary<string, object> Parameters => mParameters ?? (mParameters = new Dictionary<string, object>());
        /// <summary>
        /// Any name is stored here, unlike Unity, which warns when the controller lacks that
        /// parameter.
        /// </summary>
        public void SetFloat(string name, float value) => Parameters[name] = value;
        public void SetBool(string name, bool value) => Parameters[name] = value;
        /// <summary>Host side: a parameter's value, or null when never set.</summary>
        public object Get(string name) => Parameters.TryGetValue(name, out var v) ? v : null;
    }

    public class AudioClip : Object { }
    public class Sprite : Object { }

    public class AudioSource : Behaviour
    {
        /// <summary>Host side: the clips played, in order, by every source.</summary>
        public static readonly List<string> Played = new List<string>();
        public AudioClip clip;
        public float pitch = 1;
        public float volume = 1;
        public void PlayOneShot(AudioClip clip, float volumeScale = 1) => Record(clip);
        public void Play() => Record(clip);
        private void Record(AudioClip played) { if (played) Played.Add(played.name); }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Color color = Color.white;
    }

    public class SpriteRenderer : Renderer { }

    public class Light : Behaviour
    {
        public float intensity = 1;
    }

    public class GUILayer : Behaviour { }

    public class GUIText : Behaviour
    {
        public string text = "";
        public Vector2 pixelOffset;
    }

    public class TextMesh : Component
    {
        public string text = "";
        public TextAlignment alignment;
        public FontStyle fontStyle;
        public TextAnchor anchor;
        public float characterSize = 1;
        public int fontSize;
    }

    /// <summary>Orthographic only.</summary>
    public class Camera : Behaviour
    {
        public Color backgroundColor;
        public float depth;
        public float orthographicSize = 5;
        /// <summary>
        /// Fixed sizes here, unlike Unity, where these read-only values come from the screen.
        /// </summary>
        public int pixelWidth = 480, pixelHeight = 800;

        public static Camera[] allCameras =>
            GameObject.All.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Camera>()).Where(c => c.enabled).ToArray();

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            var d = p - transform.position;
            float unitsPerPixel = orthographicSize * 2 / pixelHeight;
            return new Vector3(pixelWidth / 2f + d.x / unitsPerPixel, pixelHeight / 2f + d.y / unitsPerPixel, -d.z);
        }
    }

    /// <summary>Alive for its duration after it starts playing; it starts when its object is enabled.</summary>
    public class ParticleSystem : Component
    {
        public float duration = 1;
        public bool enableEmission { get; set; } = true;
        private double mStarted = double.NegativeInfinity;

        internal override void OnActivated() => mStarted = Time.Now;

        public void Play(bool withChildren = true)
        {
            foreach (var ps in withChildren ? gameObject.GetComponentsInChildren<ParticleSystem>() : new[] { this }) ps.mStarted = Time.Now;
        }

        /// <summary>
        /// Only the time since starting counts here, and enableEmission is ignored, whereas Unity
        /// also counts live particles.
        /// </summary>
        public bool IsAlive(bool withChildren = true) =>
            (withChildren ? gameObject.GetComponentsInChildren<ParticleSystem>() : new[] { this }).Any(ps => Time.Now < ps.mStarted + ps.duration);
    }
}
