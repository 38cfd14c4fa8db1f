/*
 * On entering victory, stops movement, clears all abilities under the fighter's ability owner and
 * disposes the state info. It does the same as the dead state but raises no notification.
 */
using UnityEngine;
using SelneRo.Fight.Enum;
using SelneRo.Fight.Model;
using ZStart;
using ZStart.Core;
using SelneRo.Fight.Controller;
using SelneRo.IO;
using SelneRo.Fight.Common;
using SelneRo.Fight.Manager;

namespace SelneRo.Fight.State
{
    public class ActorVictoryState : ActorStateBase
    {
        public override void OnEnter(ActorStateInfo data)
        {
            base.OnEnter(data);
            behaviour.isActionMove = false;

            AbilityController.Instance.ClearAllAbility(behaviour.abilityOwner);

            _information.Dispose();
        }
    }
}
