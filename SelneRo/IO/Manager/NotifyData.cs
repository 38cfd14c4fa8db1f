/*
 * Holds one notification registration: a target object, an IONotifyType value stored as int, and a
 * UnityEvent. Clear strips the event's listeners before nulling it and resets target and notify.
 */
using SelneRo.IO.Enum;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
namespace SelneRo.IO.Manager
{
    #region Class：通知数据
    internal class NotifyData
    {
        public void Clear()
        {
            target = null;
            notify = (int)IONotifyType.None;
            if (this.uEvent != null)
                this.uEvent.RemoveAllListeners();
            this.uEvent = null;
        }
        public GameObject target = null;
        public int notify = (int)IONotifyType.None;
        public UnityEvent<object> uEvent = null;
    }
    #endregion
}
