/*
 * Creates, plays and removes scene objects. PlayEffect takes an effect from ZAssetController's
 * pool and starts its timer, after which ZEffectBase's Update hands it back; the other methods
 * clone prefabs or clear a parent.
 */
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
            // An id below 1 or a missing parent returns null before anything is taken from the
            // pool.
            if (effectID < 1 || parent == null) return null;
            ZEffectBase effect = ZAssetController.Instance.ActivateAsset<ZEffectBase>(parent);
            // The id only names the object, e.g. 42 gives "Effect_42".
            effect.name = "Effect_" + effectID;
            effect.Play(recover);
            return effect;
        }

        public static ZEffectBase PlayEffect(long effectID, Transform parent)
        {
            // Recovery is on, so the effect returns to the pool after its lifeTime.
            return PlayEffect(effectID, parent, true);
        }

        public static T InstantiateObject<T>(Transform prefab, Transform parent) where T : Component
        {
            Transform instance = Object.Instantiate(prefab, parent);
            // The clone stays in the scene even when it has no T and null is returned.
            return instance.GetComponent<T>();
        }

        public static T InstantiateObject<T>(Transform prefab, Transform parent, LayerMaskType layer) where T : Component
        {
            T instance = InstantiateObject<T>(prefab, parent);
            // Sets the root object's layer only; its children keep theirs.
            if (instance != null) instance.gameObject.layer = (int)layer;
            return instance;
        }

        public static void DestroyChildren(Transform parent)
        {
            if (parent == null) return;
            // Destroy takes effect at the end of the frame, so the children still count until
            // then.
            for (int i = parent.childCount - 1; i >= 0; i--)
            {
                Object.Destroy(parent.GetChild(i).gameObject);
            }
        }
    }
}
