namespace SelneRo.Fight.Enum
{
	public enum FSMStateType
	{
		/// <summary>
		/// Values are explicit, so reordering members keeps their numbers, but changing a number
		/// breaks stored or serialized ones.
		/// </summary>
		None = 0,
		Spawn = 1, // 生出 ( 强制 )
		Sleep = 2, // 睡觉 ( 强制 )
		Waken = 3, // 觉醒 ( 强制 )
		Idle = 4, // 闲置 ( 非强制 )
		Dodge = 5, // 闪躲 ( 强制 )
		Hurt = 6, // 受伤 ( 强制 )
		Dead = 7, // 死亡 ( 强制 )
		Attack = 8, // 攻击 ( 非强制 )

		Defence = 9, // 防御 ( 强制 )
		Victory = 10, // 胜利 ( 强制 )
		Failed = 11, // 失败 ( 强制 )
		Forward = 12, // 前进 ( 非强制 )
		Towards = 13, // 瞄准 ( 非强制 )
		Hands = 14, // 拔枪 ( 非强制 )
		HitDown = 15, // 打击倒地 ( 强制 )

		Armed = 16, // 放枪 ( 强制 )
		Repel = 17, // 击退
		Backward = 18, // 后撤 ( 非强制 )
		Perform = 19, // 效果 ( 非强制 )

		Catch = 20, // 投掷 ( 非强制 )
		Escape = 21, // 逃跑 ( 强制 )

		Idle02 = 22, // 闲置2
		Lifting = 23, // 升起
		Prepare = 24, // 准备
		Rising = 25, // 上升
		Select = 26, // 选中
		TISP = 27, // 提示
		ZSTATE_FALL = 28, // 下落
		ZSTATE_POP_MERGER = 29, // 合并
	}
}
