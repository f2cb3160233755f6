// Stand-in for the CnControls package's on-screen buttons, written from the game's calls. The
// buttons are a device: the host presses and releases them.
using System.Collections.Generic;
using UnityEngine;

namespace CnControls
{
    public static class CnInputManager
    {
        static readonly Dictionary<string, int> pressed = new Dictionary<string, int>();

        public static void Press(string buttonName)
        {
            if (!pressed.ContainsKey(buttonName))
                pressed[buttonName] = Time.frameCount;
        }

        public static void Release(string buttonName)
        {
            pressed.Remove(buttonName);
        }

        public static bool GetButton(string buttonName)
        {
            return pressed.ContainsKey(buttonName);
        }

        /// <summary>True in the frame after the button was pressed.</summary>
        public static bool GetButtonDown(string buttonName)
        {
            int frame;
            return pressed.TryGetValue(buttonName, out frame) && frame == Time.frameCount - 1;
        }
    }
}
