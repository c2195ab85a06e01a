// Stand-in for the Unity engine (UnityEngine.Input, Touch, TouchPhase): plain headless version for running the game's scripts.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase
    {
        Began = 0,
        Moved = 1,
        Stationary = 2,
        Ended = 3,
        Canceled = 4
    }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public float deltaTime { get; set; }
        public int tapCount { get; set; }
        public TouchPhase phase { get; set; }
    }

    // The host feeds keys, one touch and axes (SetKey, SetTouch, ClearTouches, SetAxis). Key down/up edges
    // last one frame; after each frame a touch that began or moved is stationary and an ended one is gone.
    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> up = new HashSet<KeyCode>();
        static readonly List<Touch> touchList = new List<Touch>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static Vector3 lastPosition;


        public static bool GetKey(KeyCode key) { return held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }
        public static Vector3 mousePosition { get { return lastPosition; } }
        public static int touchCount { get { return touchList.Count; } }
        public static Touch[] touches { get { return touchList.ToArray(); } }

        public static Touch GetTouch(int index)
        {
            return touchList[index];
        }

        public static float GetAxis(string axisName)
        {
            float v;
            return axes.TryGetValue(axisName, out v) ? v : 0f;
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

        // One finger (id 0): sets its position, movement since the last frame and phase.
        public static void SetTouch(Vector2 position, Vector2 delta, TouchPhase phase)
        {
            touchList.Clear();
            touchList.Add(new Touch { fingerId = 0, position = position, deltaPosition = delta, deltaTime = Time.unscaledDeltaTime, tapCount = 1, phase = phase });
            lastPosition = position;
        }

        public static void ClearTouches()
        {
            touchList.Clear();
        }

        // The value stays until set again.
        public static void SetAxis(string axisName, float value)
        {
            axes[axisName] = value;
        }

        internal static void EndFrame()
        {
            down.Clear();
            up.Clear();
            for (int i = touchList.Count - 1; i >= 0; i--)
            {
                Touch t = touchList[i];
                if (t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled)
                {
                    touchList.RemoveAt(i);
                    continue;
                }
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
            axes.Clear();
            lastPosition = Vector3.zero;
        }
    }
}
