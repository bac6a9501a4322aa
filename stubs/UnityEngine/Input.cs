// Stand-in for Unity's Input: the host sets presses, keys and holds that show for one frame (or while held).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase { Began = 0 }

    public struct Touch
    {
        public Vector2 position;
        public TouchPhase phase;
        public int tapCount;
    }

    public enum KeyCode
    {
        Escape = 27, Space = 32,
        Alpha1 = 49, Alpha2 = 50, Alpha3 = 51, Alpha4 = 52, Alpha5 = 53, Alpha6 = 54,
        A = 97, D = 100, M = 109,
        R = 114,
        RightArrow = 275, LeftArrow = 276
    }

    public static class Input
    {
        static HashSet<KeyCode> keysHeld = new HashSet<KeyCode>(), keysDown = new HashSet<KeyCode>(), keysUp = new HashSet<KeyCode>();
        static HashSet<KeyCode> pendingKeys = new HashSet<KeyCode>(), releaseKeys = new HashSet<KeyCode>();
        // A press is down for one frame only, so the button is held exactly while it is down.
        static bool mouseDown;
        static bool pendingPress;
        static Vector2 pressPos;
        static Touch[] current = new Touch[0];

        public static Vector3 mousePosition { get; private set; }

        /// <summary>
        /// A key counts as held only on the frame it goes down, since the next NextFrame releases
        /// it, unlike Unity, where GetKey stays true while the key is held.
        /// </summary>
        public static bool GetKey(KeyCode k) { return keysHeld.Contains(k); }
        public static bool GetKeyDown(KeyCode k) { return keysDown.Contains(k); }
        public static bool GetKeyUp(KeyCode k) { return keysUp.Contains(k); }

        /// <summary>
        /// Only button 0 is ever reported, and a press lasts one frame, so this gives the same
        /// answers as GetMouseButtonDown.
        /// </summary>
        public static bool GetMouseButton(int button) { return button == 0 && mouseDown; }
        public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }

        public static int touchCount { get { return current.Length; } }
        public static Touch GetTouch(int index) { return current[index]; }

        internal static void Press(Vector2 p) { pendingPress = true; pressPos = p; }
        internal static void PressKey(KeyCode k) { pendingKeys.Add(k); }

        internal static void Clear()
        {
            keysHeld.Clear(); keysDown.Clear(); keysUp.Clear(); pendingKeys.Clear(); releaseKeys.Clear();
            mouseDown = pendingPress = false;
            current = new Touch[0];
            mousePosition = Vector3.zero;
        }

        // Called at the start of each frame.
        internal static void NextFrame()
        {
            keysDown.Clear();
            keysUp.Clear();
            foreach (KeyCode k in releaseKeys) { keysHeld.Remove(k); keysUp.Add(k); }
            releaseKeys.Clear();
            foreach (KeyCode k in pendingKeys) { keysDown.Add(k); keysHeld.Add(k); releaseKeys.Add(k); }
            pendingKeys.Clear();

            mouseDown = pendingPress;
            if (pendingPress)
            {
                pendingPress = false;
                mousePosition = pressPos;
                current = new Touch[] { MakeTouch(TouchPhase.Began) };
            }
            else
                current = new Touch[0];
        }

        static Touch MakeTouch(TouchPhase phase)
        {
            Touch t = new Touch();
            t.position = mousePosition;
            t.phase = phase;
            t.tapCount = 1;
            return t;
        }
    }
}
