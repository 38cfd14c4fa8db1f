
/// <summary>
/// 攻击模式
/// </summary>
public enum FightModeEnum
{
    /// <summary>Null</summary>
    Null = 0,

    /// <summary>PVE时间</summary>
    PVE_Time = 1,

    /// <summary>PVE回合</summary>
    PVE_Number = 2,

    /// <summary>PVE辅助</summary>
    PVE_Assist = 3,

    /// <summary>PVP自动</summary>
    PVP_Auto = 7,

    /// <summary>PVP选择</summary>
    PVP_Option = 8,
}
