using System;

/// <summary>
/// 矩阵槽位信息
/// </summary>
public struct MatrixSlotInfo
{
    /// <summary>
    /// 编号
    /// </summary>
    public Int32 id;
    /// <summary>
    /// 组编号
    /// </summary>
    public Int32 group;
    /// <summary>
    /// 槽编号
    /// </summary>
    public Int32 slot;
}
