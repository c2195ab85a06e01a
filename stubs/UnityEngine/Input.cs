// Stand-in for the Unity engine (UnityEngine.Input, Touch, TouchPhase): plain headless version for running the game's scripts.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase
    {
        Began = 0,
        Moved = 1,
        Stationary = 2
    }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
    }

    // The host feeds keys and one touch (SetKey, SetTouch, ClearTouches); no axis moves. Key down/up edges
    // last one frame; after each frame a touch that began or moved is stationary.
    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> up = new HashSet<KeyCode>();
        static readonly List<Touch> touchList = new List<Touch>();

        public static bool GetKey(KeyCode key) { return held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }
        public static int touchCount { get { return touchList.Count; } }

        public static Touch GetTouch(int index)
        {
            return touchList[index];
        }

        public static float GetAxis(string axisName)
        {
            return 0f;
        }

        public static void SetKey(KeyCode key, bool isDown)
        {
            if (isDown && held.Add(key))
            {
                down.Add(key);
            }
            else if (!isDown && held.Remove(key))
            {
                up.Add(key);
            }
        }

        // One finger: sets its position, movement since the last frame and phase.
        public static void SetTouch(Vector2 position, Vector2 delta, TouchPhase phase)
        {
            touchList.Clear();
            touchList.Add(new Touch { position = position, deltaPosition = delta, phase = phase });
        }

        public static void ClearTouches()
        {
            touchList.Clear();
        }

        internal static void EndFrame()
        {
            down.Clear();
            up.Clear();
            for (int i = touchList.Count - 1; i >= 0; i--)
            {
                Touch t = touchList[i];
                t.phase = TouchPhase.Stationary;
                t.deltaPosition = Vector2.zero;
                touchList[i] = t;
            }
        }

        internal static void Reset()
        {
            held.Clear();
            down.Clear();
            up.Clear();
            touchList.Clear();
        }
    }
}
