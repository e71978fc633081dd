// Stand-in for the game engine's runtime services (UnityEngine): time, logging, the application,
// saved preferences (kept in memory), input and screen (set by the host's part), and the plain
// rendering, audio and camera components that the scripts touch.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; private set; }
        public static float time { get; private set; }
        public static int frameCount { get; private set; }
        internal static void Advance(float delta_time) { deltaTime = delta_time; time += delta_time; frameCount++; }
        internal static void Reset() { deltaTime = 0f; time = 0f; }
    }

    public static class Debug
    {
        // What was logged, for the host's part to read.
        public static readonly List<string> messages = new List<string>();
        // False as in a release build of the game.
        public static bool isDebugBuild => false;
        public static void Log(object message) { messages.Add(message?.ToString()); }
        public static void LogError(object message) { messages.Add("Error: " + message); }
        public static void LogException(Exception e) { messages.Add("Exception: " + e); }
    }

    public static class Application
    {
        public static bool quit_requested { get; internal set; }
        public static void Quit() { quit_requested = true; }
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        public static int GetInt(string key, int default_value = 0) => values.TryGetValue(key, out object v) && v is int i ? i : default_value;
        public static void SetInt(string key, int value) { values[key] = value; }
        public static string GetString(string key, string default_value = "") => values.TryGetValue(key, out object v) && v is string s ? s : default_value;
        public static void SetString(string key, string value) { values[key] = value; }
        public static void DeleteAll() { values.Clear(); }
        public static void Save() { }
    }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
        public Vector2 deltaPosition;
    }

    public static class Input
    {
        // Set by the host's part before a frame.
        public static Touch[] touches = new Touch[0];
        public static bool mouse_button_down;
        public static int touchCount => touches.Length;
        public static Touch GetTouch(int index) => touches[index];
        public static bool GetMouseButtonDown(int button) => button == 0 && mouse_button_down;
        internal static void Reset() { touches = new Touch[0]; mouse_button_down = false; }
    }

    public static class Screen
    {
        public static int width = 1920;
        public static int height = 1080;
    }

    public class Sprite : Object { }

    public class Material : Object
    {
        public Color color = Color.white;
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        public void SetFloat(string property, float value) { floats[property] = value; }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material[] materials = { new Material() };
        public Material material { get => materials[0]; set => materials[0] = value; }
    }

    public class MeshRenderer : Renderer { }

    public class AudioSource : Behaviour
    {
        public float volume = 1f;
        public float pitch = 1f;
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    public class ParticleSystem : Component
    {
        public float emissionRate;
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    public class LODGroup : Component
    {
        public int forced_lod = -1;
        public void ForceLOD(int index) { forced_lod = index; }
    }

    public class Animation : Behaviour { }

    public class Camera : Behaviour
    {
        public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();
    }
}
