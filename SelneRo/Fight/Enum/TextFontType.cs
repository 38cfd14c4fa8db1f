namespace SelneRo.Fight.Enum
{
	/// <summary>
	/// Recover_HP is 0, so a default FightTipInfo gets this style unless type is set.
	/// </summary>
	public enum TextFontType
	{
		/// <summary>
		/// 恢复血量
		/// </summary>
		Recover_HP,
		
		/// <summary>
		/// 恢复能量
		/// </summary>
		Recover_Energy,
		
		/// <summary>
		/// 伤害1
		/// </summary>
		Damage_1,
		
		/// <summary>
		/// 伤害2
		/// </summary>
		Damage_2,
		
		/// <summary>
		/// 对白
		/// </summary>
		Dialogue,
	}
}
