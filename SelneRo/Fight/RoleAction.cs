/*
 * Gives a fighting role its concrete state set and its per-actor data: attachment transforms,
 * speed, the fighter model, the animation component, the tip list and a queue of pending skill
 * ids. Awake builds the six states through AddState once the base class has created the list.
 * Start caches the animation component and the start position, and spawns the role if nothing
 * spawned it earlier. State changes go through the TryGotoState overloads, which store the
 * ActorStateInfo that is passed to the new state's OnEnter. Most combat operations are virtual
 * no-ops or default results for subclasses to override.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using ZStart.Core;
using ZStart.Core.Enum;
using ZStart.Core.Model;
using ZStart.Core.Manager;

using SelneRo.Fight.Anim;
using SelneRo.Fight.Enum;
using SelneRo.Fight.State;
using SelneRo.Fight.Util;
using SelneRo.Fight.Model;
using SelneRo.Fight.Controller;
using SelneRo.Fight.Manager;
using SelneRo.Fight.Ability;

namespace SelneRo.Fight
{
    public class RoleAction : RoleActionBase
    {
        #region MemberVariable
        public Vector3 initWPos { get { return this._initWPos; } }

        /// <summary>
        /// 特技绑定点
        /// </summary>
        public Transform effectPoint;

        /// <summary>
        /// 特技效果拥有者
        /// </summary>
        public Transform abilityOwner;

        /// <summary>
        /// 从这里攻击敌人
        /// </summary>
        public Transform attackPoint;

        /// <summary>
        /// 写入伤血文本的地方
        /// </summary>
        public Transform hurtPoint;

        /// <summary>
        /// 移动速度
        /// </summary>
        public float speed = 10f;

        /// <summary>
        /// 速度倍率
        /// </summary>
        public float speedRate = 1f;

        /// <summary>
        /// 是否为Boss
        /// </summary>
        public bool isBoss = false;

        /// <summary>
        /// 是否挂载完成
        /// </summary>
        public bool isSpawn = false;

        /// <summary>
        /// 是否处于行动移动
        /// </summary>
        public bool isActionMove = false;

        public FightActorModel fighter;
        public GameBaseAnim anim;

        public List<FightTipInfo> tipList;
        public List<int> skillQueue;

        public int attackCount = 0;
        /// <summary>
        /// Reads HP from fighter, so fighter must be set before this is used; zero or negative HP
        /// counts as dead.
        /// </summary>
        public bool isDead { get { return this.fighter.HP <= 0; } }
        /// <summary>
        /// Never below 1: speed 10 with speedRate 0.05 gives 0.5, which is raised to 1.
        /// </summary>
        public float moveSpeed { get { float rate = this.speed * this.speedRate; return (rate < 1f) ? 1f : rate; } }

        /// <summary>
        /// Reading this property removes the skill it returns from the front of skillQueue, so each
        /// read yields the next skill. Returns 0 when the queue is empty.
        /// </summary>
        public int nextSkill
        {
            get
            {
                int skill = 0;
                if (this.skillQueue.Count > 0)
                {
                    skill = this.skillQueue[0];
                    this.skillQueue.RemoveAt(0);
                }
                return skill;
            }
        }

        /// <summary>
        /// 初始化坐标
        /// </summary>
        private Vector3 _initWPos = Vector3.zero;

        #endregion

        #region MonoBehRegion

        protected override void Awake()
        {            
            // The base Awake creates the state list and must run before InitState adds to it.
            base.Awake();
            this.skillQueue = new List<int>();
            this.tipList = new List<FightTipInfo>();
            this.InitState();
        }

        protected override void Start()
        {
            this.anim = this.GetComponent<GameBaseAnim>();
            this._isStartEnd = true;
            // The start position is captured here, after any placement done before Start.
            this._initWPos = this.mTransform.position;
            // Roles that other code has already spawned are not spawned again.
            if (!this.isSpawn) this.Spawn();
        }
        #endregion

        /// <summary>
        /// 初始化角色动作的状态
        /// </summary>
        public override void InitState()
        {
            this.AddState(FSMStateType.Sleep, new ActorSleepState());
            this.AddState(FSMStateType.Waken, new ActorWakenState());
            this.AddState(FSMStateType.Idle, new ActorIdleState());
            this.AddState(FSMStateType.Attack, new ActorAttackState());
            this.AddState(FSMStateType.Victory, new ActorVictoryState());
            this.AddState(FSMStateType.Dead, new ActorDeadState());
        }

        /// <summary>
        /// Uses stateInfo as it is when the wait ends, not as it was when the coroutine started. A
        /// type with no registered state is skipped.
        /// </summary>
        IEnumerator GotoStateDelay(float time, FSMStateType type)
        {
            yield return new WaitForSeconds(time);
            this.GoToState(type, stateInfo);
        }

        #region method
        /// <summary>
        /// 设置渲染状态
        /// </summary>
        public void Rendering(bool enable)
        {
            this.anim.Rendering(enable);
        }

        public void UpdateSpeedRate(float rate)
        {
            this.speedRate = rate;
        }

        /// <summary>
        /// 触发特技
        /// </summary>
        public GameBaseAbility TriggerAbility(AbilityModel model)
        {
            // Returns null without touching the model when there is nothing to trigger. Otherwise
            // it stamps this role as the owner before handing the model on.
            if (model == null || model.effectInfo == null || model.effectInfo.abilityType == AbilityType.None) return null;
            model.abilityOwner = this.abilityOwner;
            model.ownActor = this;
            return AbilityController.Instance.TriggerAbility(model);
        }

        public void Gradients(float time, bool show)
        {
            this.anim.Gradients(time, show);
        }

        /// <summary>
        /// 清除特效
        /// </summary>
        protected void ClearEffect()
        {
        }
        #endregion

        #region virtual

        /// <summary>
        /// 挂载
        /// </summary>
        public virtual void Spawn() { }

        public virtual void Spawn(string uid, TeamType team, Color color) { }

        public virtual void RestAction(float dist) { }

        public virtual RoleAction[] GetAttackPoints(SkillAttributeModel skill)
        {
            return null;
        }

        /// <summary>
        /// 尝试切换状态
        /// </summary>
        public virtual void TryGotoState(FSMStateType state, ActorStateInfo info)
        {
            // Ignored when the role is already in that state; otherwise the given info replaces
            // stateInfo.
            if (state == this.currentState.state) return;
            this.stateInfo = info;
            this.GoToState(state, info);
        }

        /// <summary>
        /// 尝试切换状态
        /// </summary>
        public virtual void TryGotoState(ActorStateInfo info)
        {
            // Always switches, even into the current state, using the state named by info.inState.
            this.stateInfo = info;
            this.GoToState(info.inState, info);
        }

        /// <summary>
        /// 尝试切换状态
        /// </summary>
        public virtual void TryGotoState(FSMStateType state)
        {
            // Reuses the stored stateInfo and rewrites its inState. Does nothing before any
            // stateInfo has been set.
            if (this.stateInfo == null || state == this.currentState.state) return;
            this.stateInfo.inState = state;
            this.GoToState(state, this.stateInfo);
        }

        /// <summary>
        /// 尝试攻击
        /// </summary>
        public virtual AttackSettleInfo TryAttack()
        {
            return new AttackSettleInfo();
        }

        /// <summary>
        /// 尝试指定技能攻击
        /// </summary>
        public virtual AttackSettleInfo TryAttack(long skill)
        {
            return new AttackSettleInfo();
        }

        public virtual bool UpdateHealth(AttackStateEnum state, int damage, bool byhero)
        {
            // The base implementation changes nothing and returns false.
            return false;
        }

        public virtual void UpdateEnergy(int offset)
        {

        }

        public virtual void UpdateAttribute(AttributeModel model)
        {
            // Health entries go through UpdateHealth with basic truncated to int, so 12.7 becomes
            // 12. All other entries are added into fighter.attribute through CumulateInfo.
            for (int i = 0; i < model.collection.Count; i++)
            {
                AttributeInfo info = model.collection[i];
                if (info.type == AttributeType.Health)
                {
                    this.UpdateHealth(AttackStateEnum.None, (int)info.basic, true);
                }
                else
                {
                    this.fighter.attribute.CumulateInfo(info.type, info.basic);
                }
            }
        }

        public virtual Vector3 UIPosition()
        {
            return Vector3.zero;
        }
        #endregion

        /// <summary>
        /// 播放攻击动作
        /// </summary>
        public virtual void PlayAttack(AttackSettleInfo info)
        {
        }



        public virtual void Play(bool reset)
        {
        }

        public virtual void Pause(bool skill)
        {
        }

        /// <summary>
        /// 泡泡对话
        /// 参考: 魔兽争霸3 泡泡对话
        /// </summary>
        public virtual void Dialogue(string words)
        {
        }

        public virtual void PlayEffect(FSMStateType state)
        {
        }
    }
}
