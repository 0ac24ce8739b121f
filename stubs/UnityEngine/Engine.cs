// Stand-in for the Unity engine's static services: Time, Input, Application, Screen, SystemInfo,
// QualitySettings, Debug, JsonUtility, WWW and the script attributes.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;

namespace UnityEngine {

    public static class Time {
        static float scale = 1;

        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float time { get { return (float)timeAsDouble; } }
        public static float realtimeSinceStartup { get { return (float)realtimeAsDouble; } }
        public static int frameCount { get; private set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        internal static double timeAsDouble, realtimeAsDouble;

        public static float timeScale {
            get { return scale; }
            set { scale = Math.Max(0, value); }
        }

        internal static void Advance(float seconds) {
            frameCount++;
            unscaledDeltaTime = seconds;
            deltaTime = seconds * scale;
            timeAsDouble += deltaTime;
            realtimeAsDouble += seconds;
        }

        internal static void Reset() {
            scale = 1;
            fixedDeltaTime = 0.02f;
            deltaTime = unscaledDeltaTime = 0;
            timeAsDouble = realtimeAsDouble = 0;
            frameCount = 0;
        }
    }

    public enum TouchPhase { Began, Moved, Ended }

    public struct Touch {
        public TouchPhase phase;
        public Vector2 position;
    }

    public static class Input {
        internal static List<string> nextKeys = new List<string>(), keys = new List<string>();
        internal static List<Touch> nextTouches = new List<Touch>(), touches = new List<Touch>();

        public static bool GetKeyDown(string name) { return keys.Contains(name); }
        public static int touchCount { get { return touches.Count; } }
        public static Touch GetTouch(int index) { return touches[index]; }

        internal static void Advance() {
            keys = nextKeys;
            touches = nextTouches;
            nextKeys = new List<string>();
            nextTouches = new List<Touch>();
        }
    }

    public enum RuntimePlatform { OSXPlayer, IPhonePlayer, LinuxPlayer }

    public static class Application {
        public static string persistentDataPath { get; internal set; } = ".";
        public static RuntimePlatform platform { get; internal set; } = RuntimePlatform.LinuxPlayer;
        public static int targetFrameRate { get; set; } = -1;
        internal static string openedURL;

        /// <summary>
        /// The URL is only kept in openedURL and logged. Nothing is opened, unlike Unity, which
        /// hands the URL to the system.
        /// </summary>
        public static void OpenURL(string url) {
            openedURL = url;
            Debug.Log("Open URL: " + url);
        }
    }

    public static class Screen {
        public static int width { get; internal set; } = 1080;
        public static int height { get; internal set; } = 1920;
    }

    public static class SystemInfo {
        public static string deviceUniqueIdentifier {
            get {
                // The id is the first 16 bytes of a SHA-256 of the machine name, written as 32
                // lowercase hex digits, so every process on one machine sees the same id.
                byte[] hash = SHA256.HashData(Encoding.UTF8.GetBytes(Environment.MachineName));
                return Convert.ToHexString(hash, 0, 16).ToLowerInvariant();
            }
        }
    }

    public static class QualitySettings {
        public static int vSyncCount { get; set; } = 1;
    }

    public static class Debug {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
        public static void LogException(Exception e) { Console.WriteLine("Exception: " + e); }
    }

    public static class JsonUtility {
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

        /// <summary>
        /// System.Text.Json writes public properties too, while Unity's JsonUtility writes only
        /// serializable fields. Private fields marked for serialization are left out here.
        /// </summary>
        public static string ToJson(object obj) { return JsonSerializer.Serialize(obj, obj.GetType(), options); }

        public static T FromJson<T>(string json) {
            try {
                return JsonSerializer.Deserialize<T>(json, options);
            } catch (JsonException e) {
                throw new ArgumentException("JSON parse error: " + e.Message);
            }
        }
    }

    // A real HTTP GET; with no network here it ends with an error.
    public class WWW : CustomYieldInstruction {
        readonly Task<HttpResponseMessage> request;

        public WWW(string url) { request = new HttpClient().GetAsync(url); }

        public bool isDone { get { return request.IsCompleted; } }

        public string error {
            get {
                if (!isDone) return null;
                if (!request.IsCompletedSuccessfully) return request.Exception?.GetBaseException().Message ?? "Request cancelled";
                HttpResponseMessage response = request.Result;
                return response.IsSuccessStatusCode ? null : (int)response.StatusCode + " " + response.ReasonPhrase;
            }
        }

        public override bool keepWaiting { get { return !isDone; } }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HeaderAttribute : Attribute {
        public HeaderAttribute(string header) { }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class CreateAssetMenuAttribute : Attribute {
        public string fileName { get; set; }
        public string menuName { get; set; }
        public int order { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute { }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute {
        public RequireComponent(Type type) { }
    }
}
