/*
 * Handles the attack state. On entry it plays the attack animation, resets its timer and announces
 * the attack with the attack ability's settle info. OnUpdate releases that ability once, after
 * more than 0.1 s, and returns to Idle when the animator reports idle or after 0.5 s. It inherits
 * damage handling from ActorHealthState, so the fighter can still be hit while attacking.
 */
using UnityEngine;
using SelneRo.Fight.Enum;
using SelneRo.Fight.Model;
using SelneRo.Fight.Controller;
using SelneRo.Fight.Common;
using ZStart.Core.Enum;
using ZStart.Core.Model;
using SelneRo.Fight.Manager;
using SelneRo.Fight.Ability;

namespace SelneRo.Fight.State
{
	public class ActorAttackState : ActorHealthState
	{

        public override void OnEnter(ActorStateInfo data)
        {
            base.OnEnter(data);

            if (behaviour.speed > 0.5f)
                behaviour.anim.Attack();
            else
                behaviour.anim.Attack();
            // Resetting both values on every entry makes each attack release its ability exactly
            // once.
            counter = 0;
            isAttack = false;

            ActionNotifyManager<object>.ExcuteNotify(ActionNoticeType.OnFighterAttack, information.attackAbility.attackInfo);
        }

        private float counter = 0f;
        private bool isAttack = false;
        public override void OnUpdate()
        {
            counter += Time.deltaTime;
            // Example: with deltaTime 0.05, counter is 0.1 on the second frame (not greater than
            // 0.1) and 0.15 on the third, so the release happens on the third frame.
            if (counter > 0.1f && !isAttack)
            {
                //发射技能
                isAttack = true;
                information.attackAbility.Release();
            }

            // Because this check runs after the release check, the ability is released only if
            // more than 0.1 s has passed before the state leaves.
            if (behaviour.anim.IsAnimState(ActorAnimatorEnum.IsIdle))
            {
                behaviour.TryGotoState(FSMStateType.Idle);
            }
            else if (counter > 0.5f)
            {
                behaviour.TryGotoState(FSMStateType.Idle);
            }
        }

        public override void OnExit()
        {

        }
	}
}
