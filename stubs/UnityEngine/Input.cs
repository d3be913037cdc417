// Stand-in for the Unity engine: Input (mouse and keys), set by the console player one frame at a time.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12, F13, F14, F15
    }

    public static class Input
    {
        static Vector3 mouse;
        /// <summary>
        /// Only mouse buttons 0 to 2 exist here, so a higher index throws IndexOutOfRangeException;
        /// Unity accepts further button indices.
        /// </summary>
        static readonly bool[] held = new bool[3], down = new bool[3], up = new bool[3];
        static readonly HashSet<KeyCode> keysHeld = new HashSet<KeyCode>(), keysDown = new HashSet<KeyCode>(), keysUp = new HashSet<KeyCode>();

        public static Vector3 mousePosition { get { return mouse; } }

        public static bool GetMouseButton(int button) { return held[button]; }
        public static bool GetMouseButtonDown(int button) { return down[button]; }
        public static bool GetMouseButtonUp(int button) { return up[button]; }

        public static bool GetKey(KeyCode key) { return keysHeld.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return keysUp.Contains(key); }

        internal static void SetMouse(Vector3 screenPosition) { mouse = screenPosition; }

        internal static void Press(int button) { held[button] = true; down[button] = true; }
        internal static void Release(int button) { held[button] = false; up[button] = true; }

        internal static void PressKey(KeyCode key) { keysHeld.Add(key); keysDown.Add(key); }
        internal static void ReleaseKey(KeyCode key) { keysHeld.Remove(key); keysUp.Add(key); }

        /// <summary>Clears the one-frame edges (down, up) at the end of a frame.</summary>
        internal static void EndFrame()
        {
            for (int i = 0; i < 3; i++) down[i] = up[i] = false;
            keysDown.Clear();
            keysUp.Clear();
        }

        internal static void Reset()
        {
            EndFrame();
            for (int i = 0; i < 3; i++) held[i] = false;
            keysHeld.Clear();
            mouse = Vector3.zero;
        }
    }
}
