// Stand-in for the engine's cameras, renderers, particles, sound and assets. Nothing is drawn or
// heard: each keeps the state the game sets, and the console device shows it.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Holds only the state the game sets. Nothing is rendered, and only audio playback changes
    /// with time.
    /// </summary>
    public class Sprite : Object { }
    public class Texture : Object { }
    public class Font : Object { }
    public class AudioClip : Object { }

    public class TextAsset : Object
    {
        public string text { get; internal set; } = "";
        /// <summary>
        /// Unity returns a .bytes file's raw content. Here the text read from the file is
        /// re-encoded as UTF-8.
        /// </summary>
        public byte[] bytes => System.Text.Encoding.UTF8.GetBytes(text);
    }

    public class Camera : Behaviour
    {
        [SerializeField] float m_OrthographicSize = 640;
        [SerializeField] bool m_Orthographic = true;

        public float orthographicSize { get => m_OrthographicSize; set => m_OrthographicSize = value; }
        public bool orthographic { get => m_Orthographic; set => m_Orthographic = value; }

        public static Camera main
        {
            get
            {
                foreach (var g in Engine.AllObjects())
                    if (g.tag == "MainCamera" && g.activeInHierarchy && g.GetComponent<Camera>() is Camera c) return c;
                return null;
            }
        }

        /// <summary>An orthographic view of the screen's height: pixels map to world units around
        /// the camera's position.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            // Unlike Unity, this ignores the orthographic flag and the camera's rotation. It also
            // passes z straight through instead of treating it as a distance from the camera.
            float unit = 2 * m_OrthographicSize / Screen.height;
            Vector3 c = transform.position;
            return new Vector3(c.x + (p.x - Screen.width / 2f) * unit, c.y + (p.y - Screen.height / 2f) * unit, p.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 w)
        {
            float unit = 2 * m_OrthographicSize / Screen.height;
            Vector3 c = transform.position;
            return new Vector3((w.x - c.x) / unit + Screen.width / 2f, (w.y - c.y) / unit + Screen.height / 2f, w.z);
        }

        internal static Vector3 ScreenToCanvas(Vector2 p) => new Vector3(p.x - Screen.width / 2f, p.y - Screen.height / 2f, 0);
    }

    public class Canvas : Behaviour, UI.IRectTransformUser
    {
        [SerializeField] bool m_OverrideSorting;
        [SerializeField] int m_SortingOrder;

        public bool overrideSorting { get => m_OverrideSorting; set => m_OverrideSorting = value; }
        public int sortingOrder { get => m_SortingOrder; set => m_SortingOrder = value; }
    }

    public class Renderer : Component
    {
        [SerializeField] int m_SortingOrder;
        [SerializeField] bool m_Enabled = true;
        public int sortingOrder { get => m_SortingOrder; set => m_SortingOrder = value; }
        public bool enabled { get => m_Enabled; set => m_Enabled = value; }
    }

    public class LineRenderer : Renderer
    {
        [NonSerialized] Vector3[] points = new Vector3[0];
        public AnimationCurve widthCurve { get; set; }

        public int positionCount
        {
            get => points.Length;
            set => Array.Resize(ref points, value);
        }

        public void SetPositions(Vector3[] p)
        {
            for (int i = 0; i < Math.Min(p.Length, points.Length); i++) points[i] = p[i];
        }
    }

    public class ParticleSystem : Component
    {
        [SerializeField] Color m_StartColor = Color.white;
        [NonSerialized] bool playing = true;

        public bool isPlaying => playing;
        public void Play() => playing = true;
        public void Stop() => playing = false;
        public void Clear() { }

        public MainModule main => new MainModule(this);

        public struct MainModule
        {
            readonly ParticleSystem ps;
            internal MainModule(ParticleSystem ps) { this.ps = ps; }

            public MinMaxGradient startColor
            {
                get => ps.m_StartColor;
                set => ps.m_StartColor = value.color;
            }
        }

        public struct MinMaxGradient
        {
            public Color color;
            public MinMaxGradient(Color c) { color = c; }
            public static implicit operator MinMaxGradient(Color c) => new MinMaxGradient(c);
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        [SerializeField] float m_Volume = 1;
        public bool loop;
        [NonSerialized] bool playing;
        [NonSerialized] float endsAt;

        public float volume { get => m_Volume; set => m_Volume = Mathf.Clamp01(value); }

        /// <summary>A clip plays forever when it loops, else for a second.</summary>
        public bool isPlaying => playing && (loop || Time.unscaledTime < endsAt);

        public void Play()
        {
            playing = true;
            endsAt = Time.unscaledTime + 1;
        }

        public void Stop() => playing = false;
        public void Pause() => playing = false;
        /// <summary>
        /// Unlike Unity, both overloads replace clip, and volumeScale is ignored.
        /// </summary>
        public void PlayOneShot(AudioClip c) { clip = c; Play(); }
        public void PlayOneShot(AudioClip c, float volumeScale) { clip = c; Play(); }
    }
}
