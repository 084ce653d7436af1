// Part of the stand-in for the Unity engine: the application as the desktop host plays it (the editor),
// plus RunFrame, the frame driver the host calls (the one member Unity does not have).
using System;
using System.IO;
using System.Net.NetworkInformation;

namespace UnityEngine
{
    public sealed class Application
    {
        public static bool isEditor
        {
            get { return true; }
        }

        public static RuntimePlatform platform
        {
            get { return RuntimePlatform.WindowsEditor; }
        }

        public static bool isWebPlayer
        {
            get { return false; }
        }

        public static bool genuine
        {
            get { return true; }
        }

        public static NetworkReachability internetReachability
        {
            get { return NetworkInterface.GetIsNetworkAvailable() ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable; }
        }

        // "<current directory>/Assets".
        public static string dataPath
        {
            get { return Path.GetFullPath("Assets").Replace('\\', '/'); }
        }

        public static string streamingAssetsPath
        {
            get { return dataPath + "/StreamingAssets"; }
        }

        // The folder named by the environment variable PERSISTENT_DATA_PATH, else "<current directory>/PersistentData"; created when missing.
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(path))
                {
                    path = Path.GetFullPath("PersistentData");
                }
                Directory.CreateDirectory(path);
                return path.Replace('\\', '/');
            }
        }

        // Kept for the host to read; the host decides the pace of RunFrame.
        public static int targetFrameRate { get; set; } = -1;

        public static bool runInBackground { get; set; }

        // Sends OnApplicationQuit to the scripts of the active objects, then ends the process.
        public static void Quit()
        {
            FrameLoop.QuitAll();
            Environment.Exit(0);
        }

        public static void OpenURL(string url)
        {
            Debug.Log("Application.OpenURL: " + url);
        }

        public static void ExternalCall(string functionName, params object[] args)
        {
            Debug.Log("Application.ExternalCall: " + functionName + "(" + string.Join(", ", args) + ")");
        }

        // Steps one frame: advances Time by deltaTime (scaled by Time.timeScale), completes finished WWW requests,
        // runs Start, FixedUpdate, Update, due invokes, coroutines, LateUpdate, end-of-frame coroutines, then the deferred Destroys.
        public static void RunFrame(float deltaTime)
        {
            FrameLoop.Run(deltaTime);
        }
    }
}
