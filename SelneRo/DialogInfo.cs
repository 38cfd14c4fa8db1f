using System;

/// <summary>
/// 对话信息
/// </summary>
public struct DialogInfo
{
    /// <summary>
    /// 序号
    /// </summary>
    public Int32 step;
    /// <summary>
    /// 是否自己
    /// </summary>
    public Boolean isSelf;
    /// <summary>
    /// 对话内容
    /// </summary>
    public String talk;
    /// <summary>
    /// 音频
    /// </summary>
    public Int32 audio;
    /// <summary>
    /// 头像
    /// </summary>
    public String sprite;
}
