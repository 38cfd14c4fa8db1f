using UnityEngine;

namespace ZStart.Core
{
    /// <summary>
    /// Base of the UI behaviours.
    /// </summary>
    public class ZUIBehaviour : ZBehaviourBase
    {
        protected virtual void OnEnable()
        {
        }

        protected virtual void OnDisable()
        {
        }
    }
}
