
/// <summary>
/// 通用邮件
/// </summary>
public enum EmailCommonEnum
{
    /// <summary>默认</summary>
    Default = 0,
    /// <summary>敌军反击</summary>
    FightRobot = 1,
    /// <summary>通知</summary>
    Notify = 2,
    /// <summary>国库</summary>
    Treasury = 3,
    /// <summary>充值</summary>
    Recharge = 4,
    /// <summary>礼品</summary>
    Gift = 5,
    /// <summary>世界活动</summary>
    WorldGame = 6,
}
