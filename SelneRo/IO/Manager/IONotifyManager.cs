/*
 * Keeps a process-wide registry of callbacks keyed by an integer notification id, holding one
 * event per target GameObject under each id. The static methods cast an IONotifyType to int and
 * forward to a lazily created private instance. AddListener registers an action, RemoveListener
 * drops either one target or the whole id, and SendNotify invokes every registered event whose
 * target still exists and is active in the hierarchy.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using SelneRo.IO.Enum;

namespace SelneRo.IO.Manager
{
    /// <summary>
    /// I/O模块通知事件管理器
    /// </summary>
    public class IONotifyManager
    {
        #region 单例
        /// <summary>
        /// Created on the first read of Instance; the static methods below all go through that
        /// getter.
        /// </summary>
        private static IONotifyManager _instance = null;

        private IONotifyManager()
        {
            notifyDic = new Dictionary<int, List<NotifyData>>();
        }
        private static IONotifyManager Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new IONotifyManager();
                }
                return _instance;
            }
        }
        #endregion

        #region 数据及方法


        /// <summary>
        /// Maps a notification id to its entries; AddNotify keeps at most one NotifyData per target
        /// within each list.
        /// </summary>
        private Dictionary<int, List<NotifyData>> notifyDic;


        public void AddNotify(int notify, GameObject target, UnityAction<object> action)
        {
            List<NotifyData> notifyList = null;
            if (notifyDic.ContainsKey(notify))
            {
                notifyList = notifyDic[notify];
                for (int i = 0; i < notifyList.Count; i++)
                {
                    // Reuses the target's existing event. Removing the action before adding it
                    // means registering the same action twice leaves it attached once.
                    if (notifyList[i].target == target)
                    {
                        notifyList[i].uEvent.RemoveListener(action);
                        notifyList[i].uEvent.AddListener(action);
                        return;
                    }
                }
                // The id exists but this target is not listed yet, so it gets its own event.
                NotifyData data = new NotifyData();
                data.target = target;
                data.notify = notify;
                data.uEvent = new NotifyEvent<object>();
                data.uEvent.AddListener(action);
                notifyList.Add(data);
            }
            else
            {
                notifyList = new List<NotifyData>();
                NotifyData data = new NotifyData();
                data.target = target;
                data.notify = notify;
                data.uEvent = new NotifyEvent<object>();
                data.uEvent.AddListener(action);
                notifyList.Add(data);
                notifyDic.Add(notify, notifyList);
            }
        }

        public void RemoveNotify(int notify, GameObject target)
        {
            if (notifyDic.ContainsKey(notify))
            {
                List<NotifyData> notifyList = notifyDic[notify];
                for (int i = 0; i < notifyList.Count; i++)
                {
                    if (notifyList[i].target == target)
                    {
                        // Clears the entry's event before dropping it; the loop can stop after one
                        // match because targets are unique per id.
                        notifyList[i].Clear();
                        notifyList.RemoveAt(i);
                        break;
                    }
                }
            }
        }

        public void RemoveNotify(int notify)
        {
            if (notifyDic.ContainsKey(notify))
            {
                // Drops the list for every target at once; unlike the per-target overload, the
                // entries' events are not cleared first.
                notifyDic.Remove(notify);
            }
        }

        public void ExcuteAction(int notify, GameObject target, object data)
        {
            if (notifyDic.ContainsKey(notify))
            {
                List<NotifyData> notifyList = notifyDic[notify];
                for (int i = 0; i < notifyList.Count; i++)
                {
                    // Destroyed or inactive targets are skipped but stay registered; Unity's ==
                    // treats a destroyed GameObject as null.
                    if (notifyList[i].target != null && notifyList[i].target.activeInHierarchy && notifyList[i].target == target)
                    {
                        notifyList[i].uEvent.Invoke(data);
                        break;
                    }
                }
            }
        }
        public void ExcuteActions(int notify, object data)
        {
            if (notifyDic.ContainsKey(notify))
            {
                List<NotifyData> notifyList = notifyDic[notify];
                for (int i = 0; i < notifyList.Count; i++)
                {
                    // Invokes in list order. For example, with three targets under one id and one
                    // of them inactive, two events fire.
                    if (notifyList[i].target != null && notifyList[i].target.activeInHierarchy)
                        notifyList[i].uEvent.Invoke(data);
                }
            }
        }


        #endregion

        #region --静态方法--
        public static void AddListener(IONotifyType notify, GameObject target, UnityAction<object> action)
        {
            // The enum is cast to int, so enum members with the same underlying value share one
            // listener list.
            Instance.AddNotify((int)notify, target, action);
        }

        public static void RemoveListener(IONotifyType notify)
        {
            Instance.RemoveNotify((int)notify);
        }

        public static void RemoveListener(IONotifyType notify, GameObject target)
        {
            Instance.RemoveNotify((int)notify, target);
        }

        public static void SendNotify(IONotifyType notify, object data)
        {
            Instance.ExcuteActions((int)notify, data);
        }
        #endregion
    }

}
