/*
 * Runs a finite state machine on a Unity component. States are kept in stateList and looked up by
 * their FSMStateType tag, and _currentState receives every per-frame, physics, trigger, gizmo and
 * ability-damage callback that this behaviour forwards. Subclasses fill the list and switch
 * between states. This class adds deletion, lookup and a one-level push/pop: PushState in
 * RoleActionBase saves the interrupted state in _previousStateForPop, and PopState restores it.
 * Awake must run before any state is added, because it creates the list; it also subscribes this
 * GameObject to ability-damage notices.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.Events;

using ZStart.Core;
using ZStart.Core.Util;
using SelneRo.Fight.Manager;
using SelneRo.Fight.Enum;
using SelneRo.Fight.State;
using SelneRo.Fight.Model;

namespace SelneRo.Fight
{
    public abstract class FSMActionBase : ZBehaviourBase
    {

        [SerializeField]
        protected FSMStateBase _previousState;

        [SerializeField]
        protected FSMStateBase _currentState;

        /// <summary>
        /// Filled by a push and cleared by PopState. Only one level is kept, so a second push
        /// overwrites the first saved state.
        /// </summary>
        protected FSMStateBase _previousStateForPop;

        protected List<FSMStateBase> stateList;

        /// <summary>
        /// True between a push and the matching PopState.
        /// </summary>
        public bool _statePushed;

        #region MemberVariable
        public FSMStateBase previousState { get { return this._previousState; } }
        public FSMStateBase currentState { get { return this._currentState; } }
        #endregion


        #region MonoBehRegion
        protected virtual void Awake()
        {
            this.stateList = new List<FSMStateBase>();
            // The listener is keyed to this GameObject, so only notices sent for it reach
            // Action_AbilityDamage.
            ActionNotifyManager<object>.AddListener(ActionNoticeType.OnAbilityDamage, this.gameObject, Action_AbilityDamage);
        }

        protected virtual void Start()
        {
        }

        void Update()
        {
            // The subclass hook runs before the current state's update in each frame.
            this.OnUpdate();
            if (_currentState != null) _currentState.OnUpdate();
        }

        void FixedUpdate()
        {
            if (_currentState != null) _currentState.OnFixedUpdate();
        }

        void LateUpdate()
        {
            if (_currentState != null) _currentState.OnLateUpdate();
        }

        void OnTriggerEnter2D(Collider2D other)
        {
            _currentState.OnTriggerEnter(other);
        }

        void OnTriggerExit2D(Collider2D other)
        {
            _currentState.OnTriggerExit(other);
        }

        /// <summary>
        /// 绘制线
        /// </summary>
        void OnDrawGizmos()
        {
            this.OnGizmos();
            _currentState.OnDrawGizmos();
        }
        #endregion

        #region oper the state
        /// <summary>
        /// 初始化各种状态
        /// </summary>
        virtual public void InitState()
        {

        }

        virtual public void AddState(FSMStateType inEnum, FSMStateBase inState)
        {
        }

        /// <summary>
        /// Removes only the first state whose tag matches, and logs an error when none does. It
        /// does not change _currentState, even if the removed state is the current one.
        /// </summary>
        public void DeleteState(FSMStateType type)
        {
            for (int i = 0; i < this.stateList.Count; i++)
            {
                FSMStateBase state = this.stateList[i];
                if (state.state == type)
                {
                    this.stateList.RemoveAt(i);
                    return;
                }
            }
            Debug.LogError(string.Format("{0}: {1} {2}", "Unable to Delete State", type.ToString(), "because state is not in List."));
        }

        protected bool HasState(FSMStateType type)
        {
            for (int i = 0; i < this.stateList.Count; i++)
            {
                FSMStateBase state = this.stateList[i];
                if (state.state == type) return true;
            }
            return false;
        }

        protected FSMStateBase GetStateInfo(FSMStateType type)
        {
            for (int i = 0; i < this.stateList.Count; i++)
            {
                FSMStateBase state = this.stateList[i];
                if (state.state == type) return state;
            }
            return null;
        }

        /// <summary>
        /// Ends a push: the pushed state gets OnExit, and the saved state becomes current again
        /// without an OnEnter call, so it resumes as it was. _previousState is left as it is.
        /// </summary>
        public void PopState()
        {
            if (_previousStateForPop == null)
            {
                Debug.LogError("FSM ERROR: Null reference is not allowed. _previousStateForPop returned Null.");
                return;
            }

            // If the saved state was deleted in the meantime, the pushed state stays current and
            // the saved slot is kept.
            if (HasState(_previousStateForPop.state))
            {
                _currentState.OnExit();
                _currentState = _previousStateForPop;
                _statePushed = false;
                _previousStateForPop = null;
            }
            else
            {
                Debug.LogError(string.Format("{0}: {1} {2}", "Unable to GoToPrevious", _previousStateForPop.ToString(), " because state is not in List anymore."));
            }
        }
        #endregion


        virtual protected void OnUpdate()
        {

        }

        virtual protected void OnGizmos()
        {

        }

        void Action_AbilityDamage(object data)
        {
            // Payloads that are not an AbilityModel are ignored.
            if (data == null) return;

            if (data is AbilityModel)
            {
                AbilityModel t = data as AbilityModel;
                this._currentState.OnAbilityDamage(t);
            }
        }
    }
}
