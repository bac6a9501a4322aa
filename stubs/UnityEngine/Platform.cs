// Stand-in for Unity's platform layer: Application, Time, Screen, Debug, Handheld, Android Java bridge, Social, SceneManager, Assert, attributes.
using System;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        IPhonePlayer = 8, Android = 11, LinuxPlayer = 13
    }

    public static class Application
    {
        public static bool isEditor { get { return false; } }
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }

        /// <summary>Set by Quit(); the host reads it.</summary>
        public static bool quitRequested;

        /// <summary>The last url passed to OpenURL.</summary>
        public static string lastOpenedURL;

        /// <summary>The folder named by GAME_DATA, else ./data (absolute, created).</summary>
        public static string persistentDataPath
        {
            get
            {
                string p = Environment.GetEnvironmentVariable("GAME_DATA");
                p = Path.GetFullPath(string.IsNullOrEmpty(p) ? "./data" : p);
                Directory.CreateDirectory(p);
                return p;
            }
        }

        public static void OpenURL(string url)
        {
            lastOpenedURL = url;
            Console.Error.WriteLine("[OpenURL] " + url);
        }

        public static void Quit() { quitRequested = true; }
    }

    public static class Time
    {
        internal static int s_frames;   // frames completed

        public static float deltaTime { get { return 1f / 30f; } }
        public static float time { get { return (float)(s_frames / 30.0); } }
    }

    public static class Screen
    {
        public static int width { get { return 720; } }
        public static int height { get { return 1280; } }
    }

    // Logs go to standard error so standard output stays the host's.
    public static class Debug
    {
        public static void Log(object message) { Console.Error.WriteLine(Text(message)); }
        public static void LogError(object message) { Console.Error.WriteLine("Error: " + Text(message)); }
        public static void LogException(Exception e) { Console.Error.WriteLine("Exception: " + e); }

        static string Text(object m) { return m == null ? "Null" : m.ToString(); }
    }

    public enum FullScreenMovieControlMode { CancelOnInput = 2 }

    // No movie is played.
    public static class Handheld
    {
        public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode) { return false; }
    }

    // There is no Java side: calls do nothing and return harmless values (a dummy object, "", 0).
    public class AndroidJavaObject : IDisposable
    {
        public AndroidJavaObject(string className, params object[] args) { }

        static T Dummy<T>()
        {
            if (typeof(T) == typeof(AndroidJavaObject)) return (T)(object)new AndroidJavaObject("java.lang.Object");
            if (typeof(T) == typeof(AndroidJavaClass)) return (T)(object)new AndroidJavaClass("java.lang.Object");
            if (typeof(T) == typeof(string)) return (T)(object)"";
            return default(T);
        }

        public void Call(string methodName, params object[] args) { }
        public T Call<T>(string methodName, params object[] args) { return Dummy<T>(); }
        public T CallStatic<T>(string methodName, params object[] args) { return Dummy<T>(); }
        public T Get<T>(string fieldName) { return Dummy<T>(); }
        public T GetStatic<T>(string fieldName) { return Dummy<T>(); }
        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }

    public static class Social
    {
        static SocialPlatforms.ILocalUser user = new SocialPlatforms.LocalUserStub();
        public static SocialPlatforms.ILocalUser localUser { get { return user; } }
    }

    // ---- attributes ----

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
}

namespace UnityEngine.SocialPlatforms
{
    public interface IUserProfile
    {
        string id { get; }
    }

    public interface ILocalUser : IUserProfile
    {
    }

    // Nobody is signed in.
    internal sealed class LocalUserStub : ILocalUser
    {
        public string id { get { return ""; } }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get { return "Main"; } }
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene() { return new Scene(); }

        // Reloading asks the host for a restart (EngineLoop.OnSceneReload) at the end of the frame.
        public static void LoadScene(string sceneName) { EngineLoop.RequestReload(); }
    }
}

namespace UnityEngine.Assertions
{
    public static class Assert
    {
        public static bool raiseExceptions = true;
    }
}

// Namespaces the game only imports. A namespace reaches another assembly only through a type in it,
// so each holds one empty internal class.
namespace UnityEngine.UI { internal static class NamespaceMarker { } }
namespace UnityEngine.Events { internal static class NamespaceMarker { } }
namespace UnityEngine.EventSystems { internal static class NamespaceMarker { } }
namespace UnityEngine.Purchasing { internal static class NamespaceMarker { } }
namespace UnityEngine.Advertisements { internal static class NamespaceMarker { } }
