using UnityEngine;
using UnityEngine.EventSystems;

namespace ZStart.Core.Util
{
    public static class MathUtil
    {
        /// <summary>
        /// The main direction of a swipe from one point to another; None for a move under 10.
        /// </summary>
        public static MoveDirection GetDirection(Vector2 from, Vector2 to)
        {
            Vector2 delta = to - from;
            if (delta.magnitude < 10f) return MoveDirection.None;
            if (Mathf.Abs(delta.x) >= Mathf.Abs(delta.y)) return delta.x > 0 ? MoveDirection.Right : MoveDirection.Left;
            return delta.y > 0 ? MoveDirection.Up : MoveDirection.Down;
        }
    }
}
