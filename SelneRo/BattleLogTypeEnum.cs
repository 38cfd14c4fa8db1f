
/// <summary>
/// 战报类型
/// </summary>
public enum BattleLogTypeEnum
{
    /// <summary>攻击</summary>
    Attack,
    /// <summary>战果</summary>
    Result,
    /// <summary>奖励</summary>
    Award,
    /// <summary>硬币</summary>
    Coin,
    /// <summary>经验</summary>
    Exp,
    /// <summary>道具</summary>
    Prop
}
