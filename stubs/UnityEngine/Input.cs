// Stands in for UnityEngine.Input: answers what the host told EngineHost (SetKey/SetButton/SetAxis).
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        // name -> whether it is down and the frame in which it last changed; absent = up.
        internal static readonly Dictionary<string, (bool down, int frame)> keys = new Dictionary<string, (bool, int)>();
        internal static readonly Dictionary<string, (bool down, int frame)> buttons = new Dictionary<string, (bool, int)>();
        internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        /// <summary>A change told between frames shows in the next frame.</summary>
        internal static void Set(string name, bool down, Dictionary<string, (bool down, int frame)> table)
        {
            bool was = table.TryGetValue(name, out var s) && s.down;
            if (was != down) table[name] = (down, Time.frameCount + 1);
        }
        private static bool Is(Dictionary<string, (bool down, int frame)> t, string n) => t.TryGetValue(n, out var s) && s.down && s.frame <= Time.frameCount;
        private static bool Went(Dictionary<string, (bool down, int frame)> t, string n, bool down) => t.TryGetValue(n, out var s) && s.down == down && s.frame == Time.frameCount;

        public static bool GetKey(KeyCode key) => Is(keys, key.ToString());
        public static bool GetKeyDown(KeyCode key) => Went(keys, key.ToString(), true);
        public static bool GetKeyUp(KeyCode key) => Went(keys, key.ToString(), false);
        /// <summary>
        /// Unity's default input settings bind further keys, such as Return to Submit and Space to
        /// Jump; only Cancel has a key here.
        /// </summary>
        public static bool GetButton(string buttonName) => Is(buttons, buttonName) || Is(keys, Key(buttonName));
        public static bool GetButtonDown(string buttonName) => Went(buttons, buttonName, true) || Went(keys, Key(buttonName), true);
        public static bool GetButtonUp(string buttonName) => Went(buttons, buttonName, false) || Went(keys, Key(buttonName), false);
        /// <summary>The key the default input settings bind to the button: Escape is "Cancel".</summary>
        private static string Key(string buttonName) => buttonName == "Cancel" ? nameof(KeyCode.Escape) : "";
        /// <summary>
        /// Axes take the set value at once: GetAxis has none of Unity's smoothing, and GetAxisRaw
        /// gives the same number.
        /// </summary>
        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out var v) ? v : 0f;
        public static float GetAxisRaw(string axisName) => GetAxis(axisName);
        public static bool anyKeyDown
        {
            get { foreach (var s in keys.Values) if (s.down && s.frame == Time.frameCount) return true; return false; }
        }
        /// <summary>The joysticks the host says are connected (none unless EngineHost.SetJoysticks).</summary>
        public static string[] GetJoystickNames() => (string[])joysticks.Clone();
        internal static string[] joysticks = new string[0];
        public static Vector3 mousePosition => Vector3.zero;
        public static int touchCount => 0;
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow,
        Menu = 319, Mouse0 = 323, Mouse1, Mouse2,
        JoystickButton0 = 330, JoystickButton1, JoystickButton2, JoystickButton3, JoystickButton4, JoystickButton5, JoystickButton6, JoystickButton7
    }
}
