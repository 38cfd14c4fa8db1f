/*
 * On entering the dead state, stops movement and clears every ability under the fighter's ability
 * owner through AbilityController. It then disposes the shared state info and raises OnFighterDie,
 * passing the fighter itself rather than the info.
 */
using UnityEngine;
using SelneRo.Fight.Enum;
using SelneRo.Fight.Model;
using SelneRo.Fight.Controller;
using SelneRo.Fight.Common;
using SelneRo.Fight.Manager;

namespace SelneRo.Fight.State
{
	public class ActorDeadState : ActorStateBase
	{
        public override void OnEnter(ActorStateInfo data)
        {
            base.OnEnter(data);
            behaviour.isActionMove = false;

            AbilityController.Instance.ClearAllAbility(behaviour.abilityOwner);

            _information.Dispose();
            
            ActionNotifyManager<object>.ExcuteNotify(ActionNoticeType.OnFighterDie, behaviour);
        }
	}
}
