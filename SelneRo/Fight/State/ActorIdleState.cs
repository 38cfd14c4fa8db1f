/*
 * On entering idle, plays the idle animation, clears the state info and sets this fighter as its
 * actor, so damage taken while idle starts from a fresh record.
 */
using UnityEngine;
using SelneRo.Fight.Enum;
using SelneRo.Fight.Model;
using SelneRo.Fight.Controller;
using SelneRo.Fight.Manager;
using SelneRo.Fight.Util;
using ZStart.Core.Model;
using ZStart.Core.Enum;
using SelneRo.IO;

namespace SelneRo.Fight.State
{
	public class ActorIdleState : ActorHealthState
	{
        public override void OnEnter(ActorStateInfo data)
        {
            base.OnEnter(data);
            behaviour.anim.Idle();
            _information.Clear();
            _information.actor = behaviour;
        }
	}
}
