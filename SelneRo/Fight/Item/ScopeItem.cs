/*
 * An attack item that deals damage by sending the damage message to targets, either to given roles
 * or to colliders found in a sphere, optionally repeated on a timer. Its ability setter keeps
 * information in step with the assigned BaseAttackAbility, and most members return early while
 * information is null. Besides damage, it resolves target layers, turns an aim vector into a Z
 * rotation, plays state-based effects and passes buff handling to the ability.
 */
using System.Collections;
using System.Collections.Generic;
using SelneRo.Fight.Ability;
using SelneRo.Fight.Enum;
using SelneRo.Fight.Util;
using SelneRo.IO;
using UnityEngine;
using UnityEngine.Events;
using ZStart.Core;
using ZStart.Core.Enum;
using ZStart.Core.Manager;
using ZStart.Core.Util;

namespace SelneRo.Fight.Item
{
    public class ScopeItem : AttackItem
    {
        /// <summary>
        /// 质量
        /// </summary>
        protected float _mass = 1;
        public float mass
        {
            get { return _mass; }
            set { _mass = value; }
        }

        public float speed = 10;

        #region ability
        /// <summary>
        /// 技能
        /// </summary>
        [SerializeField]
        protected BaseAttackAbility _ability = null;

        /// <summary>
        /// Write-only. Assigning copies the ability's model into information, or clears information
        /// when the ability is null.
        /// </summary>
        public BaseAttackAbility ability
        {
            set {
                _ability = value;
                information = _ability != null ? _ability.information : null;
            }
        }
        #endregion


        #region damage
        /// <summary>
        /// SendMessage calls the damageNotify method on every component of the target and passes
        /// this item's GameObject. DontRequireReceiver keeps a target with no handler from logging
        /// an error.
        /// </summary>
        public void SendDamageNotify(Transform target)
        {
            if (target == null)
                return;
            // message method
            target.SendMessage(damageNotify, gameObject, SendMessageOptions.DontRequireReceiver);
        }

        /// <summary>
        /// The same message, sent through a 3D Collider such as those Explode collects.
        /// </summary>
        protected void SendDamageNotify(Collider target) {
            if (target == null)
                return;
            // message method
            target.SendMessage(damageNotify, gameObject, SendMessageOptions.DontRequireReceiver);
        }

        protected void SendDamageNotify(GameObject target)
        {
            if (target == null)
                return;
            // message method
            target.SendMessage(damageNotify, gameObject, SendMessageOptions.DontRequireReceiver);
        }
        #endregion
        /// <summary>
        /// 获取碰撞点
        /// </summary>
        /// <param name="other"></param>
        /// <returns></returns>
        protected virtual void OnTriggerEnter2D(Collider2D other)
        {
            
        }

        #region 爆炸
        /// <summary>
        /// 爆炸
        /// </summary>
        public void Explode(Vector3 center, float range, LayerMaskType[] cullLayers)
        {
            // A range of zero or less skips the query entirely.
            if (range <= 0)
                return;

            int cullLayer = LayerMaskUtil.GetRaycastLayer(cullLayers);

            // Range is in hundredths of a world unit, so a range of 250 gives a radius of 2.5. The
            // 3D physics query only sees 3D colliders on the masked layers.
            float cullRange = range / 100f;
           Collider[] cullColliders = Physics.OverlapSphere(center, cullRange, cullLayer);

            for ( int i = 0; i < cullColliders.Length; i++) {
                SendDamageNotify(cullColliders[i]);
            }
        }

        /// <summary>
        /// 爆炸
        /// </summary>
        public void Explode(RoleAction[] targets)
        {
            // Returns early when ListUtil.IsNull flags the array; otherwise each role's transform
            // gets the message.
            if (ListUtil.IsNull(targets))
                return;

            for (int i = 0; i < targets.Length; i++)
                SendDamageNotify(targets[i].mTransform);
        }
        #endregion

        #region 爆炸范围
        /// <summary>
        /// 爆炸
        /// </summary>
        /// <param name="maxNum"></param>
        /// <param name="time"></param>
        /// <param name="range"></param>
        /// <param name="layers"></param>
        /// <returns></returns>
        private IEnumerator ExplodeInspector(int maxNum, float time, int range, LayerMaskType[] layers)
        {
            int num = 0;
            float counter = 0;
            // Fires each time more than time seconds have built up, maxNum times in all. For
            // example, maxNum 3 and time 0.5 give blasts at about 0.5, 1.0 and 1.5 s. Resetting
            // counter to 0 drops any overshoot, so the intervals run slightly long.
            while (num < maxNum)
            {
                counter += Time.deltaTime;
                if (counter > time)
                {
                    counter = 0;
                    ++num;
                    // Uses the item's position at each blast, so a moving item hits wherever it is
                    // at that moment.
                    Explode(mTransform.position, range, layers);
                }
                yield return null;
            }
        }

        /// <summary>
        /// 启动范围检测
        /// </summary>
        public void StartCheckScope(int counter, float interval)
        {
            if (information == null)
                return;
            // boom explode , layers
            int range = (int)information.currentSkill.relyAttribute.GetBasic(AttributeType.AtkRange);
            LayerMaskType[] cullLayer = GetCullLayers();
            StartCoroutine(ExplodeInspector(counter, interval, range, cullLayer));
        }
        #endregion

        #region layer
        /// <summary>
        /// 获取检测层
        /// </summary>
        /// <returns></returns>
        public LayerMaskType[] GetCullLayers() {
            // Each call builds a new array, and every branch yields just the Player layer.
            if (information == null)
                return new LayerMaskType[] { LayerMaskType.Player };
            else if (information.ownActor.fighter.team == TeamType.Blue)
            {
                return new LayerMaskType[] { LayerMaskType.Player };
            }
            else {
                return new LayerMaskType[] { LayerMaskType.Player };
            }
        }
        /// <summary>
        /// 获取检测层
        /// </summary>
        /// <returns></returns>
        public LayerMaskType[] GetCullLayers(bool self)
        {
            if (information == null)
                return new LayerMaskType[] { LayerMaskType.Player };
            else if (self)
            {
                if (information.ownActor.fighter.team == TeamType.Blue)
                {
                    return new LayerMaskType[] { LayerMaskType.Player };
                }
                else
                {
                    return new LayerMaskType[] { LayerMaskType.Player };
                }
            }
            else
            {
                if (information.ownActor.fighter.team == TeamType.Blue)
                {
                    return new LayerMaskType[] { LayerMaskType.Player };
                }
                else
                {
                    return new LayerMaskType[] { LayerMaskType.Player };
                }
            }
        }
        #endregion
        
        #region angle
        /// <summary>
        /// 获得方向值
        /// </summary>
        /// <param name="aimWPos"></param>
        /// <param name="emitWPos"></param>
        /// <returns></returns>
        public Vector3 GetDirection(Vector3 aimWPos, Vector3 emitWPos) {
            //设置角度
            Vector3 direction = (aimWPos - emitWPos).normalized;
            //右下为0 ~ 180
            float angle = Vector2.Angle(Vector2.right, direction);
            // 0 右下半 0 ~ 180 / 左下半 180 ~ 0
            float cutRes = Vector2.Dot(Vector2.up, direction);
            // Vector2.Angle only gives 0 to 180, so a direction pointing below the horizontal is
            // mirrored. (0,-1) gives 90, then 360 - 90 = 270, while (1,1) stays at 45. The result
            // is a Z rotation in degrees, from 0 up to 360.
            if (cutRes < 0) {
                angle = 360 - angle;
            }
            return new Vector3( 0, 0, angle);
        }

        #endregion

        #region effect
        /// <summary>
        /// 在指定状态下播放特效
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public ZEffectBase PlayEffect(FSMStateType type)
        {
            // Without ability data there is no emit point, so nothing is played.
            if (information == null)
                return null;
            // Parents the effect to the model's emit point and places it at the item's current
            // position.
            return PlayEffect( type, information.emitPoint, base.mTransform.position);
        }

        /// <summary>
        /// 在指定状态下播放特效
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public ZEffectBase PlayEffect(FSMStateType type, Vector3 emitWPos)
        {
            if (information == null)
                return null;
            return PlayEffect(type, information.emitPoint, emitWPos);
        }

        /// <summary>
        /// 在指定状态下播放特效
        /// 
        /// param [Transaform] parent 特效的父级 将在父级下进行实例化
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public ZEffectBase PlayEffect(FSMStateType type, Transform parent, Vector3 emitWPos)
        {
            if (information == null)
                return null;
            // 播放所属状态下
            int prefab = information.effectInfo.GetEffectByState(type);
            // An effect id of zero or below means this state has no effect.
            if (prefab > 0)
            {
                ZEffectBase effect = GameObjectUtil.PlayEffect(prefab, parent, false);
                // The effect is created under parent, then moved to emitWPos in world space,
                // overriding where it spawned.
                effect.mTransform.position = emitWPos;
                return effect;
            }
            return null;
        }
        #endregion

        /// <summary>
        /// 执行状态作用
        /// </summary>
        /// <param name="share">如果是 true 就直接执行技能本身的 buffers ，false 将会复制技能 buffers 然后执行</param>
        protected void TriggerBuffers(RoleAction role, bool share)
        {
            if (_ability == null)
                return;

            // Uses the model's fightSkill for the given role. The ability setter fills information
            // whenever _ability is set, so information is present past the check above.
            _ability.DealBuffers(information.fightSkill, role, share);
        }

        /// <summary>
        /// 执行状态作用
        /// </summary>
        /// <param name="share">如果是 true 就直接执行技能本身的 buffers ，false 将会复制技能 buffers 然后执行</param>
        protected void TriggerBuffers(bool share)
        {
            if (_ability == null)
                return;
            _ability.DealBuffers(share);
        }

        #region dispose
        /// <summary>
        /// 清理资源
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // clear
            ability = null;
            information = null;
        }
        #endregion
    }
}
