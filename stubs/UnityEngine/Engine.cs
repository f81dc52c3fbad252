// Stand-in for Unity's UnityEngine: not Unity itself. Time, input, logging, the application and random numbers.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        public static float time, deltaTime, unscaledTime, unscaledDeltaTime;
        public static float fixedDeltaTime = 0.02f, timeScale = 1;
        public static int frameCount;
        internal static void reset()
        {
            time = deltaTime = unscaledTime = unscaledDeltaTime = 0;
            fixedDeltaTime = 0.02f;
            timeScale = 1;
            frameCount = 0;
        }
    }

    /// <summary>
    /// This stub has only these keys, with Unity's numbers; a key Unity has but this enum lacks,
    /// such as Escape, fails to parse here.
    /// </summary>
    public enum KeyCode
    {
        None = 0, Tab = 9, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow,
        LeftShift = 304,
        Mouse0 = 323, Mouse1, Mouse2,
    }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        static HashSet<KeyCode> now = new HashSet<KeyCode>(), before = new HashSet<KeyCode>();
        static float horizontal;
        internal static float scroll;
        public static Vector3 mousePosition;

        internal static void reset()
        {
            held.Clear();
            now.Clear();
            before.Clear();
            horizontal = scroll = 0;
            mousePosition = Vector3.zero;
        }

        // the keys held for this frame; the axis moves toward them at 3 units a second and snaps back on a turn
        internal static void next_frame()
        {
            before = now;
            now = new HashSet<KeyCode>(held);
            float target = (GetKey(KeyCode.D) || GetKey(KeyCode.RightArrow) ? 1 : 0) - (GetKey(KeyCode.A) || GetKey(KeyCode.LeftArrow) ? 1 : 0);
            if (target != 0 && Math.Sign(target) != Math.Sign(horizontal)) horizontal = 0;
            float step = 3 * Time.unscaledDeltaTime;
            horizontal = target == 0 ? Math.Sign(horizontal) * Math.Max(0, Math.Abs(horizontal) - step)
                                     : Mathf.Clamp(horizontal + target * step, -1, 1);
        }

        public static bool GetKey(KeyCode key) => now.Contains(key);
        public static bool GetKeyDown(KeyCode key) => now.Contains(key) && !before.Contains(key);
        public static bool GetKeyUp(KeyCode key) => !now.Contains(key) && before.Contains(key);
        public static bool GetMouseButton(int button) => GetKey(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonDown(int button) => GetKeyDown(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonUp(int button) => GetKeyUp(KeyCode.Mouse0 + button);
        public static float GetAxis(string axis)
        {
            switch (axis)
            {
                case "Horizontal": return horizontal;
                case "Mouse ScrollWheel": return scroll;
                default: throw new ArgumentException($"Input Axis {axis} is not setup.");
            }
        }
    }

    public enum LogType { Error, Assert, Warning, Log, Exception }

    public static class Debug
    {
        static void write(LogType type, string message)
        {
            Host.log.Add(message);
            Console.WriteLine(type == LogType.Log ? message : $"{type}: {message}");
            Application.raise(message, Environment.StackTrace, type);
        }
        public static void Log(object message) => write(LogType.Log, message?.ToString() ?? "Null");
        public static void LogFormat(string format, params object[] args) => write(LogType.Log, string.Format(format, args));
        public static void LogWarning(object message) => write(LogType.Warning, message?.ToString());
        public static void LogError(object message) => write(LogType.Error, message?.ToString());
        public static void LogException(Exception e) => write(LogType.Exception, e.ToString());
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static event LogCallback logMessageReceived;
        /// <summary>
        /// In Unity dataPath is the game's data folder and persistentDataPath a per-user folder;
        /// here both start as the working directory.
        /// </summary>
        public static string dataPath = Environment.CurrentDirectory;
        public static string persistentDataPath = Environment.CurrentDirectory;

        internal static void raise(string condition, string stack, LogType type) => logMessageReceived?.Invoke(condition, stack, type);
        internal static void reset() => logMessageReceived = null;
        /// <summary>
        /// Unity's Quit ends the player; here it only sets Host.quit, and the program runs on until
        /// it checks that flag.
        /// </summary>
        public static void Quit() => Host.quit = true;
    }

    public static class Random
    {
        /// <summary>
        /// Seeded with 0, so every run draws the same numbers, whereas Unity seeds its generator
        /// differently at each start.
        /// </summary>
        static System.Random random = new System.Random(0);
        public static void InitState(int seed) => random = new System.Random(seed);
        public static float value => (float)random.NextDouble();
        public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
        public static int Range(int min, int max) => max > min ? random.Next(min, max) : min;
        public static Vector2 insideUnitCircle
        {
            get
            {
                double r = Math.Sqrt(random.NextDouble()), a = random.NextDouble() * 2 * Math.PI;
                return new Vector2((float)(r * Math.Cos(a)), (float)(r * Math.Sin(a)));
            }
        }
    }
}
