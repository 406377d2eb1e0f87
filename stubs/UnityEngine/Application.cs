// Stand-in for UnityEngine.Application and RuntimePlatform (Unity 4): the desktop editor platform; data folders under
// StandIn.runFolder; levels loaded through StandIn.scenes at the end of the frame; Quit ends the player.
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, OSXWebPlayer = 3, OSXDashboardPlayer = 4, WindowsWebPlayer = 5,
        WindowsEditor = 7, IPhonePlayer = 8, Android = 11
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        internal static LogCallback logCallback;

        /// <summary>
        /// Fixed at WindowsEditor, and isEditor and isPlaying always give true, where Unity reports
        /// the real platform and play state.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.WindowsEditor; } }
        public static bool isEditor { get { return true; } }
        public static bool isPlaying { get { return true; } }
        public static int loadedLevel { get; private set; } = -1;
        public static string loadedLevelName { get; private set; } = "";
        public static bool isLoadingLevel { get { return StandIn.Loading; } }
        public static int levelCount { get { return StandIn.scenes.Count; } }
        public static int streamedBytes { get { return 0; } }

        public static string dataPath { get { return Folder("Data"); } }
        public static string persistentDataPath { get { return Folder("PersistentData"); } }
        public static string temporaryCachePath { get { return Folder("Temp"); } }

        static string Folder(string name)
        {
            string path = Path.Combine(StandIn.runFolder, name).Replace('\\', '/');
            Directory.CreateDirectory(path);
            return path;
        }

        public static void LoadLevel(int index) { StandIn.QueueLoad(index, false, null); }
        public static void LoadLevel(string name) { StandIn.QueueLoad(StandIn.SceneIndex(name), false, null); }
        public static void LoadLevelAdditive(int index) { StandIn.QueueLoad(index, true, null); }
        public static void LoadLevelAdditive(string name) { StandIn.QueueLoad(StandIn.SceneIndex(name), true, null); }

        public static AsyncOperation LoadLevelAsync(int index) { return Queue(index, false); }
        public static AsyncOperation LoadLevelAsync(string name) { return Queue(StandIn.SceneIndex(name), false); }
        public static AsyncOperation LoadLevelAdditiveAsync(int index) { return Queue(index, true); }
        public static AsyncOperation LoadLevelAdditiveAsync(string name) { return Queue(StandIn.SceneIndex(name), true); }

        static AsyncOperation Queue(int index, bool additive)
        {
            var op = new AsyncOperation();
            StandIn.QueueLoad(index, additive, op);
            return op;
        }

        /// <summary>
        /// Always true in this stub, where Unity gives false for a level not yet streamed or not in
        /// the build.
        /// </summary>
        public static bool CanStreamedLevelBeLoaded(int levelIndex) { return true; }
        public static bool CanStreamedLevelBeLoaded(string levelName) { return true; }

        /// <summary>
        /// Only logs the link in this stub, where Unity opens it.
        /// </summary>
        public static void OpenURL(string url) { Debug.Log("[Application.OpenURL] " + url); }

        /// <summary>
        /// Unity ignores Quit in the editor, yet this stub, whose isEditor is true, sends
        /// OnApplicationQuit, and does so only once.
        /// </summary>
        public static void Quit()
        {
            if (StandIn.quit) return;
            StandIn.quit = true;
            StandIn.SendToAll("OnApplicationQuit");
        }

        public static void RegisterLogCallback(LogCallback handler) { logCallback = handler; }

        internal static void SetLoaded(int index, string name)
        {
            loadedLevel = index;
            loadedLevelName = name;
        }
    }
}
