
/// <summary>
/// 格子类型
/// </summary>
public enum GridTypeEnum
{
    /// <summary>空</summary>
    None,

    /// <summary>敌人</summary>
    Monster,

    /// <summary>伙伴</summary>
    Hero
}
