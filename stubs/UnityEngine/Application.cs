// Stand-in for the Unity engine: Application, Screen, Time, Input, Debug, Resources and WWW. The
// values the device would give (paths, screen, time, pointer, touches, keys) are set by the host.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        LinuxPlayer,
        Android,
    }

    public static class Application
    {
        public static string dataPath = string.Empty;
        public static string persistentDataPath = string.Empty;
        /// <summary>
        /// The system's temporary folder, shared with other programs, where Unity gives a cache
        /// folder of the application's own.
        /// </summary>
        public static string temporaryCachePath { get { return Path.GetTempPath(); } }
        public static string absoluteUrl { get { return string.Empty; } }
        public static string absoluteURL { get { return string.Empty; } }
        public static string srcValue { get { return string.Empty; } }
        /// <summary>
        /// Always LinuxPlayer, where Unity reports the platform the player runs on, so code that
        /// branches on Android takes the other path here.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
        public static string loadedLevelName { get { return EngineHost.LoadedLevel; } }

        /// <summary>Only records the request; the host loads the scene at the end of the frame.</summary>
        public static void LoadLevel(string name)
        {
            EngineHost.RequestedLevel = name;
        }

        public static void LoadLevel(int index)
        {
            EngineHost.RequestedLevel = index < EngineHost.Scenes.Count ? EngineHost.Scenes.GetAt(index).Key : index.ToString();
        }

        public static void Quit()
        {
            // Only raises the flag, where Unity would close the player.
            EngineHost.QuitRequested = true;
        }

        public static void OpenURL(string url)
        {
            EngineHost.OpenedUrls.Add(url);
        }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public static class Screen
    {
        public static int width = 1024;
        public static int height = 768;
        public static int sleepTimeout;
    }

    public static class Time
    {
        public static float time;
        /// <summary>
        /// A fixed step per frame, where Unity measures the real time the last frame took.
        /// </summary>
        public static float deltaTime = 0.05f;
    }

    public enum KeyCode
    {
        A,
        Q,
        S,
        W,
    }

    public enum TouchPhase
    {
        Began,
        Moved,
    }

    public struct Touch
    {
        public Vector2 position;
        public Vector2 deltaPosition;
        public TouchPhase phase;
    }

    /// <summary>
    /// The host sets the pointer, the buttons and keys held, and the touches of the frame; a
    /// button or key counts as down in the first frame it is held.
    /// </summary>
    public static class Input
    {
        private static readonly HashSet<int> buttons = new HashSet<int>(), buttonsBefore = new HashSet<int>();
        private static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>(), keysBefore = new HashSet<KeyCode>();

        public static Vector3 mousePosition;
        public static Touch[] touches = new Touch[0];

        public static int touchCount { get { return touches.Length; } }

        public static Touch GetTouch(int index)
        {
            return touches[index];
        }

        internal static void SetMouseButton(int button, bool held)
        {
            if (held) buttons.Add(button); else buttons.Remove(button);
        }

        internal static void SetKey(KeyCode key, bool held)
        {
            if (held) keys.Add(key); else keys.Remove(key);
        }

        public static bool GetMouseButton(int button) { return buttons.Contains(button); }
        public static bool GetMouseButtonDown(int button) { return buttons.Contains(button) && !buttonsBefore.Contains(button); }
        internal static bool GetMouseButtonUp(int button) { return !buttons.Contains(button) && buttonsBefore.Contains(button); }
        public static bool GetKeyDown(KeyCode key) { return keys.Contains(key) && !keysBefore.Contains(key); }

        internal static void EndFrame()
        {
            buttonsBefore.Clear();
            buttonsBefore.UnionWith(buttons);
            keysBefore.Clear();
            keysBefore.UnionWith(keys);
        }

        internal static void Reset()
        {
            buttons.Clear();
            keys.Clear();
            EndFrame();
            touches = new Touch[0];
            mousePosition = Vector3.zero;
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.Error.WriteLine(message); }
        public static void LogWarning(object message) { Console.Error.WriteLine("Warning: " + message); }
        public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }
    }

    public static class Resources
    {
        /// <summary>
        /// A prefab the host registered under the path, else Assets/Resources/path.* as a TextAsset
        /// or, for .png and .jpg, a Texture2D; else null.
        /// </summary>
        public static Object Load(string path)
        {
            Object prefab;
            if (EngineHost.Prefabs.TryGetValue(path, out prefab)) return prefab;
            string file = Path.Combine(Application.dataPath, "Resources", path);
            string dir = Path.GetDirectoryName(file);
            if (!Directory.Exists(dir)) return null;
            foreach (string found in Directory.GetFiles(dir, Path.GetFileName(file) + ".*"))
            {
                string ext = Path.GetExtension(found).ToLowerInvariant();
                if (ext == ".png" || ext == ".jpg")
                {
                    Texture2D texture = new Texture2D(0, 0);
                    texture.name = Path.GetFileName(path);
                    texture.LoadImage(File.ReadAllBytes(found));
                    return texture;
                }
                // A file with any other extension, sound or binary included, comes back as a
                // TextAsset of its text, where Unity gives the asset type the file was imported
                // as.
                TextAsset asset = new TextAsset(File.ReadAllText(found));
                asset.name = Path.GetFileName(path);
                return asset;
            }
            return null;
        }
    }

    /// <summary>
    /// Fetches at once: file:// from disk, http:// and https:// over the network. A failed fetch
    /// leaves text and bytes empty.
    /// </summary>
    public class WWW
    {
        private static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };

        public readonly string url;
        public readonly byte[] bytes = new byte[0];
        public readonly string error;

        public WWW(string url)
        {
            this.url = url;
            try
            {
                if (url.StartsWith("http://") || url.StartsWith("https://"))
                {
                    HttpResponseMessage response = client.GetAsync(url).GetAwaiter().GetResult();
                    if (!response.IsSuccessStatusCode) throw new IOException((int)response.StatusCode + " " + response.ReasonPhrase);
                    bytes = response.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
                }
                else
                {
                    bytes = File.ReadAllBytes(url.StartsWith("file://") ? url.Substring("file://".Length) : url);
                }
            }
            catch (Exception e)
            {
                error = e.Message;
                Debug.LogWarning("WWW " + url + ": " + e.Message);
            }
        }

        /// <summary>
        /// Always true, since the constructor has already blocked until the fetch ended, whereas
        /// Unity's WWW downloads in the background and is not done at first.
        /// </summary>
        public bool isDone { get { return true; } }
        public float progress { get { return 1f; } }

        public string text
        {
            get { return new UTF8Encoding(false).GetString(bytes).TrimStart('\uFEFF'); }
        }

        public Texture2D texture
        {
            get
            {
                if (bytes.Length == 0) return null;
                Texture2D result = new Texture2D(0, 0);
                result.LoadImage(bytes);
                return result;
            }
        }
    }
}
