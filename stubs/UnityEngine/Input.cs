// Stand-in for Unity's Input, fed by the host: a key or the mouse button (the touch) goes down one
// frame and up the next.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0,
        Escape = 27,
        D = 100, G = 103, S = 115,
        Mouse0 = 323
    }

    public static class Input
    {
        private static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> up = new HashSet<KeyCode>();
        private static readonly List<KeyCode> pressed = new List<KeyCode>();

        public static Vector3 mousePosition { get; private set; }

        // Not Unity's: what the host does for a key press or a touch at a screen point.
        public static void Press(KeyCode key)
        {
            pressed.Add(key);
        }

        public static void Touch(Vector3 position)
        {
            mousePosition = position;
            pressed.Add(KeyCode.Mouse0);
        }

        internal static void NextFrame()
        {
            down.Clear();
            up.Clear();
            up.UnionWith(held);
            held.Clear();
            foreach (KeyCode key in pressed)
            {
                down.Add(key);
                held.Add(key);
                up.Remove(key);
            }
            pressed.Clear();
        }

        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }
        public static bool GetMouseButton(int button) { return held.Contains(KeyCode.Mouse0 + button); }
        public static bool GetMouseButtonDown(int button) { return down.Contains(KeyCode.Mouse0 + button); }
        public static bool GetMouseButtonUp(int button) { return up.Contains(KeyCode.Mouse0 + button); }
    }
}
