/*
 * Waken is a pass-through state. After the base stores the info, it immediately requests Idle with
 * that same info.
 */
using UnityEngine;
using SelneRo.Fight.Enum;
using SelneRo.Fight.Model;
using SelneRo.Fight.Controller;

namespace SelneRo.Fight.State
{
    public class ActorWakenState : ActorStateBase
    {
        public override void OnEnter(ActorStateInfo data)
        {
            base.OnEnter(data);
            behaviour.TryGotoState(FSMStateType.Idle, _information);
        }
    }
}
