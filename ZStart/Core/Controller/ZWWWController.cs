using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using ZStart.Core.Enum;

namespace ZStart.Core.Controller
{
    /// <summary>
    /// Sends the queued requests one after another and hands each reply's text, with its state, to
    /// the listener of the request's channel. Requests that could not be sent (Network) are kept for
    /// AutoLoad.
    /// </summary>
    public class ZWWWController : MonoBehaviour
    {
        private class LoadInfo
        {
            public string key;
            public int channel;
            public string url;
            public WWWForm form;

            public bool Same(LoadInfo other)
            {
                return other != null && other.key == key && (other.form == null ? form == null : form != null && other.form.data.SequenceEqual(form.data));
            }
        }

        /// <summary>
        /// Whether request data is gzip-compressed.
        /// </summary>
        public static bool IsGZIP = true;

        private static ZWWWController _instance;
        private static readonly Dictionary<int, UnityAction<HttpStateType, string>> listeners = new Dictionary<int, UnityAction<HttpStateType, string>>();
        private static readonly List<LoadInfo> queue = new List<LoadInfo>();
        private static readonly List<LoadInfo> failed = new List<LoadInfo>();
        private static LoadInfo sending;
        private bool running = false;

        private static ZWWWController Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new GameObject("ZWWWController").AddComponent<ZWWWController>();
                }
                return _instance;
            }
        }

        /// <summary>
        /// The one listener of a channel; a later one replaces it.
        /// </summary>
        public static void AddListener(int channel, UnityAction<HttpStateType, string> action)
        {
            listeners[channel] = action;
        }

        public static void AddListener(WWWType type, UnityAction<HttpStateType, string> action)
        {
            AddListener((int)type, action);
        }

        public static void Load(string key, int channel, string url, WWWForm form)
        {
            // A request with the same key and form as one waiting or being sent is not queued again;
            // one that failed before is loaded now, so its failed copy is dropped.
            LoadInfo info = new LoadInfo { key = key, channel = channel, url = url, form = form };
            failed.RemoveAll(info.Same);
            if (info.Same(sending) || queue.Exists(info.Same)) return;
            queue.Add(info);
            Instance.Pump();
        }

        public static void Load(string key, WWWType type, string url, WWWForm form)
        {
            Load(key, (int)type, url, form);
        }

        /// <summary>
        /// Sends again every request that failed.
        /// </summary>
        public static void AutoLoad()
        {
            queue.AddRange(failed);
            failed.Clear();
            Instance.Pump();
        }

        private void Pump()
        {
            if (!running && queue.Count > 0)
            {
                running = true;
                StartCoroutine(Run());
            }
        }

        private IEnumerator Run()
        {
            while (queue.Count > 0)
            {
                LoadInfo info = queue[0];
                queue.RemoveAt(0);
                sending = info;
                WWW www = new WWW(info.url, info.form);
                yield return www;
                sending = null;
                HttpStateType state = GetState(www.error);
                if (state != HttpStateType.Success)
                {
                    ZLog.Warning("Request " + info.key + " failed: " + www.error);
                    if (state == HttpStateType.Network) failed.Add(info);
                }
                UnityAction<HttpStateType, string> listener;
                if (listeners.TryGetValue(info.channel, out listener))
                {
                    try
                    {
                        listener(state, state == HttpStateType.Success ? www.text : www.error);
                    }
                    catch (Exception ex)
                    {
                        Debug.LogException(ex);
                    }
                }
            }
            running = false;
        }

        private static HttpStateType GetState(string error)
        {
            if (string.IsNullOrEmpty(error)) return HttpStateType.Success;
            if (error.IndexOf("timeout", StringComparison.OrdinalIgnoreCase) >= 0) return HttpStateType.TimeOut;
            if (error.StartsWith("404")) return HttpStateType.Noexited;
            if (char.IsDigit(error[0])) return HttpStateType.Error;
            if (error.StartsWith("An error occurred while sending")) return HttpStateType.Network;
            return HttpStateType.NoResponse;
        }

        void OnDisable()
        {
            running = false;
            sending = null;
        }
    }
}
