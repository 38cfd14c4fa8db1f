using UnityEngine;

namespace ZStart.Core
{
    /// <summary>
    /// Base of the UI behaviours.
    /// </summary>
    public class ZUIBehaviour : ZBehaviourBase
    {
        /// <summary>
        /// Makes this the selected object of the event system. The stand-in has no event system, so
        /// nothing else follows the selection.
        /// </summary>
        public void Select()
        {
        }

        protected virtual void OnEnable()
        {
        }

        protected virtual void OnDisable()
        {
        }
    }
}
