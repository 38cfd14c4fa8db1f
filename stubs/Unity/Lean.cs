// Stand-in for the LeanTouch plug-in (namespace Lean): the touch gestures. There is no touch screen,
// so nothing raises the gestures. Written from the game's calls, not the plug-in's code.
using System;
using UnityEngine;

namespace Lean
{
    public class LeanTouch : MonoBehaviour
    {
#pragma warning disable 0067
        /// <summary>A two-finger pinch, with the scale of this frame's pinch (never raised: no touch screen).</summary>
        public static event Action<float> OnPinch;
#pragma warning restore 0067
    }
}
