
/// <summary>
/// 邮件类型
/// </summary>
public enum EmailTypeEnum
{
    /// <summary>系统</summary>
    System = 1,
    /// <summary>个人</summary>
    Private,
}
