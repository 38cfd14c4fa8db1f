using UnityEngine;
using ZStart.Core;
using SelneRo.Fight.Enum;
using SelneRo.Fight.Model;
using SelneRo.Fight.Manager;

namespace SelneRo.Fight.Ability
{
    /// <summary>
    /// 技能体: the object that AbilityController makes from an ability template. It holds the
    /// ability's data, does its work on Release, and lives for lifeTime seconds, cooling down the
    /// while; then it asks the controller to clear it (OnAbilityDestroy).
    /// </summary>
    public abstract class GameBaseAbility : ZBehaviourBase
    {
        /// <summary>
        /// 运行时间(秒)
        /// </summary>
        public float lifeTime = 1f;

        protected AbilityModel _information = null;
        private float counter = 0f;
        private bool isRunning = false;
        private bool isPaused = false;

        public AbilityModel information
        {
            get { return _information; }
        }

        /// <summary>
        /// 是否处于冷却
        /// </summary>
        public bool coolDowning
        {
            get { return isRunning; }
        }

        /// <summary>
        /// 刷新信息
        /// </summary>
        public virtual void UpdateInformation(AbilityModel model)
        {
            _information = model;
        }

        /// <summary>
        /// 启动技能
        /// </summary>
        public abstract void Release();

        /// <summary>
        /// 设置运行时间
        /// </summary>
        public void StartTime()
        {
            counter = 0f;
            isRunning = true;
        }

        public void Pause(bool pause)
        {
            isPaused = pause;
        }

        protected virtual void Update()
        {
            if (!isRunning || isPaused)
                return;
            counter += Time.deltaTime;
            if (counter >= lifeTime)
            {
                isRunning = false;
                ActionNotifyManager<object>.ExcuteNotify(ActionNoticeType.OnAbilityDestroy, this);
            }
        }

        /// <summary>
        /// The data belongs to the skill, so it is only let go; the object itself is destroyed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            isRunning = false;
            _information = null;
            base.Dispose(disposing);
        }
    }
}
