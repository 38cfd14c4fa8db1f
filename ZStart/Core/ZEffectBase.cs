using UnityEngine;
using ZStart.Core.Controller;

namespace ZStart.Core
{
    /// <summary>
    /// A played effect: it lasts its life time, then goes back to the asset pool, unless it is kept
    /// to be disposed by its owner.
    /// </summary>
    public class ZEffectBase : ZBehaviourBase
    {
        public float lifeTime = 1f;
        public bool autoRecover = true;
        private float endTime = 0f;

        public void Play(bool recover)
        {
            autoRecover = recover;
            endTime = Time.time + lifeTime;
        }

        void Update()
        {
            if (autoRecover && Time.time >= endTime) DisposeImmediately();
        }

        /// <summary>
        /// Ends the effect when its life time is over.
        /// </summary>
        public void Dispose()
        {
            autoRecover = true;
        }

        public void DisposeImmediately()
        {
            ZAssetController.Instance.DeActivateEffect(mTransform);
        }
    }
}
