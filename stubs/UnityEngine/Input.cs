// Part of the stand-in for the Unity engine: input, set by the host each frame.
namespace UnityEngine
{
    /// <summary>
    /// Only a few of Unity's key codes, at Unity's numeric values.
    /// </summary>
    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276,
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public TouchPhase phase { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
    }

    public static class Input
    {
        static readonly bool[] held = new bool[3], down = new bool[3], up = new bool[3];
        static readonly System.Collections.Generic.HashSet<KeyCode> keysDown = new System.Collections.Generic.HashSet<KeyCode>();
        static readonly Touch[] noTouches = new Touch[0];

        public static Vector3 mousePosition { get; set; }

        // A change of state raises Down or Up for the current frame.
        public static void SetMouseButton(int button, bool isHeld)
        {
            if (held[button] == isHeld) return;
            held[button] = isHeld;
            if (isHeld) down[button] = true; else up[button] = true;
        }

        public static void PressKey(KeyCode key) { keysDown.Add(key); }

        // End of frame: per-frame flags are cleared.
        public static void NextFrame()
        {
            System.Array.Clear(down, 0, 3);
            System.Array.Clear(up, 0, 3);
            keysDown.Clear();
        }

        public static bool GetMouseButton(int button) => held[button];
        public static bool GetMouseButtonDown(int button) => down[button];
        public static bool GetMouseButtonUp(int button) => up[button];
        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);

        /// <summary>
        /// Fixed at 0 here, unlike Unity, which counts the device's current touches.
        /// </summary>
        public static int touchCount => 0;
        public static Touch GetTouch(int index) => noTouches[index];
    }
}
