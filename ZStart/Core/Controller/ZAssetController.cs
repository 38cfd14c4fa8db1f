using System;
using System.Collections.Generic;
using UnityEngine;

namespace ZStart.Core.Controller
{
    /// <summary>
    /// Loads assets and hands out instances of prefabs: an instance that is deactivated goes back
    /// to the pool of its prefab and is handed out again before a new one is made.
    /// </summary>
    public class ZAssetController
    {
        private static ZAssetController _instance;
        private readonly Dictionary<GameObject, object> pooled = new Dictionary<GameObject, object>();
        private readonly Dictionary<object, List<GameObject>> pools = new Dictionary<object, List<GameObject>>();

        public static ZAssetController Instance
        {
            get
            {
                if (_instance == null) _instance = new ZAssetController();
                return _instance;
            }
        }

        public T ActivateAsset<T>(Transform parent) where T : Component
        {
            return (T)ActivateAsset(typeof(T), parent);
        }

        /// <summary>
        /// An instance of the prefab at that path.
        /// </summary>
        public T ActivateAsset<T>(string assetPath, Transform parent) where T : Component
        {
            T prefab = string.IsNullOrEmpty(assetPath) ? null : Resources.Load<T>(assetPath);
            return ActivateAsset<T>(prefab, parent);
        }

        /// <summary>
        /// An instance of that prefab, or of the prefab of the type when none is given.
        /// </summary>
        public T ActivateAsset<T>(T prefab, Transform parent) where T : Component
        {
            if (prefab == null) return ActivateAsset<T>(parent);
            return (T)Activate(prefab.gameObject, parent).GetComponent(typeof(T));
        }

        public Component ActivateAsset(Type type, Transform parent)
        {
            Component prefab = (Component)Resources.Load(type.Name, type);
            return Activate(prefab.gameObject, parent).GetComponent(type);
        }

        private GameObject Activate(GameObject prefab, Transform parent)
        {
            List<GameObject> pool;
            if (pools.TryGetValue(prefab, out pool))
            {
                pool.RemoveAll(go => go == null);
                if (pool.Count > 0)
                {
                    GameObject reused = pool[0];
                    pool.RemoveAt(0);
                    reused.transform.SetParent(parent, false);
                    reused.SetActive(true);
                    return reused;
                }
            }
            GameObject instance = UnityEngine.Object.Instantiate(prefab, parent);
            instance.name = prefab.name;
            pooled[instance] = prefab;
            return instance;
        }

        /// <summary>
        /// Hides an instance and keeps it for reuse.
        /// </summary>
        public void DeActivateAsset(Transform target)
        {
            if (target == null) return;
            GameObject go = target.gameObject;
            go.SetActive(false);
            object prefab;
            if (!pooled.TryGetValue(go, out prefab)) return;
            List<GameObject> pool;
            if (!pools.TryGetValue(prefab, out pool))
            {
                pool = new List<GameObject>();
                pools[prefab] = pool;
            }
            if (!pool.Contains(go)) pool.Add(go);
        }

        public void DestroyAsset(Transform target)
        {
            if (target == null) return;
            pooled.Remove(target.gameObject);
            UnityEngine.Object.Destroy(target.gameObject);
        }

        public void DeActivateEffect(Transform target)
        {
            DeActivateAsset(target);
        }

        /// <summary>
        /// Takes back every effect that is still playing.
        /// </summary>
        public void RecoverEffect()
        {
            foreach (ZEffectBase effect in UnityEngine.Object.FindObjectsOfType<ZEffectBase>())
            {
                effect.DisposeImmediately();
            }
        }

        public T GetPrefab<T>(string path) where T : UnityEngine.Object
        {
            return Resources.Load<T>(path);
        }

        public Sprite GetSprite(string path)
        {
            if (string.IsNullOrEmpty(path)) return null;
            return Resources.Load<Sprite>(path);
        }
    }
}
