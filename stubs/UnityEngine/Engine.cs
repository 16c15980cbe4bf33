// A stand-in for the Unity engine: time, input, the application, logging, resources and the attributes.
using System;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale = 1;
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static int frameCount { get; internal set; }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public enum KeyCode { Escape = 27 }

    public static class Input
    {
        /// <summary>
        /// Sees only keys given to Host.Press before the current frame, unlike Unity, which reads
        /// the input device.
        /// </summary>
        public static bool GetKeyDown(KeyCode key) => Host.down.Contains(key);
    }

    public static class Application
    {
        public static event Action quitting;

        /// <summary>
        /// Only raises quitting and returns; in a Unity player, Quit closes the application.
        /// </summary>
        public static void Quit() => quitting?.Invoke();

        internal static void Clear() => quitting = null;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);

        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    public class Sprite : Object { }

    public static class Resources
    {
        // A file under Assets/Resources beside the program, else a GameObject under the inactive root object "Resources".
        public static T Load<T>(string path) where T : Object
        {
            var folder = Path.Combine(AppContext.BaseDirectory, "Assets", "Resources", Path.GetDirectoryName(path));
            var file = Directory.Exists(folder) ? Directory.GetFiles(folder, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
            var name = Path.GetFileNameWithoutExtension(file);
            Object found = file == null ? Prefab(path)
                : file.EndsWith(".png") ? new Sprite { name = name }
                : new TextAsset { name = name, text = File.ReadAllText(file) };
            return found as T ?? (found as GameObject)?.GetComponent<T>();
        }

        public static Object Load(string path) => Load<Object>(path);

        static GameObject Prefab(string path)
        {
            var found = Host.roots.FirstOrDefault(t => t.gameObject.name == "Resources" && !t.gameObject.activeSelf);
            foreach (var part in path.Split('/')) found = found?.children.FirstOrDefault(t => t.gameObject.name == part);
            return found?.gameObject;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute { }
}
