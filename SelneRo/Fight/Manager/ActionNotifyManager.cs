/*
 * Routes callbacks keyed by an integer notice number to listeners grouped per GameObject, with one
 * lazily created instance for each type argument T, so ActionNotifyManager<object> and
 * ActionNotifyManager<int> keep separate tables. The static methods cast an ActionNoticeType to
 * int and forward to that private instance, so callers never touch the dictionary. Each notice
 * maps to a list holding at most one entry per target GameObject, and every action added for that
 * target shares the entry's event. A notice is either sent to one target or broadcast to the whole
 * list, and in both cases only targets whose GameObject is active in the hierarchy are invoked.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using SelneRo.IO.Manager;
namespace SelneRo.Fight.Manager
{
    /// <summary>
    /// 消息通知
    /// </summary>
    public class ActionNotifyManager<T>
    {
        private static ActionNotifyManager<T> _instance = null;
        Dictionary<int, List<FNotifyData<T>>> notifyDic;
        private ActionNotifyManager()
        {
            notifyDic = new Dictionary<int, List<FNotifyData<T>>>();
        }
        /// <summary>
        /// Created on first use by any static method; the constructor is private, so this is the
        /// only instance for a given T.
        /// </summary>
        private static ActionNotifyManager<T> Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new ActionNotifyManager<T>();
                }
                return _instance;
            }
        }

        /// <summary>
        /// Finds the target's entry for this notice and adds the action to its event; removing the
        /// action first means calling again with the same target and action does not register it
        /// twice. An unknown target gets a new entry appended, and an unknown notice gets a fresh
        /// list.
        /// </summary>
        public void AddNotify(int notify, GameObject target, UnityAction<T> action)
        {
            List<FNotifyData<T>> _fnotify = null;
            if (notifyDic.ContainsKey(notify))
            {
                _fnotify = notifyDic[notify];
                for (int i = 0; i < _fnotify.Count; ++i)
                {
                    if (_fnotify[i].target == target)
                    {
                        _fnotify[i].uEvent.RemoveListener(action);
                        _fnotify[i].uEvent.AddListener(action);
                        return;
                    }
                }

                FNotifyData<T> _data = new FNotifyData<T>();
                _data.target = target;
                _data.notify = notify;
                _data.uEvent = new NotifyEvent<T>();
                _data.uEvent.AddListener(action);

                _fnotify.Add(_data);
            }
            else
            {
                _fnotify = new List<FNotifyData<T>>();
                FNotifyData<T> _data = new FNotifyData<T>();
                _data.target = target;
                _data.notify = notify;
                _data.uEvent = new NotifyEvent<T>();
                _data.uEvent.AddListener(action);

                _fnotify.Add(_data);

                notifyDic.Add(notify, _fnotify);
            }
        }

        public void RemoveNotify(int notify, GameObject target)
        {
            if (notifyDic.ContainsKey(notify))
            {
                List<FNotifyData<T>> _fnotify = notifyDic[notify];
                for (int i = 0; i < _fnotify.Count; ++i)
                {
                    if (_fnotify[i].target == target)
                    {
                        // The entry's event is cleared before the entry leaves the list; only the
                        // first entry for the target is removed.
                        _fnotify[i].Clear();
                        _fnotify.RemoveAt(i);
                        break;
                    }
                }
            }
        }

        public void RemoveNotify(int notify)
        {
            if (notifyDic.ContainsKey(notify))
            {
                // Drops the whole list for the notice without calling Clear on its entries.
                notifyDic.Remove(notify);
            }
        }

        public void ExcuteAction(int notify, GameObject target, T data)
        {
            if (notifyDic.ContainsKey(notify))
            {
                List<FNotifyData<T>> _fnotify = notifyDic[notify];
                for (int i = 0; i < _fnotify.Count; ++i)
                {
                    // Only the first entry matching the target is invoked, and nothing fires when
                    // that GameObject is inactive.
                    if (_fnotify[i].target == target && _fnotify[i].target.activeInHierarchy)
                    {
                        _fnotify[i].uEvent.Invoke(data);
                        break;
                    }
                }
            }
        }

        public void ExcuteActions(int notify, T data)
        {
            if (notifyDic.ContainsKey(notify))
            {
                List<FNotifyData<T>> _fnotify = notifyDic[notify];
                for (int i = 0; i < _fnotify.Count; ++i)
                {
                    // A target that has been destroyed but not removed from the list is skipped.
                    if (_fnotify[i].target != null && _fnotify[i].target.activeInHierarchy)
                        _fnotify[i].uEvent.Invoke(data);
                }
            }
        }

        public static void AddListener(Enum.ActionNoticeType notify, GameObject target, UnityAction<T> action)
        {
            Instance.AddNotify((int)notify, target, action);
        }

        public static void RemoveListener(Enum.ActionNoticeType notify)
        {
            Instance.RemoveNotify((int)notify);
        }

        public static void RemoveListener(Enum.ActionNoticeType notify, GameObject target)
        {
            Instance.RemoveNotify((int)notify, target);
        }

        public static void ExcuteNotify(Enum.ActionNoticeType notify, T data)
        {
            Instance.ExcuteActions((int)notify, data);
        }

        public static void ExcuteNotify(Enum.ActionNoticeType notify, GameObject target, T data)
        {
            Instance.ExcuteAction((int)notify, target, data);
        }

    }
}
