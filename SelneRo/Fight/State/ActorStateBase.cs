/*
 * Shared base for fighter states. It holds the RoleAction it drives and the ActorStateInfo
 * received on entry. OnEnter stores the info and stamps it with this state's type.
 * TriggerAbilities fires a fighter's skills of one type. When the info records a hurt ability with
 * an owner, it also gathers the StateBuffer abilities living under that owner's ability owner and
 * passes their matching buffers to CreateAbilities, which spawns them as new buffer abilities on
 * this fighter.
 */
using UnityEngine;
using System;
using SelneRo.Fight.Model;
using ZStart.Core;
using ZStart.Core.Enum;
using SelneRo.Fight.Util;
using SelneRo.Fight.Enum;
using SelneRo.Fight.Controller;
using System.Collections.Generic;
using SelneRo.Fight.Common;
using ZStart.Core.Model;
using ZStart;
using SelneRo.Fight.Ability;
using SelneRo.Fight.Manager;

namespace SelneRo.Fight.State
{
	public class ActorStateBase : FSMStateBase
	{
        public RoleAction behaviour;
        protected ActorStateInfo _information;

        public ActorStateInfo information
        {
            get { return _information; }
        }

        /// <summary>
        /// Only skills with effect info set and a type other than Condition fire. A self-affecting
        /// skill hits this fighter's hurt point; any other uses the info's attack positions. Every
        /// skill emits from the attack point, and a null role fires nothing.
        /// </summary>
        protected void TriggerAbilities(SkillType type,FightActorModel role)
        {
            if (role == null) return;
            List<FightSkillModel> skills = role.GetSkills(type);
            for (int i = 0; i < skills.Count; i++)
            {
                AbilityModel ability = skills[i].ability;
                if (ability.effectInfo != null&& ability.effectInfo.abilityType != AbilityType.Condition)
                {
                   if (ability.currentSkill.affectSelf)
                        ability.hitPositions = new Vector3[] { behaviour.hurtPoint.position };
                    else
                    {
                        ability.hitPositions = information.attackPositions;
                    }
                    ability.emitPoint = behaviour.attackPoint;
                    ability.emitPosition = behaviour.attackPoint.position;
                  behaviour.TriggerAbility(ability);
                }
             

            }
            // The buffers come from the actor whose ability hurt this fighter, not from role.
            if (_information.hurtAbility != null&&_information.hurtAbility.ownActor!=null)
            {
                ActorStateInfo[] datas = GetBuffers(type,_information.hurtAbility.ownActor.abilityOwner);
                CreateAbilities( datas);
            }
        }

        /// <summary>
        /// Returns null when no StateBuffer ability is alive. Otherwise it returns one info per
        /// buffer whose type matches and which does not affect self, and the array may be empty.
        /// Example: two such abilities, the first with buffers [matching, not self] and [matching,
        /// self], the second with no fight skill, give one entry.
        /// </summary>
        private ActorStateInfo[] GetBuffers(SkillType type, Transform abilityOwner)
        {
            GameBaseAbility[] abilities = AbilityController.Instance.GetAliveAbilities(abilityOwner, AbilityType.StateBuffer);
            if (abilities == null || abilities.Length < 1) return null;
            List<ActorStateInfo> list = new List<ActorStateInfo>();
            for (int i = 0; i < abilities.Length; i++)
            {
                FightSkillModel skill = abilities[i].information.fightSkill;
                if (skill != null&&skill.buffers.Count>0)
                {
                    for (int j = 0; j < skill.buffers.Count; j++)
                    {
                        BufferAttributeModel bufferAttributeModel = skill.buffers[j];
                        if (bufferAttributeModel.type == type&&!bufferAttributeModel.affectSelf)
                        {
                            ActorStateInfo newData = new ActorStateInfo();
                      newData.actor = abilities[i].information.ownActor;
                            // The buff acts on this fighter, which CreateAbilities reads as
                            // aimActors[0].
                            newData.aimActors = new RoleAction[] { behaviour };
                            
                            // The buffer becomes the current skill, and weapon and skill come from
                            // the source ability.
                            newData.attackAbility.currentSkill = bufferAttributeModel;
                            newData.attackAbility.fightWeapon = abilities[i].information.fightWeapon;
                           newData.attackAbility.fightSkill = abilities[i].information.fightSkill;
                        
                            list.Add(newData);
                        }
                    }
                }
            }
            return list.ToArray();
        }
        /// <summary>
        /// Each entry with an attack ability becomes a new AbilityModel that takes its ID, UID and
        /// name from the buffer. Its owner is a new GameObject placed at and parented to the effect
        /// point. It acts on aimActors[0], so every entry needs at least one aim actor.
        /// </summary>
        protected void CreateAbilities(ActorStateInfo[] props)
        {
            if (props == null|| props.Length<1) return;
            for (int i = 0; i< props.Length; i++)
            {
                if (props[i].attackAbility != null)
                {
                    AbilityModel data = new AbilityModel();
                    ActorStateInfo info = props[i];
                    data.currentSkill = info.attackAbility.currentSkill;
                    data.fightWeapon = info.attackAbility.fightWeapon;
                    data.fightSkill = info.attackAbility.fightSkill;
                    data.ID = info.attackAbility.currentSkill.ID;
                    data.UID = info.attackAbility.currentSkill.UID;
                    data.name = info.attackAbility.currentSkill.name;
                    data.hitTargets = null;
                    data.hitPositions = new Vector3[] { Vector3.zero };
                    GameObject abilityObject = new GameObject("Ability Buffer-" + data.ID);
                    abilityObject.transform.parent = behaviour.effectPoint;
                    abilityObject.transform.localPosition = Vector3.zero;
                    data.emitPoint = behaviour.effectPoint;
                    // Random.Range on floats includes both ends. For a fighter at (2, 0, 5), x
                    // falls in [2, 2.5], z in [5, 5.5], and y stays 0.
                    data.emitPosition = new Vector3(behaviour.mTransform.position.x + UnityEngine.Random.Range(0, 0.5f), behaviour.mTransform.position.y , behaviour.mTransform.position.z + UnityEngine.Random.Range(0, 0.5f));
                    data.abilityOwner = abilityObject.transform;
                    data.ownActor = info.actor;
                    data.actOn = info.aimActors[0];
                    AbilityController.Instance.TriggerAbility(data);
                }
            }
        }

        /// <summary>
        /// A null argument returns before assignment. _information then keeps its earlier value, or
        /// stays null on the first entry, and derived OnEnter methods read that instead.
        /// </summary>
        public override void OnEnter(ActorStateInfo data)
        {
            if (data == null)
                return;
            _information = data;
            _information.state = state;
        }
	}
}
