using UnityEngine;
using ZStart.Core.Controller;
using ZStart.Core.Enum;

namespace ZStart.Core.Util
{
    public static class GameObjectUtil
    {
        /// <summary>
        /// Plays an effect of the config under the parent; it goes back to the pool when its time is
        /// over, unless recover is false.
        /// </summary>
        public static ZEffectBase PlayEffect(long effectID, Transform parent, bool recover)
        {
            if (effectID < 1 || parent == null) return null;
            ZEffectBase effect = ZAssetController.Instance.ActivateAsset<ZEffectBase>(parent);
            effect.name = "Effect_" + effectID;
            effect.Play(effectID, recover);
            return effect;
        }

        public static ZEffectBase PlayEffect(long effectID, Transform parent)
        {
            return PlayEffect(effectID, parent, true);
        }

        /// <summary>
        /// Plays an effect prefab under the parent.
        /// </summary>
        public static ZEffectBase PlayEffect(GameObject prefab, Transform parent, bool recover)
        {
            if (prefab == null || parent == null) return null;
            GameObject instance = Object.Instantiate(prefab, parent);
            ZEffectBase effect = instance.GetComponent<ZEffectBase>();
            if (effect == null) effect = instance.AddComponent<ZEffectBase>();
            effect.Play(0, recover);
            return effect;
        }

        public static T InstantiateObject<T>(Transform prefab, Transform parent) where T : Component
        {
            Transform instance = Object.Instantiate(prefab, parent);
            return instance.GetComponent<T>();
        }

        public static T InstantiateObject<T>(Transform prefab, Transform parent, LayerMaskType layer) where T : Component
        {
            T instance = InstantiateObject<T>(prefab, parent);
            if (instance != null) instance.gameObject.layer = (int)layer;
            return instance;
        }

        public static void DestroyChildren(Transform parent)
        {
            if (parent == null) return;
            for (int i = parent.childCount - 1; i >= 0; i--)
            {
                Object.Destroy(parent.GetChild(i).gameObject);
            }
        }
    }
}
