/*
 * Six ordered states numbered 0 to 5, Full first and Dead last.
 */
namespace SelneRo.Fight.Enum
{
	/// <summary>
	/// 攻击普攻状态（代表一个身体部位缺失的时候）
	/// </summary>
	public enum ArmyStateType
	{
		Full = 0,
		Percent_80,
		Percent_60,
		Percent_40,
		Percent_20,
		Dead,
	}
}
