// Stands in for Unity's Input. The host sets the state (the sim* members and PressKey) between frames; presses and
// releases (GetMouseButtonDown/Up, GetKeyDown) are the changes since the previous frame.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        // ---- Set by the host -----------------------------------------------------------------------------------

        // The touches of the coming frames, with their phases (Began, Moved, Ended...), as the host sets them.
        public static List<Touch> simTouches = new List<Touch>();
        // Left, right and middle mouse buttons held.
        public static bool[] simMouseButtons = new bool[3];
        public static Vector3 simMousePosition;
        public static Vector3 simAcceleration;

        private static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>();   // pressed for the next frame
        private static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        private static readonly bool[] mouseBefore = new bool[3];
        private static readonly bool[] mouseDown = new bool[3];
        private static readonly bool[] mouseUp = new bool[3];

        // The key goes down in the next frame (GetKeyDown).
        public static void PressKey(KeyCode key) => pressed.Add(key);

        // ---- Read by the scripts -------------------------------------------------------------------------------

        public static int touchCount => simTouches.Count;
        public static Touch[] touches => simTouches.ToArray();

        public static Vector3 mousePosition => simMousePosition;
        public static Vector3 acceleration => simAcceleration;

        public static bool GetMouseButton(int button) => simMouseButtons[button];
        public static bool GetMouseButtonDown(int button) => mouseDown[button];
        public static bool GetMouseButtonUp(int button) => mouseUp[button];

        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);

        // ---- Frame edges (called by Player.Frame) --------------------------------------------------------------

        internal static void BeginFrame()
        {
            for (int i = 0; i < 3; i++)
            {
                mouseDown[i] = simMouseButtons[i] && !mouseBefore[i];
                mouseUp[i] = !simMouseButtons[i] && mouseBefore[i];
                mouseBefore[i] = simMouseButtons[i];
            }
            keysDown.UnionWith(pressed);
            pressed.Clear();
        }

        internal static void EndFrame()
        {
            for (int i = 0; i < 3; i++)
            {
                mouseDown[i] = false;
                mouseUp[i] = false;
            }
            keysDown.Clear();
        }

        internal static void Reset()
        {
            simTouches.Clear();
            simMouseButtons = new bool[3];
            simMousePosition = default;
            simAcceleration = default;
            pressed.Clear();
            EndFrame();
            for (int i = 0; i < 3; i++)
            {
                mouseBefore[i] = false;
            }
        }
    }
}
