// Stand-in for the Unity engine's Input (keyboard, mouse and pad), set by the host (own code, written from the game's calls).
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Axes, buttons and the mouse as the host sets them. A press or release between frames shows as
    /// Down or Up during the next frame only.
    /// </summary>
    public static class Input
    {
        private sealed class Button
        {
            internal bool Pressed;
            internal bool PendingDown;
            internal bool PendingUp;
            internal bool Down;
            internal bool Up;
        }

        private static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        private static readonly Dictionary<string, Button> buttons = new Dictionary<string, Button>();

        #region Host API

        public static void SetAxis(string name, float value) => axes[name] = value;

        public static void SetButton(string name, bool pressed) => Set(Get(name), pressed);

        public static void SetMouseButton(int button, bool pressed) => Set(Get("mouse " + button), pressed);

        public static void SetMousePosition(Vector3 p) => mousePosition = p;

        private static Button Get(string name)
        {
            if (!buttons.TryGetValue(name, out Button b))
            {
                buttons[name] = b = new Button();
            }
            return b;
        }

        private static void Set(Button b, bool pressed)
        {
            if (b.Pressed == pressed)
            {
                return;
            }
            b.Pressed = pressed;
            if (pressed)
            {
                b.PendingDown = true;
            }
            else
            {
                b.PendingUp = true;
            }
        }

        internal static void NextFrame()
        {
            foreach (Button b in buttons.Values)
            {
                b.Down = b.PendingDown;
                b.Up = b.PendingUp;
                b.PendingDown = b.PendingUp = false;
            }
        }

        internal static void Reset()
        {
            axes.Clear();
            buttons.Clear();
            mousePosition = Vector3.zero;
        }

        #endregion

        #region Unity API

        public static Vector3 mousePosition { get; private set; }

        /// <summary>
        /// An axis the host never set reads 0 in this stub; Unity throws an ArgumentException for
        /// an axis not defined in its input settings.
        /// </summary>
        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float v) ? v : 0;

        public static float GetAxisRaw(string axisName) => GetAxis(axisName);

        /// <summary>
        /// An unknown button is simply false here, whereas Unity throws for a button not set up in
        /// its input settings.
        /// </summary>
        public static bool GetButtonDown(string buttonName) => buttons.TryGetValue(buttonName, out Button b) && b.Down;

        public static bool GetButtonUp(string buttonName) => buttons.TryGetValue(buttonName, out Button b) && b.Up;

        public static bool GetMouseButtonDown(int button) => GetButtonDown("mouse " + button);

        #endregion
    }
}
