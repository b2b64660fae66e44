// Stand-in for UnityEngine's value types and small static classes: Vector3, Quaternion (Euler
// angles only), Color, Mathf, Random, Time, Input and Debug.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        /// <summary>
        /// Prints up to two decimals and drops trailing zeros, as in (1, 0.5, 0), where Unity
        /// prints a fixed number of decimals.
        /// </summary>
        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "({0:0.##}, {1:0.##}, {2:0.##})", x, y, z);
        }
    }

    public struct Quaternion
    {
        public Vector3 eulerAngles;
        public static Quaternion identity { get { return new Quaternion(); } }
        public static Quaternion Euler(float x, float y, float z) { return Euler(new Vector3(x, y, z)); }
        public static Quaternion Euler(Vector3 euler)
        {
            return new Quaternion { eulerAngles = new Vector3(Mathf.Repeat(euler.x, 360), Mathf.Repeat(euler.y, 360), Mathf.Repeat(euler.z, 360)) };
        }
        public override string ToString() { return eulerAngles.ToString(); }
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color white { get { return new Color(1, 1, 1, 1); } }
        public static Color red { get { return new Color(1, 0, 0, 1); } }
        public static Color green { get { return new Color(0, 1, 0, 1); } }
        public static Color blue { get { return new Color(0, 0, 1, 1); } }
        public static Color yellow { get { return new Color(1, 0.92f, 0.016f, 1); } }
        public static Color grey { get { return new Color(0.5f, 0.5f, 0.5f, 1); } }
        /// <summary>
        /// Prints up to three decimals without trailing zeros, as in RGBA(1, 0, 0, 1), where Unity
        /// prints three fixed decimals.
        /// </summary>
        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "RGBA({0:0.###}, {1:0.###}, {2:0.###}, {3:0.###})", r, g, b, a);
        }
    }

    public static class Mathf
    {
        public static float Repeat(float t, float length) { return Math.Clamp(t - MathF.Floor(t / length) * length, 0, length); }
        public static int Min(int a, int b) { return Math.Min(a, b); }
    }

    public static class Random
    {
        private static readonly System.Random generator = new System.Random();
        /// <summary>The maximum is left out, as in Unity's int Range.</summary>
        public static int Range(int min, int max) { return max <= min ? min : generator.Next(min, max); }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
    }

    public static class Input
    {
        private static bool button;
        public static Vector3 mousePosition { get; private set; }
        /// <summary>
        /// Only button 0 can be down here, so other indices give false, where Unity also reports
        /// the right and middle buttons.
        /// </summary>
        public static bool GetMouseButton(int index) { return index == 0 && button; }

        /// <summary>Moves the mouse and, when given, presses or lets go of its first button. The host's.</summary>
        public static void SetMouse(float x, float y, bool? down)
        {
            mousePosition = new Vector3(x, y, 0);
            if (down.HasValue) button = down.Value;
        }
    }

    public static class Debug
    {
        /// <summary>Every message logged since the last Scene.Reset, as Unity's console keeps them.</summary>
        public static readonly List<string> messages = new List<string>();

        public static void Log(object message) { Write(Convert.ToString(message, CultureInfo.InvariantCulture)); }
        /// <summary>
        /// Keeps only the type name and the message on one line, where Unity also logs the stack
        /// trace.
        /// </summary>
        public static void LogException(Exception e) { Write(e.GetType().Name + ": " + e.Message.Replace('\n', ' ')); }

        private static void Write(string line) { messages.Add(line); }
    }
}
