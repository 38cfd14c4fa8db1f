/*
 * Adds transition logic to the role state machine. Each state is registered once per tag, with
 * this role as its owner. Control moves between states by a plain switch, by a swap back to the
 * previous state, or by a push that PopState later undoes. Each transition carries an
 * ActorStateInfo into the new state's OnEnter.
 */
using UnityEngine;
using ZStart.Core;
using System.Collections.Generic;
using ZStart.Core.Util;
using SelneRo.Fight.Manager;
using SelneRo.Fight.Util;
using SelneRo.Fight.Enum;
using SelneRo.Fight.State;
using SelneRo.Fight.Model;

namespace SelneRo.Fight
{
    public abstract class RoleActionBase : FSMActionBase
    {
		/// <summary>
		/// Holds the latest state data handed to a transition; RoleAction.TryGotoState writes it.
		/// </summary>
		public ActorStateInfo stateInfo;

		public void AddState( FSMStateType inEnum, ActorStateBase inState )
		{
			if( inState == null )
			{
				UnityEngine.Debug.LogError("FSM ERROR: Null reference is not allowed");
				return;
			}

            // An empty list can hold no duplicate, so the first state is added without the check.
            // A state with a duplicate tag is logged and not added.
            if (this.stateList.Count == 0)
            {
                inState.behaviour = this as RoleAction;
                inState.state = inEnum;
                this.stateList.Add(inState);
            }
            else if (HasState(inEnum))
			{
				UnityEngine.Debug.LogError(string.Format("{0}: {1} {2}", "Unable to Add State", inState.ToString(), "because state has already been added."));
			}
			else
			{
                inState.behaviour = this as RoleAction;
				inState.state = inEnum;
                this.stateList.Add(inState);
			}
		}

        protected void GoToState(ActorStateInfo data)
        {
            this.GoToState(data.inState, data);
        }

        /// <summary>
        /// A tag with no registered state is skipped silently, without a log.
        /// </summary>
        protected void GoToState(FSMStateType type, ActorStateInfo data)
        {
            FSMStateBase state = this.GetStateInfo(type);
            if (state != null)
            {
                this.GoToState(state, data);
            }
        }

        private void GoToState(FSMStateBase inState, ActorStateInfo data)
        {
            if (inState == null)
            {
                UnityEngine.Debug.LogError("FSM ERROR: Null reference is not allowed");
                return;
            }

            if (this.HasState(inState.state))
            {
                // Expects a current state to exist, because OnExit is called on it. The old state
                // is kept as _previousState for GoToPreviousState.
                _previousState = _currentState;
                _previousState.OnExit();
                _currentState = inState;
                _currentState.OnEnter(data);
            }
            else
            {
                UnityEngine.Debug.LogError(string.Format("{0}: {1} {2}", "Unable to GoToState(", inState.ToString(), ") because state is not in List."));
            }
        }
		
		public void GoToPreviousState(ActorStateInfo userData)
		{
			if( _previousState == null )
			{
				UnityEngine.Debug.LogError("FSM ERROR: Null reference is not allowed. _previousState returned Null.");
				return;
			}
			// Swaps the current and previous states, so two calls in a row return to the start.
			// From Idle into Attack, one call goes back to Idle with Attack as previous, and a
			// second call goes to Attack again.
			if( HasState( _previousState.state ) )
			{
				FSMStateBase tempState = _currentState;
				
				_currentState.OnExit();
				_previousState.OnEnter(userData);
				
				_currentState = _previousState;
				_previousState = tempState;
			}
			else
			{
				UnityEngine.Debug.LogError(string.Format("{0}: {1} {2}", "Unable to GoToPrevious", _previousState.ToString(), " because state is not in List anymore."));
			}
		}

        public void PushState(FSMStateType type, ActorStateInfo data)
        {
            FSMStateBase state = this.GetStateInfo(type);
            if(state != null) this.PushState(state, data);
        }

        private void PushState(FSMStateBase inState, ActorStateInfo data)
        {
            if (inState == null)
            {
                UnityEngine.Debug.LogError("FSM ERROR: Null reference is not allowed");
                return;
            }

            if (this.HasState(inState.state))
            {
                // The interrupted state gets no OnExit and _previousState is not changed, so
                // PopState can resume the state as it was.
                _previousStateForPop = _currentState;
                _currentState = inState;
                _currentState.OnEnter(data);
                _statePushed = true;
            }
            else
            {
                UnityEngine.Debug.LogError(
                    string.Format("{0}: {1} {2}", "Unable to PushState(", inState.ToString(), ") because state is not in List."));
            }
        }
    }
}
