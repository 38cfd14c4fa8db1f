namespace SelneRo.Fight.Enum
{
	/// <summary>
	/// 战斗状态（攻击方显示）
	/// </summary>
	public enum AttackStateEnum
	{
		/// <summary>
		/// 空状态
		/// </summary>
		None = 0,

		/// <summary>
		/// 空击（非弓手面对没人）
		/// </summary>
		Empty,
		
		/// <summary>
		/// 闪避（命中率<100，弓手面对飞行）
		/// </summary>
		Miss,
		
		/// <summary>
		/// 格挡（己方持盾者）
		/// </summary>
		Block,
		
		/// <summary>
		/// 暴击（暴击率>0，防御无效）
		/// </summary>
		Crit
	}
}
