// Stand-in for Unity's built-in components and static services: not Unity. Nothing is drawn or
// heard; AudioSource and Animator print what they are asked and keep a record of it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class Sprite : Object
    {
        public Bounds bounds;

        public Sprite(string name, float width, float height)
        {
            this.name = name;
            bounds.size = new Vector3(width, height, 0);
        }
    }

    public class Camera : Component
    {
        public float orthographicSize = 5f;

        // The active camera tagged MainCamera.
        public static Camera main => Engine.objects
            .Where(go => go.tag == "MainCamera" && go.activeInHierarchy)
            .Select(go => go.GetComponent<Camera>())
            .FirstOrDefault(c => c != null);
    }

    public static class Screen
    {
        public static int width = 1920;
        public static int height = 1080;
    }

    public static class Application
    {
        public static string persistentDataPath =
            Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "unity-persistent-data")).FullName;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Resources
    {
        private static readonly Dictionary<string, Sprite[]> loaded = new Dictionary<string, Sprite[]>();

        // One sprite for each PNG under Resources/<path> beside the program, named after the file,
        // its bounds from the PNG's width and height at 100 pixels a unit. The same path gives the
        // same sprites, as Unity's assets are loaded once.
        public static T[] LoadAll<T>(string path) where T : Object
        {
            if (!loaded.TryGetValue(path, out Sprite[] sprites))
            {
                string folder = Path.Combine(AppContext.BaseDirectory, "Resources", path);
                sprites = Directory.GetFiles(folder, "*.png").OrderBy(f => f).Select(file =>
                {
                    byte[] header = File.ReadAllBytes(file);
                    int Read(int at) => header[at] << 24 | header[at + 1] << 16 | header[at + 2] << 8 | header[at + 3];
                    return new Sprite(Path.GetFileNameWithoutExtension(file), Read(16) / 100f, Read(20) / 100f);
                }).ToArray();
                loaded[path] = sprites;
            }
            return sprites.OfType<T>().ToArray();
        }
    }

    public class Renderer : Component
    {
        public int sortingLayerID;
        public int sortingOrder;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
    }

    public class TextMesh : Component
    {
        public string text;
    }

    public class Rigidbody : Component
    {
        public bool useGravity = true;
        public bool isKinematic;
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
    }

    public class AudioClip : Object
    {
        public AudioClip(string name) { this.name = name; }
    }

    public class AudioSource : Component
    {
        public AudioClip clip;
        public bool playOnAwake = true;
        public readonly List<AudioClip> played = new List<AudioClip>();

        public void PlayOneShot(AudioClip clip)
        {
            Console.WriteLine("[sound] " + name + " plays " + clip?.name);
            played.Add(clip);
        }
    }

    public class Animator : Component
    {
        public readonly List<string> triggers = new List<string>();

        public void SetTrigger(string name)
        {
            Console.WriteLine("[animation] " + this.name + " trigger " + name);
            triggers.Add(name);
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
    }

    public class Image : Component
    {
        public Sprite sprite;
    }

    public class Button : Component
    {
    }

    public class CanvasScaler : Component
    {
        public Vector2 referenceResolution;
    }
}

namespace TMPro
{
    // Empty: only so that `using TMPro;` resolves.
    public class TMP_Text
    {
    }
}
