
/// <summary>
/// 广告图片信息
/// </summary>
public struct ADImageInfo
{
    /// <summary>
    /// 名称
    /// </summary>
    public string name;
    /// <summary>
    /// 描述
    /// </summary>
    public string desc;
    /// <summary>
    /// 路径
    /// </summary>
    public string path;
}
