using System;
using System.Collections.Generic;
using UnityEngine;
using ZStart.Core.Model;
using ZStart.Core.View;

namespace ZStart.Core.Controller
{
    /// <summary>
    /// The UI root: displays and hides the panels, one instance of each panel type, under itself.
    /// </summary>
    public class ZUIController : MonoBehaviour
    {
        private static ZUIController _instance;
        private static string current = string.Empty;
        private readonly Dictionary<Type, ZUIGroup> panels = new Dictionary<Type, ZUIGroup>();

        /// <summary>
        /// The name of the panel that was displayed before the one displayed last.
        /// </summary>
        public static string parent = string.Empty;

        public static ZUIController Instance
        {
            get
            {
                if (_instance == null) _instance = new GameObject("ZUIController").AddComponent<ZUIController>();
                return _instance;
            }
        }

        void Awake()
        {
            _instance = this;
            parent = string.Empty;
            current = string.Empty;
        }

        public static T DisplayPanel<T>() where T : ZUIGroup
        {
            return DisplayPanel<T>(null);
        }

        public static T DisplayPanel<T>(WindowInfo info) where T : ZUIGroup
        {
            return (T)Display(typeof(T), info);
        }

        /// <summary>
        /// Displays the panel of the type with that name (nothing for an empty name).
        /// </summary>
        public static void DisplayPanel(string name)
        {
            if (string.IsNullOrEmpty(name)) return;
            Type type = typeof(ZUIGroup).Assembly.GetType(name);
            if (type == null)
            {
                ZLog.Error("No panel named " + name);
                return;
            }
            Display(type, null);
        }

        private static ZUIGroup Display(Type type, WindowInfo info)
        {
            if (current != type.Name)
            {
                parent = current;
                current = type.Name;
            }
            ZUIGroup panel = GetPanel(type);
            if (panel == null)
            {
                panel = (ZUIGroup)ZAssetController.Instance.ActivateAsset(type, Instance.transform);
                Instance.panels[type] = panel;
            }
            panel.windowInfo = info;
            if (!panel.gameObject.activeSelf) panel.gameObject.SetActive(true);
            panel.transform.SetAsLastSibling();
            panel.Appear();
            return panel;
        }

        private static ZUIGroup GetPanel(Type type)
        {
            ZUIGroup panel;
            if (Instance.panels.TryGetValue(type, out panel) && panel != null) return panel;
            return null;
        }

        /// <summary>
        /// Hides the displayed panel of the type or of a type derived from it (HidePanel&lt;PopFightPanel&gt;
        /// hides whichever kind of battle panel is shown).
        /// </summary>
        public static void HidePanel<T>() where T : ZUIGroup
        {
            foreach (ZUIGroup panel in new List<ZUIGroup>(Instance.panels.Values))
            {
                if (panel is T && panel.gameObject.activeSelf) panel.Disappear();
            }
        }

        /// <summary>
        /// Whether a panel of the type or of a type derived from it is displayed now, as HidePanel
        /// finds it.
        /// </summary>
        public static bool HasPanelWaken<T>() where T : ZUIGroup
        {
            foreach (ZUIGroup panel in Instance.panels.Values)
            {
                if (panel != null && panel is T && panel.gameObject.activeInHierarchy) return true;
            }
            return false;
        }

        public static void HideWakenPanels()
        {
            foreach (ZUIGroup panel in new List<ZUIGroup>(Instance.panels.Values))
            {
                if (panel != null && panel.gameObject.activeSelf) panel.Disappear();
            }
        }

        /// <summary>
        /// The UI is drawn over the screen, so a UI position is its screen position.
        /// </summary>
        public static Vector3 UIToScreen(Vector3 position)
        {
            return position;
        }

        public static Vector3 ScreenToUI(Vector3 position)
        {
            return position;
        }
    }
}
