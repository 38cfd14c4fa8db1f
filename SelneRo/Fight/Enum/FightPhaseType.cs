namespace SelneRo.Fight.Enum
{
    /// <summary>
    /// No explicit values: inserting a phase renumbers every later phase, including Failed, Win and
    /// TimeOut.
    /// </summary>
    public enum FightPhaseType
    {
        /// <summary>
        /// 初始化状态
        /// </summary>
        Init,

        /// <summary>
        /// 准备状态
        /// </summary>
        Ready,

        /// <summary>
        /// 等待状态
        /// </summary>
        Wait,

        /// <summary>
        /// 开始状态
        /// </summary>
        Start,

        /// <summary>
        /// 战斗状态
        /// </summary>
        Fighting,
		
        /// <summary>
        /// 暂停状态
        /// </summary>
		Pause,

		/// <summary>
		/// 表演状态
		/// </summary>
		Performance,
		
        /// <summary>
        /// 战斗结束
        /// </summary>
        Over,

		/// <summary>
		/// 战斗奖励
		/// </summary>
		Award,

		// 失败
		Failed,
		
		// 胜利
		Win,
		
		// 时间到
		TimeOut,
		
		// 使用道具
		UseItem,
		
		// 触发战斗
		Attacking,
		
		// 刷新
		Refresh,

		// 无状态
		None,

		// 引导
		Guide,

		// 取消
		Cancel,

		// 使用助手
		UsingAssistant,

		// 选择道具
		PropSelite,

		// 收集目标
		Pop_Collect_Goal,

		// 追加创建 (a time fight lets it finish before the fight ends)
		CreateEx,
	}
}
