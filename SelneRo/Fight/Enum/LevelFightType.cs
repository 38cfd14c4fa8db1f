namespace SelneRo.Fight.Enum
{
	/// <summary>
	/// 战斗类型
	/// </summary>
	public enum LevelFightType
	{
		/// <summary>
		/// Implicit values from 0, with None as the default of an unset field.
		/// </summary>
		None,
		PushOn,
		BossCall,
	}
}
