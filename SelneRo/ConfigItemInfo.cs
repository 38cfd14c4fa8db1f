using ZStart.Core;

/// <summary>
/// 配置项信息
/// </summary>
public struct ConfigItemInfo
{
    /// <summary>
    /// The value stays as text; type names the config key it belongs to.
    /// </summary>
    public GameConfigEnum type;
    public string value;
}
