// Stand-in of the Unity engine: Input and KeyCode. The host presses keys and taps the screen for
// one frame (Engine.PressKey, Engine.Tap); the state is cleared at the end of the frame.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        internal static readonly HashSet<string> keysDown = new HashSet<string>();
        internal static bool mouseDown;
        internal static Vector3 mousePos;

        public static bool GetKeyDown(string name)
        {
            return keysDown.Contains(name.ToLowerInvariant());
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return keysDown.Contains(key.ToString().ToLowerInvariant());
        }

        public static bool GetMouseButtonDown(int button)
        {
            return button == 0 && mouseDown;
        }

        public static bool GetMouseButton(int button)
        {
            return button == 0 && mouseDown;
        }

        /// <summary>The last tapped screen pixel (z 0).</summary>
        public static Vector3 mousePosition
        {
            get { return mousePos; }
        }

        internal static void Clear()
        {
            keysDown.Clear();
            mouseDown = false;
        }
    }

    public enum KeyCode
    {
        Escape = 27,
        Space = 32,
    }
}
