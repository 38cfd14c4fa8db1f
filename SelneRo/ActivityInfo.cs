
/// <summary>
/// A default instance leaves both strings null rather than empty.
/// </summary>
public struct ActivityInfo
{
    /// <summary>
    /// 标题
    /// </summary>
    public string title;
    /// <summary>
    /// 描述
    /// </summary>
    public string description;
}
