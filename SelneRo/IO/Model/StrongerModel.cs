using System.Collections.Generic;
using SelneRo.IO.Enum;

namespace SelneRo.IO.Model
{
    public class StrongerModel : ZStart.Core.ZDataBase
    {
        /// <summary>
        /// 事件列表
        /// </summary>
        public List<StrongEventInfo> events;
        /// <summary>
        /// 强化类型
        /// </summary>
        public ExceptionState reason = ExceptionState.Role_Strongest;
        /// <summary>
        /// 离开文献等级还差
        /// </summary>
        public int needToMax = 0;
        /// <summary>
        /// 君主攻击
        /// </summary>
        public int leaderAttack = 0;
        /// <summary>
        /// 子将攻击
        /// </summary>
        public int childAttack = 0;
        /// <summary>
        /// 初始化
        /// </summary>
        public StrongerModel()
        {
            // The list is created here so AddEvent can append without a null check; it starts
            // empty and accepts duplicates.
            events = new List<StrongEventInfo>();
        }
        /// <summary>
        /// 添加事件
        /// </summary>
        /// <param name="info">事件</param>
        public void AddEvent(StrongEventInfo info)
        {
            this.events.Add(info);
        }
    }
}
