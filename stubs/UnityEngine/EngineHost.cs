// Stand-in for the Unity engine (the player that owns scenes and frames): stand-in extra through which the host and tests drive the engine.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class EngineHost
    {
        // Folder of the view files.
        public static string resourcesRoot = Path.Combine(AppContext.BaseDirectory, "Resources");

        // Set by Application.Quit().
        public static bool quit;

        // Every Debug.LogError message and logged exception since the last Reset.
        public static readonly List<string> errors = new List<string>();

        // Destroys everything (DontDestroyOnLoad objects too) and clears time, input, the scene table and caches.
        public static void Reset()
        {
            Engine.Clear();
            Application.Reset();
            Resources.Clear();
            Time.Reset();
            Input.Reset();
            Physics.Reset();
            AudioListener.volume = 1f;
            RenderSettings.ambientLight = new Color(0.2f, 0.2f, 0.2f, 1f);
            Screen.sleepTimeout = SleepTimeout.SystemSetting;
            quit = false;
            errors.Clear();
        }

        // A scene is the root objects built from these views, in order.
        public static void AddScene(string name, params string[] viewPaths)
        {
            Application.scenes.RemoveAll(s => s.name == name);
            Application.scenes.Add((name, viewPaths));
        }

        // Loads at once, as Application.LoadLevel does at the end of a frame.
        public static void LoadScene(string name)
        {
            Application.Load(name);
        }

        // One frame: a fixed step of 1/30 s of unscaled time.
        public static void Frame()
        {
            Engine.Frame();
        }

        public static void Run(float seconds)
        {
            int frames = (int)Math.Ceiling(seconds / Engine.Step - 1e-3);
            for (int i = 0; i < frames; i++)
            {
                Frame();
            }
        }

        public static GameObject[] Roots()
        {
            return Array.FindAll(Engine.SceneObjects(), g => g.tr.par == null);
        }
    }
}
