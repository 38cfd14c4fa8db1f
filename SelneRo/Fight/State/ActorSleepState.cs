/*
 * On entering sleep, stores the state info and stops the fighter's action movement.
 */
using UnityEngine;
using SelneRo.Fight.Enum;
using SelneRo.Fight.Model;
using SelneRo.Fight.Controller;



namespace SelneRo.Fight.State
{
    public class ActorSleepState : ActorStateBase
    {
        public override void OnEnter(ActorStateInfo data)
        {
            base.OnEnter(data);

            behaviour.isActionMove = false;
        }
    }
}
