// Stand-in for Unity: Time, Debug, Application, Resources (text assets from the Resources folder beside
// the running assembly; art as blank placeholders; prefabs are not written: the host's part registers the
// objects that Unity's build holds under their Resources paths, else they load as null), assets,
// attributes and LayerMask.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }

        public static float unscaledDeltaTime { get; internal set; }

        public static float time { get; internal set; }

        public static float unscaledTime { get; internal set; }

        public static int frameCount { get; internal set; }

        public static float timeScale { get; set; } = 1f;
    }

    public static class Debug
    {
        /// <summary>When false (the default), Log lines are dropped; warnings and errors always go to stderr.</summary>
        public static bool logToConsole;

        public static void Log(object message) { if (logToConsole) Console.WriteLine(message); }

        public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }
    }

    public enum RuntimePlatform
    {
        OSXEditor, OSXPlayer, WindowsPlayer, WindowsEditor, LinuxPlayer, LinuxEditor, Switch, XboxOne
    }

    public static class Application
    {
        private static string _persistentDataPath;

        /// <summary>A folder under the system temp folder unless set (tests point it elsewhere).</summary>
        public static string persistentDataPath
        {
            get { return _persistentDataPath ?? Path.Combine(Path.GetTempPath(), "Ganbare"); }
            set { _persistentDataPath = value; }
        }

        public static RuntimePlatform platform
        {
            // Gives the player value for the operating system running the process, never an editor
            // or console value as Unity can.
            get { return OperatingSystem.IsWindows() ? RuntimePlatform.WindowsPlayer : OperatingSystem.IsMacOS() ? RuntimePlatform.OSXPlayer : RuntimePlatform.LinuxPlayer; }
        }
    }

    public class TextAsset : Object
    {
        public byte[] bytes { get; internal set; }

        public string text { get { return System.Text.Encoding.UTF8.GetString(bytes); } }
    }

    public class Sprite : Object
    {
    }

    public class AudioClip : Object
    {
        public float length { get; set; }
    }

    public static class Resources
    {
        public static string root = Path.Combine(AppContext.BaseDirectory, "Resources");

        private static readonly Dictionary<string, Object> prefabs = new Dictionary<string, Object>();

        /// <summary>The host's part: the prefab that Unity's build holds at this Resources path.</summary>
        public static void Register(string path, Object prefab) { prefabs[path] = prefab; }

        internal static void Reset() { prefabs.Clear(); }

        public static Object Load(string path) { return Load(path, typeof(Object)); }

        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }

        public static Object Load(string path, Type type)
        {
            if (prefabs.TryGetValue(path, out Object prefab) && type.IsInstanceOfType(prefab)) return prefab;
            if (type == typeof(TextAsset) || type == typeof(Object))
            {
                string dir = Path.GetDirectoryName(Path.Combine(root, path));
                string file = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
                return file == null ? null : new TextAsset { name = path, bytes = File.ReadAllBytes(file) };
            }
            if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type)) return null;
            // Any other asset type, such as Sprite or AudioClip, loads as a new blank object even
            // when no file exists at the path, unlike Unity, which returns null.
            var placeholder = (Object)Activator.CreateInstance(type, true);
            placeholder.name = Path.GetFileName(path);
            return placeholder;
        }

        /// <summary>
        /// Does nothing in this stub. Unity frees the asset's memory.
        /// </summary>
        public static void UnloadAsset(Object assetToUnload) { }
    }

    public struct LayerMask
    {
        public int value;

        public static implicit operator int(LayerMask mask) { return mask.value; }

        public static implicit operator LayerMask(int value) { return new LayerMask { value = value }; }

        private static readonly string[] layers = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "BoardLayer" };

        /// <summary>
        /// The layer names are fixed in this stub, while Unity reads the project's layer settings.
        /// </summary>
        public static int NameToLayer(string layerName) { return Array.IndexOf(layers, layerName); }

    }

    [AttributeUsage(AttributeTargets.All)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.All)]
    public sealed class HideInInspector : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public sealed class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public readonly Type requiredType;

        public RequireComponent(Type requiredComponent) { requiredType = requiredComponent; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute
    {
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        private static string pending;
        private static Scene active;

        /// <summary>Raised when a scene has been loaded (after the objects of the last one were destroyed).</summary>
        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() { return active; }

        /// <summary>As in Unity, the scene is loaded at the start of the next frame.</summary>
        public static void LoadScene(string sceneName) { pending = sceneName; }

        internal static void Reset()
        {
            pending = null;
            active = default(Scene);
        }

        internal static void LoadPendingScene()
        {
            if (pending == null) return;
            string name = pending;
            pending = null;
            foreach (GameObject go in Host.gameObjects.ToArray())
            {
                if (!go.destroyed && go.transform.parent == null && !go.keptOnLoad) Host.DestroyNow(go);
            }
            active = new Scene { name = name };
            sceneLoaded?.Invoke(active, LoadSceneMode.Single);
        }
    }

    public enum LoadSceneMode { Single, Additive }
}
