/*
 * Base for states in which a fighter can take hits. Ability damage stores the hurt ability and its
 * owner in the state info, finds this fighter's tip entry in the attack's settle info, and applies
 * it. CheckDamage updates health and plays the hurt animation. It then either enters Dead with the
 * same info, or raises OnFighterInjured and fires a configured defensive attack skill.
 */
using UnityEngine;
using SelneRo.Fight.Enum;
using SelneRo.Fight.Model;
using SelneRo.Fight.Controller;
using SelneRo.Fight.Common;
using SelneRo.Fight.Manager;
using ZStart.Core.Enum;

namespace SelneRo.Fight.State
{
    public class ActorHealthState : ActorStateBase
    {
        public override void OnAbilityDamage(AbilityModel ability)
        {
            Attacked(ability);
        }

        protected virtual void Attacked(AbilityModel ability)
        {
            _information.hurtAbility = ability;
            // Clearing attackAbility makes the info describe being hit rather than attacking.
            _information.attackAbility = null;
            _information.actor = ability.ownActor;
            // The tip entry is found by this fighter's UID. A missing entry yields a default tip,
            // and that still goes through UpdateHealth and the hurt animation.
            AttackTipInfo info = ability.attackInfo.GetTipInfo(behaviour.fighter.UID);
            CheckDamage(_information.actor, info);
        }

        protected void CheckDamage(RoleAction attacker, AttackTipInfo info)
        {
            // Without an attacker, health is not changed and no animation plays.
            if (attacker == null)
                return;
            //扣血或加血， 目标角色进入相应的状态
            bool dead = behaviour.UpdateHealth(info.state, info.offset, true);
            behaviour.anim.Hurt();
            if (dead)
            {
                behaviour.TryGotoState(FSMStateType.Dead, _information);
            }
            else
            {
                ActionNotifyManager<object>.ExcuteNotify(ActionNoticeType.OnFighterInjured, behaviour);
                long skillID = behaviour.fighter.GetActiveSkillID(SkillType.AttackSkill, AbilityTriggerType.Defense);
                // Only an ID above zero counts as a configured defensive skill; 0 skips the
                // counterattack.
                if (skillID > 0)
                {
                    AttackSettleInfo tmpAsi = behaviour.TryAttack(skillID);
                    behaviour.PlayAttack(tmpAsi);
                }
            }
        }
    }
}
