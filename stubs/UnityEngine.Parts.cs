// Stand-in for the Unity engine's components, UI (UnityEngine.UI) and social API
// (UnityEngine.SocialPlatforms): only the members that src/ calls. Nothing is drawn or heard;
// sounds and screenshots are written as lines through Debug.Log.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type type;
        public RequireComponent(Type type) { this.type = type; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }

    public static class Application
    {
        public static int targetFrameRate;
    }

    public static class Resources
    {
        public static Object Load(string path) => EngineHost.resources.GetValueOrDefault(path);
    }

    public static class ScreenCapture
    {
        public static void CaptureScreenshot(string filename, int superSize) =>
            Debug.Log($"Screenshot: {filename}, {1080 * superSize}x{1920 * superSize}");
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color Lerp(Color x, Color y, float t)
        {
            t = Math.Clamp(t, 0, 1);
            return new Color(x.r + (y.r - x.r) * t, x.g + (y.g - x.g) * t, x.b + (y.b - x.b) * t, x.a + (y.a - x.a) * t);
        }
        public override string ToString() => $"RGBA({r:F3}, {g:F3}, {b:F3}, {a:F3})";
    }

    public static class RenderSettings
    {
        public static Color fogColor;
    }

    public class Camera : Behaviour
    {
        public Color backgroundColor;
    }

    public class Sprite : Object { }

    public class Renderer : Component
    {
        public bool enabled = true;
    }

    public class SpriteRenderer : Renderer
    {
        public Color color;
    }

    public class LineRenderer : Renderer
    {
        public void SetPosition(int index, Vector3 position) { }
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1;
        public bool interactable = true;
    }

    public class Collider : Component { }

    /// <summary>Radius scaled by the object's largest scale; overlaps send triggers after each frame.</summary>
    public class SphereCollider : Collider
    {
        public float radius = 0.5f;

        internal bool Overlaps(SphereCollider other) =>
            (transform.position - other.transform.position).Num.Length() <= radius * transform.MaxScale + other.radius * other.transform.MaxScale;
    }

    public class AudioClip : Object
    {
        public float length { get; private set; }

        /// <summary>A blank clip of lengthSamples / frequency seconds.</summary>
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, length = (float)lengthSamples / frequency };
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float pitch = 1, volume = 1;
        double end;

        public bool isPlaying => Time.real < end;

        public void Play()
        {
            end = Time.real + clip.length;
            Debug.Log("Sound: " + clip.name + (AudioListener.pause ? " (muted)" : ""));
        }

        public void Pause()
        {
            end = 0;
            Debug.Log("Sound paused: " + clip.name);
        }
    }

    public static class AudioListener
    {
        public static bool pause;
        public static float volume = 1;
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        readonly Dictionary<string, (float length, string endEvent)> states = new Dictionary<string, (float, string)>();

        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.GetValueOrDefault(name);

        /// <summary>Host side: a state that, when played, calls endEvent on the object after length seconds.</summary>
        public void AddState(string name, float length, string endEvent) => states[name] = (length, endEvent);

        public void Play(string stateName, int layer, float normalizedTime)
        {
            if (states.TryGetValue(stateName, out var state))
                EngineHost.After(state.length * (1 - normalizedTime), 0, this, () => EngineHost.Broadcast(gameObject, state.endEvent));
        }
    }

    public static class Social
    {
        public static SocialPlatforms.ISocialPlatform Active { get; set; }
        public static SocialPlatforms.ILocalUser localUser => Active.localUser;
        public static void ReportScore(long score, string board, Action<bool> callback) => Active.ReportScore(score, board, callback);
        public static void ShowLeaderboardUI() => Active.ShowLeaderboardUI();
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ReportScore(long score, string board, Action<bool> callback);
        void ShowLeaderboardUI();
    }
}

namespace UnityEngine.UI
{
    public class Button : Behaviour
    {
        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        public class ButtonClickedEvent
        {
            readonly List<Action> calls = new List<Action>();
            public void AddListener(Action call) => calls.Add(call);
            public void Invoke() => calls.ToList().ForEach(call => call());
        }
    }

    public class Text : Component
    {
        public string text;
    }

    public class Image : Component
    {
        public Sprite sprite;
    }
}
