// Stand-in for the LeanTouch plug-in (namespace Lean): the touch gestures. There is no touch screen,
// so nothing raises the gestures. Written from the game's calls, not the plug-in's code.
using System;
using UnityEngine;

namespace Lean
{
    public class LeanTouch : MonoBehaviour
    {
        /// <summary>A two-finger pinch, with the scale of this frame's pinch (never raised here).</summary>
        public static event Action<float> OnPinch;

        /// <summary>Raises a pinch (the Player and the tests stand in for the fingers).</summary>
        internal static void Pinch(float scale)
        {
            if (OnPinch != null) OnPinch(scale);
        }
    }
}
