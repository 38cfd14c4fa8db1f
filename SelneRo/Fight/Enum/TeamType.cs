namespace SelneRo.Fight.Enum
{
	/// <summary>
	/// 队伍类型
	/// </summary>
	public enum TeamType : byte
	{
		/// <summary>
		/// Byte-backed; None is 0, so a zeroed or unassigned team reads as None.
		/// </summary>
		None,
		Blue,
		Red,
	}
}
