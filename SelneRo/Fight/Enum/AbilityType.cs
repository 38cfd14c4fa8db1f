namespace SelneRo.Fight.Enum
{
	/// <summary>
	/// 技能类型: the kind of ability object a skill makes. The ability effect config stores the
	/// number (abi_type), and AbilityController picks the ability template by it.
	/// </summary>
	public enum AbilityType : byte
	{
		None = 0, // 无技能体
		Condition = 1, // 条件 (not made by the fighter's own skill triggers)
		StateBuffer = 2, // 状态 (carries the skill's buffers while it lives)
	}
}
