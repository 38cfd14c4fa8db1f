/*
 * A pickup item that can be placed instantly or glided toward a point and then released. Spawn
 * snaps it to a world position. Recover starts MoveInspector, which steps the item toward a point
 * each frame and calls Dispose on arrival. The Dispose override hands the transform to
 * ZAssetController.DeActivateAsset.
 */
using System.Collections;
using SelneRo.Fight.Enum;
using SelneRo.Fight.Model;
using UnityEngine;
using ZStart.Core.Controller;
using ZStart.Core.Enum;
using ZStart.Core.Model;

namespace SelneRo.Fight.Item
{
    /// <summary>
    /// 道具类
    /// </summary>
    [RequireComponent(typeof(Animator))]
    public class DropItem : GameItemBase
    {
        public ZStart.Core.Model.PropAttributeModel information;

        public LayerMaskType sortLayer = LayerMaskType.Effect;
        public int sortOrder = 0;

        /// <summary>
        /// 渲染器
        /// </summary>
        public SpriteRenderer sprite;
        /// <summary>
        /// 动画
        /// </summary>
        public Animator animator;

        #region 

        /// <summary>
        /// 速度
        /// </summary>
        public float speed = 1f;  
        public Vector3 toWPos = Vector3.zero;

        protected override void Start()
        {
            base.Start();

            // References set in the Inspector are kept; otherwise the first SpriteRenderer or
            // Animator on this object or its children is used.
            if (sprite == null)
                sprite = base.GetComponentInChildren<SpriteRenderer>();
            if (animator == null)
                animator = base.GetComponentInChildren<Animator>();
        }

        private IEnumerator MoveInspector(Vector3 topos, bool show)
        {
            //动画
            float time = Vector2.Distance(mTransform.position, topos) / speed;
            float counter = 0;
            float amount = 1;
            // Stops within 0.2 units in the XY plane. Each frame moves at most speed * deltaTime,
            // and assigning the Vector2 result sets z to 0.
            while (Vector2.Distance(mTransform.position, topos) > 0.2f)
            {
                counter += Time.deltaTime;
                float leng = counter / time;
                if (show)
                {
                    amount = Mathf.Lerp(0, 1, leng);
                }
                else {
                    amount = Mathf.Lerp(1, 0, leng);
                }
                mTransform.position = Vector2.MoveTowards(mTransform.position, topos, speed * Time.deltaTime);
                yield return null;
            }

            // Only a hiding move (show false) disposes the item on arrival.
            if (!show)
                Dispose();
        }


        public void Spawn(Vector3 topos)
        {
            toWPos = topos;
            base.mTransform.position = topos;
        }

        /// <summary>
        /// 回收
        /// </summary>
        /// <param name="point"></param>
        public void Recover(Vector3 point)
        {
            // An inactive object cannot run coroutines, so recovery is skipped. StopAllCoroutines
            // runs first so an earlier move does not pull against this one.
            if (!gameObject.activeSelf)
                return;

            StopAllCoroutines();
            StartCoroutine(MoveInspector(point, false));
        }

        #endregion

        #region disponse
        /// <summary>
        /// 清理资源
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            ZAssetController.Instance.DeActivateAsset(mTransform);
        }
        #endregion

    }
}
