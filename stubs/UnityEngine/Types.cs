// Stand-in for Unity's engine (UnityEngine), not the real one: values, assets and the console log.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }
    }

    /// <summary>Channels from 0 to 1.</summary>
    public struct Color
    {
        public static readonly Color red = new Color(1, 0, 0);
        public static readonly Color green = new Color(0, 1, 0);
        public static readonly Color white = new Color(1, 1, 1);

        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float r, float g, float b, float a = 1)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }
    }

    public static class Mathf
    {
        public static int FloorToInt(float f)
        {
            return (int)Math.Floor(f);
        }
    }

    public static class Time
    {
        /// <summary>Seconds the current frame takes; Engine.Frame sets it.</summary>
        public static float deltaTime;
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogWarning(object message)
        {
            Console.WriteLine("Warning: " + message);
        }

        public static void LogError(object message)
        {
            Console.WriteLine("Error: " + message);
        }
    }

    public class Texture : Object
    {
    }

    public class TextAsset : Object
    {
        public string text;
    }

    public class Animator : Behaviour
    {
    }

    public static class Resources
    {
        private static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();

        /// <summary>The host's side, not Unity API: the prefab that Load gives for this path.</summary>
        public static void Add(string path, GameObject prefab)
        {
            prefabs[path] = prefab;
        }

        /// <summary>
        /// A TextAsset reads Resources/path.json beside the program, a GameObject is the prefab added
        /// for path, a Texture is a blank placeholder named by path (no art here); else null.
        /// </summary>
        public static T Load<T>(string path) where T : Object
        {
            Object found = null;
            if (typeof(T) == typeof(TextAsset))
            {
                string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json");
                if (File.Exists(file))
                {
                    found = new TextAsset { name = path, text = File.ReadAllText(file) };
                }
            }
            else if (typeof(T) == typeof(GameObject))
            {
                GameObject prefab;
                prefabs.TryGetValue(path, out prefab);
                found = prefab;
            }
            else if (typeof(T) == typeof(Texture))
            {
                found = new Texture { name = path };
            }
            return found as T;
        }
    }
}
