// Stand-in for the game engine's rendering, GUI and audio, written from src/'s callers and
// ../shared/engine-standin.md; it is not the engine's code. It draws nothing and plays no sound:
// it records what was asked (GUI.Labels, Graphics.Blits, AudioSource.Played) for the host to read.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled = true;
        Material shared;
        bool own;

        // The first get after a set makes this renderer its own copy, then returns that one.
        public Material material
        {
            get
            {
                if (!own) shared = shared == null ? new Material() : shared.Copy();
                own = true;
                return shared;
            }
            set
            {
                shared = value;
                own = false;
            }
        }
    }

    public class ParticleRenderer : Renderer { }

    public class TrailRenderer : Renderer
    {
        public float time = 5;
    }

    public class Material : Object
    {
        readonly Dictionary<string, object> values = new Dictionary<string, object>();
        public Texture mainTexture;

        public Material() { }
        public Material(Shader shader) => name = shader?.name;

        public void SetFloat(string property, float value) => values[property] = value;
        public float GetFloat(string property) => Get<float>(property);
        public void SetColor(string property, Color value) => values[property] = value;
        public Color GetColor(string property) => Get<Color>(property);
        public void SetTexture(string property, Texture value) => values[property] = value;
        public Texture GetTexture(string property) => Get<Texture>(property);
        T Get<T>(string property) => values.TryGetValue(property, out var value) ? (T)value : default;

        internal Material Copy()
        {
            var copy = new Material { name = name, mainTexture = mainTexture };
            foreach (var pair in values) copy.values[pair.Key] = pair.Value;
            return copy;
        }
    }

    public class Shader : Object { }
    public class Texture : Object { }
    public class RenderTexture : Texture { }

    public class Texture2D : Texture
    {
        readonly Color[] pixels;
        readonly int width, height;

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
            pixels = new Color[width * height];
        }

        // Coordinates wrap around, as the engine's default repeat mode does.
        public void SetPixel(int x, int y, Color color) =>
            pixels[(y % height + height) % height * width + (x % width + width) % width] = color;
        public void Apply() { }
    }

    public class MovieTexture : Texture
    {
        public float duration;
        public bool isPlaying;
        /// <summary>
        /// Unlike Unity, isPlaying never turns false by itself here.
        /// </summary>
        public void Play() => isPlaying = true;
    }

    public class Camera : Behaviour
    {
        // A plain projection centred on the camera, 50 pixels a unit.
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            var offset = position - transform.position;
            // The camera's rotation and field of view are ignored, while Unity's projection uses
            // both.
            return new Vector3(Screen.width / 2 + offset.x * 50, Screen.height / 2 + offset.y * 50, offset.z);
        }
    }

    public class Light : Behaviour { }
    public class Animation : Behaviour { }
    public class InteractiveCloth : Behaviour { }

    public static class Graphics
    {
        public static readonly List<Material> Blits = new List<Material>();
        /// <summary>
        /// Only the material is recorded; source and destination are ignored, where Unity renders
        /// source into destination through the material.
        /// </summary>
        public static void Blit(Texture source, RenderTexture destination, Material material) => Blits.Add(material);
    }

    public class GUIContent
    {
        public string text;
    }

    public class GUIStyle
    {
        public int fontSize;
    }

    public static class GUI
    {
        public static Color color;
        public static readonly List<(Rect rect, string text, Texture image, Color color)> Labels = new List<(Rect, string, Texture, Color)>();
        /// <summary>
        /// Both overloads ignore the style, unlike Unity's GUI.Label.
        /// </summary>
        public static void Label(Rect position, GUIContent content, GUIStyle style) => Labels.Add((position, content.text, null, color));
        public static void Label(Rect position, Texture image, GUIStyle style) => Labels.Add((position, null, image, color));
    }

    public static class GUIUtility
    {
        public static Vector2 ScreenToGUIPoint(Vector2 screenPoint) => screenPoint;
    }

    public class AudioClip : Object
    {
        public float length;
    }

    public class AudioSource : Behaviour
    {
        public static readonly List<AudioClip> Played = new List<AudioClip>();
        public AudioClip clip;
        public float volume = 1;
        public bool isPlaying;

        public void Play()
        {
            // isPlaying stays true until Stop, while in Unity it turns false once a non-looping
            // clip ends.
            isPlaying = true;
            Played.Add(clip);
        }
        public void Stop() => isPlaying = false;
    }
}
