/*
 * Seven tags numbered 0 to 6 in declaration order, Untagged first.
 */
namespace SelneRo.Fight.Enum
{
	/// <summary>
	/// PVP游戏对象标签
	/// </summary>
	public enum GameTagEnum
	{
		Untagged,
		GameController,
		MainCamera,
		Player,
		Red,
		Blue,
		Spawn,
	}
}
