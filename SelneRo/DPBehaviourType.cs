
/// <summary>
/// 数据平台行为记录
/// </summary>
public enum DPBehaviourType
{
    /// <summary>登录</summary>
    Login,
    /// <summary>升级角色 LEVEL 才开放</summary>
    Upgrade_Role,
    /// <summary>开始关卡</summary>
    Level_Begin,
    /// <summary>完成关卡</summary>
    Level_Complete,
    /// <summary>购买道具</summary>
    Prop_Purchase,
    /// <summary>使用道具</summary>
    Prop_Use,
    /// <summary>任务 NEWCOMER 才开放</summary>
    Mission,
    /// <summary>领取关卡奖品 - 操作了关卡奖励后</summary>
    Reward_Level,
    /// <summary>领取星级奖品 - 操作了星级奖励后</summary>
    Reward_Star,
}
