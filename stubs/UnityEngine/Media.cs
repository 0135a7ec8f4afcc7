// Stand-in for the Unity engine's components and services that src/ calls (GUI, texts and textures,
// renderers, animator, audio, 2D physics components, WWW, PlayerPrefs, Application, Input, Debug).
// There is no renderer, sound or network: textures are blank, sounds and URLs are printed lines.
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    public class GUIText : Behaviour
    {
        public string text;
        public int fontSize;
        public Font font;
        public TextAnchor anchor;
        public TextAlignment alignment;
        public float lineSpacing = 1;
    }

    public class GUITexture : Behaviour
    {
        public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
        public Texture texture;
    }

    public class Renderer : Component
    {
        Material ownMaterial;

        public string sortingLayerName = "Default";

        public Material material
        {
            get { return ownMaterial ?? (ownMaterial = new Material()); }
            set { ownMaterial = value; }
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
    }

    public class Sprite : Object { }

    public class Material : Object
    {
        public Color color = new Color(1, 1, 1, 1);
    }

    public class ParticleSystem : Component { }

    /// <summary>
    /// Keeps its parameters. The host may give it one animation event: the message eventName,
    /// sent to the object's scripts eventTime seconds after the animator is shown.
    /// </summary>
    public class Animator : Behaviour
    {
        Dictionary<string, bool> parameters = new Dictionary<string, bool>();
        double shownAt = -1;
        bool fired;

        public string eventName;
        public float eventTime;

        /// <summary>
        /// Only records the value; unlike Unity, no animation state reacts to it.
        /// </summary>
        public void SetBool(string name, bool value)
        {
            parameters = new Dictionary<string, bool>(parameters) { [name] = value };
        }

        internal void Show()
        {
            shownAt = Engine.time;
            fired = false;
        }

        internal bool Due()
        {
            if (eventName == null || fired || shownAt < 0 || Engine.time < shownAt + eventTime - 1e-9)
                return false;
            return fired = true;
        }
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        /// <summary>
        /// Prints the clip name and ignores the position, where Unity plays the clip.
        /// </summary>
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
        {
            Console.WriteLine("sound: " + clip.name);
        }
    }

    public class Texture : Object { }

    /// <summary>Always blank: there is no renderer to read pixels from.</summary>
    public class Texture2D : Texture
    {
        public readonly int width, height;

        /// <summary>
        /// The format and mipmap arguments are ignored; the texture keeps only its size.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat format = TextureFormat.RGB24, bool mipmap = false)
        {
            this.width = width;
            this.height = height;
        }

        /// <summary>
        /// Empty, unlike Unity, which copies screen pixels into the texture, so the PNG from
        /// EncodeToPNG stays black.
        /// </summary>
        public void ReadPixels(Rect source, int destX, int destY) { }

        public void Apply() { }

        /// <summary>A PNG of the texture's size, every pixel black.</summary>
        public byte[] EncodeToPNG()
        {
            var pixels = new MemoryStream();
            using (var zlib = new ZLibStream(pixels, CompressionLevel.Optimal, true))
                zlib.Write(new byte[(width * 3 + 1) * height]);
            var header = new byte[13];
            BinaryPrimitives.WriteInt32BigEndian(header, width);
            BinaryPrimitives.WriteInt32BigEndian(header.AsSpan(4), height);
            header[8] = 8;
            header[9] = 2;
            var png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
            Chunk(png, "IHDR", header);
            Chunk(png, "IDAT", pixels.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        static void Chunk(Stream png, string type, byte[] data)
        {
            var body = Encoding.ASCII.GetBytes(type).Concat(data).ToArray();
            uint crc = 0xFFFFFFFF;
            foreach (var b in body)
            {
                crc ^= b;
                for (int k = 0; k < 8; k++)
                    crc = (crc >> 1) ^ (0xEDB88320 & (uint)-(int)(crc & 1));
            }
            var number = new byte[4];
            BinaryPrimitives.WriteInt32BigEndian(number, data.Length);
            png.Write(number);
            png.Write(body);
            BinaryPrimitives.WriteUInt32BigEndian(number, ~crc);
            png.Write(number);
        }
    }

    /// <summary>No network: a request is done at once, with a blank texture.</summary>
    public class WWW
    {
        public readonly string url;

        public WWW(string url) { this.url = url; }

        /// <summary>
        /// Each read gives a new 50 by 50 texture whatever the URL, where Unity gives the
        /// downloaded image.
        /// </summary>
        public Texture2D texture { get { return new Texture2D(50, 50); } }
    }

    public class WWWForm
    {
        public readonly Dictionary<string, string> fields = new Dictionary<string, string>();
        public readonly Dictionary<string, byte[]> files = new Dictionary<string, byte[]>();

        public void AddField(string fieldName, string value) { fields[fieldName] = value; }

        /// <summary>
        /// The file name is dropped; Unity sends it with the data.
        /// </summary>
        public void AddBinaryData(string fieldName, byte[] contents, string fileName) { files[fieldName] = contents; }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class WaitForEndOfFrame { }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1;
    }

    /// <summary>A box, size and offset in the object's space.</summary>
    public class Collider2D : Behaviour
    {
        public Vector2 size = new Vector2(1, 1), offset;
        public bool isTrigger;

        /// <summary>
        /// Ignores both transforms' scale and rotation, which Unity applies to a box collider.
        /// </summary>
        internal bool Overlaps(Collider2D other)
        {
            Vector2 a = transform.position, b = other.transform.position;
            return Math.Abs(a.x + offset.x - b.x - other.offset.x) < (size.x + other.size.x) / 2
                && Math.Abs(a.y + offset.y - b.y - other.offset.y) < (size.y + other.size.y) / 2;
        }
    }

    public class Collision2D
    {
        public Collider2D collider;
    }

    /// <summary>In memory for the run.</summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, int> ints = new Dictionary<string, int>();

        public static int GetInt(string key, int defaultValue = 0) { return ints.TryGetValue(key, out var value) ? value : defaultValue; }

        public static void SetInt(string key, int value) { ints[key] = value; }

        public static void DeleteAll() { ints.Clear(); }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
    }

    public static class Application
    {
        public static int targetFrameRate;

        public static string loadedLevelName { get { return Engine.loadedLevelName; } }

        /// <summary>Loads at the end of the frame.</summary>
        public static void LoadLevel(int index) { Engine.levelToLoad = index; }

        public static void LoadLevel(string name)
        {
            if (Engine.LevelIndex(name) < 0)
                Debug.Log("Level '" + name + "' is not registered");
            else
                Engine.levelToLoad = Engine.LevelIndex(name);
        }

        /// <summary>
        /// Prints the URL instead of opening it as Unity does.
        /// </summary>
        public static void OpenURL(string url) { Console.WriteLine("open URL: " + url); }
    }

    public static class Input
    {
        /// <summary>A tap or a click is "Fire1", for the frame it happens in.</summary>
        public static bool GetButtonDown(string buttonName) { return buttonName == "Fire1" && Engine.fire; }
    }

    public class Font : Object { }

    public class GUIStyleState
    {
        public Color textColor;
    }

    public class GUIStyle
    {
        public string name = "";
        public int fontSize;
        public TextAnchor alignment;
        public Font font;
        public GUIStyleState normal = new GUIStyleState();
    }

    public class GUISkin : Object
    {
        public GUIStyle[] customStyles = new GUIStyle[0];

        public GUIStyle GetStyle(string styleName)
        {
            return customStyles.FirstOrDefault(style => style.name == styleName) ?? new GUIStyle { name = styleName };
        }
    }

    /// <summary>Remembers what it drew in the frame, so that the host can click and print it.</summary>
    public static class GUI
    {
        public static GUISkin skin;

        /// <summary>True when the frame's click falls inside the button.</summary>
        public static bool Button(Rect position, string text, GUIStyle style)
        {
            Engine.drawn.Add((position, text, style, true));
            return Engine.click.HasValue && position.Contains(Engine.click.Value);
        }

        public static void Label(Rect position, string text, GUIStyle style)
        {
            Engine.drawn.Add((position, text, style, false));
        }
    }
}
