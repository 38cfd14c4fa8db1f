/*
 * Tracks one research countdown. The constructor stamps startTime, and cdTime turns holdTime into
 * the whole seconds still left. The timer update callback reports that count, and the over
 * callback sends an OnCDOver notification carrying this model's UID.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using ZStart.Core;
using ZStart.Core.Event;
using SelneRo.IO.Manager;
using SelneRo.IO.Enum;

namespace SelneRo.IO.Model
{
    /// <summary>
    /// 学习中的技术
    /// </summary>
    [Serializable]
    public class LearningModel : ZDataBase, ITimerHandler
    {
        public float holdTime = 0f;
        public long buildID = 0L;
        public int buildType = 0;
        public int buildLV = 0;
        public long skillID = 0L;


        /// <summary>
        /// 研究开始时间
        /// </summary>
        public float startTime = 0f;
        /// <summary>
        /// 剩余时间
        /// </summary>
        public int cdTime
        {
            get
            {
                // Elapsed real time since construction, which the game's time scale does not
                // affect. For example, holdTime 10 with 3.4 s passed leaves 6.6, which floors to
                // 6; any negative remainder is clamped to 0 first.
                float passTime = Time.realtimeSinceStartup - this.startTime;
                float temp = this.holdTime - passTime;
                if (temp < 0) temp = 0;
                return Mathf.FloorToInt(temp);
            }
        }
        /// <summary>
        /// 初始化
        /// </summary>
        public LearningModel()
        {
            this.startTime = Time.realtimeSinceStartup;
        }
        /// <summary>
        /// 时间更新事件
        /// </summary>
        /// <returns>剩余时间</returns>
        public int OnTimerUpdate()
        {
            return this.cdTime;
        }
        /// <summary>
        /// 时间结束事件
        /// </summary>
        public void OnTimerOver()
        {
            // Listeners tell which research finished by this UID string.
            IONotifyManager.SendNotify(IONotifyType.OnCDOver, this.uid);
        }
        /// <summary>
        /// UID
        /// </summary>
        public string uid { get { return this.UID; } }
    }
}
