
/// <summary>
/// 战斗模式
/// </summary>
public enum BattleModeEnum : byte
{
    /// <summary>空</summary>
    None = 0x00,
    /// <summary>简单</summary>
    Easy = 0x01,
    /// <summary>普通</summary>
    Normal = 0x02,
    /// <summary>困难</summary>
    Hard = 0x03,
}
