namespace SelneRo.Fight.Enum
{
	/// <summary>
	/// 状态类型
	/// </summary>
	public enum BufferStateType
	{
		None = 0,
		Violent = 1, // 狂暴 (攻击力升高)
		Bloodsucking = 2, // 吸血 (伤害吸收)
		Dark = 3, // 黑暗 (命中率降低)
		Dizziness = 4, // 眩晕 (无法行动)
		Guard = 5, // 护盾 (伤害抵消)
		Rescue = 6, // 治疗 (生命恢复)
		Poisoning = 7, // 中毒 (生命流失)
		Slow = 8, // 缓速 (连续行动能量消耗+条)
		Freeze = 9, // 冰封 (无法战斗/可以防御)
		
		/// <summary>
		/// Recover was added after Freeze as 10; give any new kind an explicit number too.
		/// </summary>
		Recover = 10, // 复苏 (死亡恢复)
	}
}
