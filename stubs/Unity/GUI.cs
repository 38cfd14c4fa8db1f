// Stand-in for the Unity engine (UnityEngine.GUI): the immediate-mode GUI of the developer scenes.
// The frame loop runs one OnGUI pass a frame; nothing is drawn, the texts drawn in the last pass are
// kept. There is no pointer or keyboard: the Player presses a button by its text through the internal
// hook below. Written from the game's calls, not Unity's code.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class GUI
    {
        private static List<KeyValuePair<string, string>> drawing = new List<KeyValuePair<string, string>>();
        private static List<KeyValuePair<string, string>> lastPass = new List<KeyValuePair<string, string>>();
        private static string pendingPress;
        private static bool pressed;

        /// <summary>True once, in the pass after the Player pressed a button with this text.</summary>
        public static bool Button(Rect position, string text)
        {
            Record("Button", text);
            if (pendingPress == null || pendingPress != text) return false;
            pendingPress = null;
            pressed = true;
            return true;
        }

        public static void Label(Rect position, string text) { Record("Label", text); }

        public static void Box(Rect position, string text) { Record("Box", text); }

        public static string TextField(Rect position, string text) { return TextField(position, text, -1); }

        /// <summary>Returns the text as it is (nothing is typed: there is no keyboard).</summary>
        public static string TextField(Rect position, string text, int maxLength)
        {
            Record("TextField", text);
            return text;
        }

        private static void Record(string kind, string text)
        {
            drawing.Add(new KeyValuePair<string, string>(kind, text ?? string.Empty));
        }

        /// <summary>One OnGUI pass over the live behaviours (called by the frame loop once a frame).</summary>
        internal static void Pass()
        {
            drawing = new List<KeyValuePair<string, string>>();
            FrameLoop.RunMessage("OnGUI");
            lastPass = drawing;
            pendingPress = null;
        }

        /// <summary>
        /// Presses the GUI button with this text: runs an OnGUI pass in which that button returns true
        /// once. False when no button with that text was drawn.
        /// </summary>
        internal static bool Press(string text)
        {
            pendingPress = text;
            pressed = false;
            Pass();
            return pressed;
        }


        /// <summary>What the last pass drew, in order: (Button|Label|Box|TextField, text).</summary>
        internal static KeyValuePair<string, string>[] Drawn() { return lastPass.ToArray(); }
    }
}
