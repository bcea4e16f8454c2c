// Stand-in for the game engine's input, time, screen, log and application classes, written from
// src/'s callers and ../shared/engine-standin.md; it is not the engine's code. The host sets what
// is held; "Down" is true on the first frame something is held.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum KeyCode { LeftArrow, RightArrow, UpArrow, DownArrow, Escape }

    public static class Input
    {
        public static readonly Dictionary<string, float> Axes = new Dictionary<string, float>();
        public static readonly HashSet<string> Held = new HashSet<string>(); // buttons and KeyCode names
        public static string[] Joysticks = new string[0];
        static readonly HashSet<string> heldBefore = new HashSet<string>();

        /// <summary>
        /// The typed value is returned at once, with no smoothing, unlike the engine's keyboard
        /// axes, which ramp toward it.
        /// </summary>
        public static float GetAxis(string axisName) => Axes.TryGetValue(axisName, out var value) ? value : 0;
        public static bool GetButton(string buttonName) => Held.Contains(buttonName);
        public static bool GetButtonDown(string buttonName) => Held.Contains(buttonName) && !heldBefore.Contains(buttonName);
        public static bool GetKey(KeyCode key) => GetButton(key.ToString());
        public static bool GetKeyDown(KeyCode key) => GetButtonDown(key.ToString());
        public static bool anyKeyDown => Held.Any(n => !heldBefore.Contains(n));
        public static string[] GetJoystickNames() => Joysticks;

        internal static void EndFrame()
        {
            heldBefore.Clear();
            heldBefore.UnionWith(Held);
        }

        internal static void Reset()
        {
            Axes.Clear();
            Held.Clear();
            heldBefore.Clear();
        }
    }

    public static class Time
    {
        /// <summary>
        /// The step is fixed at 0.02 s, unlike the engine, where it varies from frame to frame.
        /// </summary>
        public static float deltaTime => 0.02f;
        public static float time { get; internal set; }
    }

    public static class Screen
    {
        public static int width => 1280;
        public static int height => 720;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.WriteLine(message);
        public static void DrawRay(Vector3 start, Vector3 direction) { }
        public static void DrawRay(Vector3 start, Vector3 direction, Color color) { }
    }

    public static class Gizmos
    {
        public static Color color;
        public static void DrawSphere(Vector3 center, float radius) { }
        public static void DrawWireSphere(Vector3 center, float radius) { }
    }

    public static class Application
    {
        public static string loadedLevelName { get; internal set; }
        public static void LoadLevel(string name) => Host.levelToLoad = name;
        public static void Quit() => Host.QuitRequested = true;
    }

    public static class LayerMask
    {
        static readonly List<string> names = new List<string>();

        public static int NameToLayer(string layerName)
        {
            if (!names.Contains(layerName)) names.Add(layerName);
            // An unknown name gets a new layer from 8 upward, unlike the engine, which returns -1
            // for a layer that is not defined.
            return 8 + names.IndexOf(layerName);
        }
    }
}
