
/// <summary>
/// 关卡种类
/// </summary>
public enum LevelTypeEnum
{
    /// <summary>成长</summary>
    GrowUp = 0x01,
    /// <summary>搜索</summary>
    Search = 0x02,
    /// <summary>PVP</summary>
    PVP = 0x03,
}
