/*
 * Holds the data a skill needs when it is used: AbilityEffectModel maps each FSM state to an
 * effect, action and audio number, AbilityModel carries the owner, targets and emit point of one
 * use, and ActorStateInfo bundles an attack and a hurt ability for an actor state. Release walks
 * the hit targets and, for each, plays the owner's Attack audio and sends an OnAbilityDamage
 * notice to that target's GameObject with the AbilityModel itself as data. Listeners therefore
 * have to be registered on ActionNotifyManager<object> for a target to receive damage. PlayEffect
 * looks up the effect number for a state, asks GameObjectUtil to play it and moves the result to a
 * given world position.
 */
using System.Collections.Generic;
using UnityEngine;
using ZStart.Core;
using ZStart.Core.Enum;
using ZStart.Core.Manager;
using ZStart.Core.Model;
using ZStart.Core.Util;
using SelneRo.Fight.Manager;
using FSMStateType = SelneRo.Fight.Enum.FSMStateType;
using ActionNoticeType = SelneRo.Fight.Enum.ActionNoticeType;

namespace SelneRo.Fight.Model
{
    /// <summary>
    /// 技能效果 语义匹配
    /// </summary>
    [System.Serializable]
    public class AbilityEffectModel : ZDataBase
    {
        /// <summary>
        /// 效果播放
        /// </summary>
        public List<ActionEffectInfo> effectList;

        /// <summary>
        /// 效果动作
        /// </summary>
        public List<ActionEffectInfo> actionList;

        /// <summary>
        /// 效果音
        /// </summary>
        public List<ActionEffectInfo> audioList;

        /// <summary>
        /// 效果类型
        /// </summary>
        public Enum.AbilityType abilityType = Enum.AbilityType.None;

        /// <summary>
        /// 攻击表现状态
        /// </summary>
        public Enum.BufferStateType abilityState = Enum.BufferStateType.None;

        /// <summary>
        /// 每次攻击抖屏
        /// </summary>
        public bool isShake = false;

        public AbilityEffectModel()
        {
            // The three lists start empty, so every lookup returns 0 until a value is added for
            // its state.
            effectList = new List<ActionEffectInfo>();
            actionList = new List<ActionEffectInfo>();
            audioList = new List<ActionEffectInfo>();
        }

        /// <summary>
        /// 添加音效
        /// </summary>
        /// <param name="name"></param>
        public void AddAudio(FSMStateType state, int val)
        {
            // Removes the first entry already stored for this state, then appends the new one, so
            // a state keeps one value and a replaced entry moves to the end of the list; for
            // example entries None=3 and Attack=5 become Attack=5 then None=7 after AddAudio(None,
            // 7). AddEffect and AddAction follow the same rule.
            for (int i = 0; i < audioList.Count; ++i)
            {
                if (audioList[i].state == state)
                {
                    audioList.RemoveAt(i);
                    break;
                }
            }

            ActionEffectInfo info = new ActionEffectInfo();
            info.state = state;
            info.offset = val;
            audioList.Add(info);
        }

        /// <summary>
        /// 添加效果
        /// </summary>
        /// <param name="name"></param>
        public void AddEffect(FSMStateType state, int val)
        {
            for (int i = 0; i < effectList.Count; ++i)
            {
                if (effectList[i].state == state)
                {
                    effectList.RemoveAt(i);
                    break;
                }
            }

            ActionEffectInfo info = new ActionEffectInfo();
            info.state = state;
            info.offset = val;
            effectList.Add(info);
        }

        public void AddAction(FSMStateType state, int val)
        {
            for (int i = 0; i < actionList.Count; ++i)
            {
                if (actionList[i].state == state)
                {
                    actionList.RemoveAt(i);
                    break;
                }
            }

            ActionEffectInfo info = new ActionEffectInfo();
            info.state = state;
            info.offset = val;
            actionList.Add(info);
        }

        /// <summary>
        /// 获取启动效果
        /// </summary>
        /// <returns></returns>
        public int GetEffectByState(FSMStateType state)
        {
            // Returns the offset of the first entry for the state, or 0 when the state has none;
            // PlayEffect treats 0 as no effect to play.
            for (int i = 0; i < effectList.Count; ++i)
            {
                if (effectList[i].state == state)
                    return effectList[i].offset;
            }
            return 0;
        }

        /// <summary>
        /// 获取启动动作
        /// </summary>
        /// <returns></returns>
        public int GetActionByState(FSMStateType state)
        {
            for (int i = 0; i < actionList.Count; ++i)
            {
                if (actionList[i].state == state)
                    return actionList[i].offset;
            }
            return 0;
        }

        /// <summary>
        /// 获取启动音效
        /// </summary>
        /// <returns></returns>
        public int GetAudioByState(FSMStateType state)
        {
            // As with the other lookups an unknown state yields 0, and PlayAudio passes that value
            // on unchanged.
            for (int i = 0; i < audioList.Count; ++i)
            {
                if (audioList[i].state == state)
                    return audioList[i].offset;
            }
            return 0;
        }
    }

    /// <summary>
    /// 技能语义
    /// </summary>
    [System.Serializable]
    public class AbilityModel : ZDataBase
    {
        /// <summary>
        /// 游戏技能的效果数据
        /// </summary>
        [SerializeField]
        private AbilityEffectModel _effect;

        /// <summary>
        /// 当前角色的技能
        /// </summary>
        [SerializeField]
        private BufferAttributeModel _currentSkill;

        /// <summary>
        /// 技能包括属性->Buffers->Ability
        /// </summary>
        public AbilityEffectModel effectInfo
        {
            get
            {
                return _effect;
            }
            set
            {
                _effect = value;
            }
        }

        /// <summary>
        /// 技能属性  用于消除、击飞等表现层面还原原来状态
        /// </summary>
        public BufferAttributeModel currentSkill
        {
            get
            {
                return _currentSkill;
            }
            set
            {
                _currentSkill = value;
            }
        }

        /// <summary>
        /// 技能父类，过程对象都是技能形成
        /// </summary>
        public FightSkillModel fightSkill = null;

        /// <summary>
        /// 武器父类，武器运作，技能都是为武器服务
        /// </summary>
        public FightWeaponModel fightWeapon = null;

        /// <summary>
        /// 自动技能效果 类似buffer机制
        /// </summary>
        public bool isAutoEffect = false;

        /// <summary>
        /// 目标点
        /// </summary>
        public Vector3[] hitPositions = null;

        /// <summary>
        /// 作用目标
        /// </summary>
        public RoleAction[] hitTargets = null;

        /// <summary>
        /// 中心技能点坐标
        /// </summary>
        public Vector3 emitPosition = Vector3.zero;

        /// <summary>
        /// 表现发射点  溅射技能 拉伸比分计算使用
        /// </summary>
        public Transform emitPoint;

        /// <summary>
        /// 技能持有者
        /// </summary>
        public Transform abilityOwner = null;

        /// <summary>
        /// 中心作用目标
        /// </summary>
        public Transform centerTarget;

        /// <summary>
        /// 攻击类型 原因等包含信息
        /// </summary>
        public AttackSettleInfo attackInfo;

        /// <summary>
        /// 技能所有人实体
        /// </summary>
        public RoleAction ownActor = null;

        /// <summary>
        /// 技能作用方实体
        /// </summary>
        public RoleAction actOn = null;

        /// <summary>
        /// 轮到自己的时间间隔
        /// </summary>
        public int countdown = 0;

        public AbilityModel()
        {

        }

        /// <summary>
        /// 释放能力，播放资源
        /// </summary>
        public void Release()
        {
            //伤害处理
            if (ListUtil.IsNull<RoleAction>(hitTargets))
                return;
            // Each target gets its own Fire call with the same emit point and position, so the
            // Attack audio plays once per target.
            int count = hitTargets.Length;
            for (int i = 0; i < count; ++i)
            {
                Fire(hitTargets[i], emitPoint, emitPosition);
            }
        }

        /// <summary>
        /// 播放攻击、使用音效
        /// </summary>
        public void PlayAudio(FSMStateType state)
        {
            if (effectInfo == null)
                return;

            // The audio number is passed even when it is 0, and ownActor must be set whenever
            // effectInfo is, since its GameObject is read here.
            int audioID = effectInfo.GetAudioByState(state);
            ZAudioManager.PlaySound(audioID, ownActor.gameObject);
            
        }

        /// <summary>
        /// 播放状态特效
        /// </summary>
        /// <param name="type"></param>
        public ZEffectBase PlayEffect(FSMStateType type,Transform emitPoint, Vector3 emitWPos)
        {
            if (effectInfo == null)
                return null;

            // The emitPoint and emitWPos parameters shadow the fields of the same names, so
            // callers choose the parent and position per call. Only a positive number spawns an
            // effect, which is then moved to emitWPos in world space.
            int effID = effectInfo.GetEffectByState(type);
            if (effID > 0)
            {
                ZEffectBase eff = GameObjectUtil.PlayEffect(effID, emitPoint, false);

                eff.mTransform.position = emitWPos;
                return eff;
            }
            return null;
        }       

        /// <summary>
        /// 技能攻击实现
        /// </summary>
        /// <param name="target"></param>
        /// <param name="emitPoint"></param>
        /// <param name="emitWPos"></param>
        void Fire(RoleAction target, Transform emitPoint, Vector3 emitWPos)
        {
            // A null entry in hitTargets is skipped with no audio and no notice.
            if (target == null)
                return;

            //播放攻击音效
            PlayAudio(FSMStateType.Attack);

            // The notice goes to this target's GameObject only, through ExcuteAction, which skips
            // it when that GameObject is inactive.
            if (target != null)
                ActionNotifyManager<object>.ExcuteNotify(ActionNoticeType.OnAbilityDamage, target.gameObject, this);
        }

        /// <summary>
        /// 处理装备技能 对攻击属性的影响
        /// </summary>
        /// <param name="ability"></param>
        public void DealBuffers(FightSkillModel model, RoleAction actor)
        {
            BufferAttributeModel[] buffers = model.GetPassiveBuffers();
            if (ListUtil.IsNull<BufferAttributeModel>(buffers))
                return;

            for (int i = 0; i < buffers.Length; ++i)
            {
                BufferAttributeModel buff = buffers[i];
                int type = (int)buff.relyAttribute.GetBasic(AttributeType.Probilities);
                int offsetValue = (int)buff.relyAttribute.GetBasic(AttributeType.BuffValue);
            }
        }

        /// <summary>
        /// 生命周期方法
        /// </summary>
        public override void Dispose()
        {
            // Drops references so the model can be reused; countdown, emitPosition, centerTarget,
            // attackInfo and actOn keep their values.
            _effect = null;
            _currentSkill = null;
            fightSkill = null;
            fightWeapon = null;
            isAutoEffect = false;
            hitPositions = null;
            hitTargets = null;
            abilityOwner = null;
            emitPoint = null;
            ownActor = null;
        }
    }

    /// <summary>
    /// 用于角色状态栈
    /// </summary>
    [System.Serializable]
    public class ActorStateInfo : ZDataBase
    {
        /// <summary>
        /// 当前使用技能
        /// </summary>
        public FSMStateType inState = FSMStateType.None;

        /// <summary>
        /// 将要进入的状态
        /// </summary>
        public FSMStateType state = FSMStateType.None;

        /// <summary>
        /// 伤害技能
        /// </summary>
        public AbilityModel hurtAbility = null;

        /// <summary>
        /// 目标受攻击对象
        /// </summary>
        public RoleAction[] aimActors = null;

        /// <summary>
        /// 发起攻击方
        /// </summary>
        public RoleAction actor = null;

        /// <summary>
        /// 攻击技能
        /// </summary>
        public AbilityModel attackAbility = null;

        /// <summary>
        /// 受攻击目标的坐标
        /// </summary>
        public Vector3[] attackPositions = null;

        /// <summary>
        /// 构造函数
        /// </summary>
        public ActorStateInfo()
        {
            // Each state starts with two empty ability models; Clear and Dispose set both to null
            // rather than recreating them, so a reused instance needs new models assigned before
            // they are read.
            hurtAbility = new AbilityModel();
            attackAbility = new AbilityModel();
        }

        /// <summary>
        /// 清空数据
        /// </summary>
        public void Clear()
        {
            // Unlike Dispose, Clear keeps inState and state.
            hurtAbility = null;
            aimActors = null;
            aimActors = null;
            actor = null;
            attackAbility = null;
            attackPositions = null;
        }



        public override void Dispose()
        {
            // Also returns both state fields to None, leaving the instance like a cleared one with
            // no ability models.
            inState = FSMStateType.None;
            state = FSMStateType.None;
            hurtAbility = null;
            aimActors = null;
            aimActors = null;
            actor = null;
            attackAbility = null;
            attackPositions = null;
        }
    }
}
