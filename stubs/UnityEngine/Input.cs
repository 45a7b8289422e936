// Stand-in for the Unity engine (not Unity's code): Input, read by the scripts and set by the host
// (the Set* calls stand in for the player's devices).
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        private static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        private static readonly HashSet<string> held = new HashSet<string>();
        private static readonly HashSet<string> down = new HashSet<string>();
        private static readonly HashSet<string> up = new HashSet<string>();

        public static Vector3 mousePosition { get; private set; } = new Vector3(Screen.width / 2f, Screen.height / 2f);

        public static bool anyKeyDown => down.Count > 0;

        public static float GetAxisRaw(string axisName) => axes.TryGetValue(axisName, out float value) ? value : 0;

        public static bool GetButtonDown(string buttonName) => down.Contains(buttonName);

        public static bool GetButtonUp(string buttonName) => up.Contains(buttonName);

        public static void SetAxisRaw(string axisName, float value) => axes[axisName] = value;

        /// <summary>A press or release gives a down or up edge for the next frame; the button is held between.</summary>
        public static void SetButton(string buttonName, bool pressed)
        {
            if (pressed ? held.Add(buttonName) : held.Remove(buttonName))
            {
                (pressed ? down : up).Add(buttonName);
            }
        }

        public static void SetMousePosition(Vector3 position) => mousePosition = position;

        internal static void ClearEdges()
        {
            down.Clear();
            up.Clear();
        }

        internal static void Clear()
        {
            ClearEdges();
            held.Clear();
            axes.Clear();
            mousePosition = new Vector3(Screen.width / 2f, Screen.height / 2f);
        }
    }
}
