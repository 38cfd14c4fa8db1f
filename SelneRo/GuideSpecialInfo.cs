using System;

/// <summary>
/// 指引特殊信息
/// </summary>
public struct GuideSpecialInfo
{
    public Int32 step;
    /// <summary>
    /// An array reference, so copies of the struct share it; default is null.
    /// </summary>
    public Int32[] slots;
    public Int32 item;
}
