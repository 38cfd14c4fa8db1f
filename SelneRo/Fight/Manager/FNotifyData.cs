/*
 * Holds one notification registration: the target object, a numeric notify id and its UnityEvent.
 * Clear removes the event's runtime listeners before dropping all three.
 */
using SelneRo.Fight.Enum;
using UnityEngine;
using UnityEngine.Events;
using ZStart.Core.Manager;

namespace SelneRo.Fight.Manager
{
    internal class FNotifyData<T>
    {
        public GameObject target = null;
        public int notify = 0;
        public UnityEvent<T> uEvent = null;

        public void Clear()
        {
            target = null;
            notify = 0;
            if (uEvent != null)
                uEvent.RemoveAllListeners();
            uEvent = null;
        }
    }
}
