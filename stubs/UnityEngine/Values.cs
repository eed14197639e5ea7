// Stand-in for the Unity engine, not Unity's code: vectors, colours, time, input, randomness,
// PlayerPrefs and the engine's static settings, as the game's scripts use them.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z = 0)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 one => new Vector3(1, 1, 1);
        public static Vector3 Scale(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float k) => new Vector3(a.x * k, a.y * k, a.z * k);
    }

    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static Vector2 zero => new Vector2(0, 0);
        public float magnitude => (float)Math.Sqrt(x * x + y * y);
        public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
        public static Vector2 operator *(Vector2 a, float k) => new Vector2(a.x * k, a.y * k);
        public static Vector2 ClampMagnitude(Vector2 v, float max) => v.magnitude > max ? v * (max / v.magnitude) : v;
    }

    public struct Color
    {
        public float r, g, b, a;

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
        public static float Abs(float f) => Math.Abs(f);
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
    }

    public static class Input
    {
        internal static bool pressed;
        public static Vector3 mousePosition { get; internal set; }
        /// <summary>
        /// Only button 0 can read as down here, and only while the internal pressed flag is set;
        /// Unity reports each button from the real device.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => pressed && button == 0;
    }

    public static class Screen
    {
        /// <summary>
        /// The screen is always 1080 by 1920 in this stub, whereas Unity reports the real window or
        /// device size.
        /// </summary>
        public static int width => 1080;
        public static int height => 1920;
    }

    public static class Random
    {
        static System.Random random = new System.Random();

        /// <summary>
        /// The stub draws from System.Random, so a given seed gives a different sequence here than
        /// in Unity.
        /// </summary>
        public static void InitState(int seed) => random = new System.Random(seed);

        // The maximum is excluded, also when it lies below the minimum.
        public static int Range(int min, int max) => max >= min ? min + random.Next(max - min) : min - random.Next(min - max);

        // Both ends are included.
        public static float Range(float min, float max) => min + (max - min) * random.Next(16777217) / 16777216f;
    }

    /// <summary>
    /// Kept in memory for the whole run, so scene reloads keep them. Load and Save are the stand-in's
    /// own: the host keeps them in a file between plays, as a device does.
    /// </summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static bool HasKey(string key) => values.ContainsKey(key);
        public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0) => values.TryGetValue(key, out object v) && v is float f ? f : defaultValue;
        public static void SetInt(string key, int value) => values[key] = value;
        public static void SetFloat(string key, float value) => values[key] = value;
        public static void DeleteKey(string key) => values.Remove(key);
        public static void DeleteAll() => values.Clear();

        public static void Load(string path)
        {
            if (!File.Exists(path))
                return;
            foreach (string[] line in File.ReadAllLines(path).Select(l => l.Split('\t')))
                values[line[0]] = line[1] == "float" ? float.Parse(line[2], CultureInfo.InvariantCulture) : (object)int.Parse(line[2]);
        }

        public static void Save(string path) =>
            File.WriteAllLines(path, values.Select(v => v.Key + "\t" + (v.Value is float ? "float\t" : "int\t") + Convert.ToString(v.Value, CultureInfo.InvariantCulture)));
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Application
    {
        public static int targetFrameRate;
        public static int loadedLevel { get; internal set; }
        public static string loadedLevelName { get; internal set; }

        public static void LoadLevel(string name) => Engine.RequestScene(name);

        // There is no browser here: the address is printed.
        public static void OpenURL(string url) => Console.WriteLine("OpenURL: " + url);
    }

    public static class QualitySettings
    {
        public static int vSyncCount;
    }

    public class WaitForSeconds
    {
        internal readonly float until;

        public WaitForSeconds(float seconds) => until = Time.time + seconds;
    }

    public class WaitForEndOfFrame
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute
    {
        /// <summary>
        /// The header text is ignored here; in Unity it only labels the field in the Inspector.
        /// </summary>
        public HeaderAttribute(string header)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SpaceAttribute : Attribute
    {
        public SpaceAttribute(float height)
        {
        }
    }
}
