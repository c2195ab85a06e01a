// Stand-in for the Unity engine (UnityEngine.Application, Screen, SystemInfo and other small statics): plain headless version for running the game's scripts.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        Android = 11
    }

    public static class Application
    {
        internal static readonly List<(string name, string[] views)> scenes = new List<(string, string[])>();
        static string pendingLoad;
        static string pendingAsyncName;
        static AsyncOperation pendingAsync;

        /// <summary>
        /// Always Android here, whatever machine runs it; Unity reports the platform the player is
        /// actually running on.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }

        // The folder named by GAME_DATA_PATH, or "savedata" under the current directory.
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
                if (string.IsNullOrEmpty(path))
                {
                    path = Path.Combine(Directory.GetCurrentDirectory(), "savedata");
                }
                Directory.CreateDirectory(path);
                return path;
            }
        }

        // Loaded at the end of the current frame (called between frames: as the next frame starts).
        public static void LoadLevel(string name)
        {
            pendingLoad = name;
        }

        // Loaded at the start of the next frame; the operation is done from then on.
        public static AsyncOperation LoadLevelAsync(string name)
        {
            pendingAsync = new AsyncOperation();
            pendingAsyncName = name;
            return pendingAsync;
        }

        internal static void LoadPending()
        {
            string name = pendingLoad;
            pendingLoad = null;
            if (name != null)
            {
                Load(name);
            }
        }

        internal static void LoadPendingAsync()
        {
            AsyncOperation op = pendingAsync;
            pendingAsync = null;
            if (op != null)
            {
                Load(pendingAsyncName);
                op.done = true;
            }
        }

        internal static void Load(string name)
        {
            int index = scenes.FindIndex(s => s.name == name);
            if (index < 0)
            {
                Debug.LogError("Level '" + name + "' couldn't be loaded because it has not been added to the build settings.");
                return;
            }
            foreach (GameObject go in Engine.SceneObjects())
            {
                if (go.tr.par == null && !go.keep)
                {
                    Engine.DestroyNow(go);
                }
            }
            List<GameObject> roots = new List<GameObject>();
            foreach (string view in scenes[index].views)
            {
                GameObject prefab = Resources.Load(view) as GameObject;
                if (prefab == null)
                {
                    Debug.LogError("Scene " + name + ": no view " + view);
                    continue;
                }
                roots.Add(Engine.Clone(prefab, new Dictionary<Object, Object>()));
            }
            Engine.AddToScene(roots.ToArray());
        }

        internal static void Reset()
        {
            scenes.Clear();
            pendingLoad = null;
            pendingAsync = null;
        }

        public static void Quit()
        {
            EngineHost.quit = true;
        }
    }

    public static class Screen
    {
        /// <summary>
        /// Width and height are fixed at 1280 by 720 here, so the camera aspect is always 16:9;
        /// Unity reports the real window or display size.
        /// </summary>
        public static int width { get { return 1280; } }
        public static int height { get { return 720; } }
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public static class SystemInfo
    {
        /// <summary>
        /// Always true here; Unity answers from the actual graphics hardware.
        /// </summary>
        public static bool supportsImageEffects { get { return true; } }
    }

    public static class RenderSettings
    {
        public static Color ambientLight = new Color(0.2f, 0.2f, 0.2f, 1f);
    }

    // No OnGUI pass runs headless; drawing does nothing.
    public static class GUI
    {
        public static Color color = Color.white;

        public static void DrawTexture(Rect position, Texture image)
        {
        }
    }
}
