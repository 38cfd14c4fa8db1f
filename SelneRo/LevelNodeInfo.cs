using System;

/// <summary>
/// 关卡节点信息
/// </summary>
[Serializable]
public struct LevelNodeInfo
{
    /// <summary>
    /// 编号
    /// </summary>
    public Int32 id;
    /// <summary>
    /// 基本规则
    /// </summary>
    public Int64 actor;
    /// <summary>
    /// 是否是核心(BOSS)
    /// </summary>
    public bool isBoss;
    /// <summary>
    /// 最小颜色编号
    /// </summary>
    public Int32 colorMin;
    /// <summary>
    /// 最大颜色编号
    /// </summary>
    public Int32 colorMax;
    /// <summary>
    /// 最低等级
    /// </summary>
    public Int32 gradeMin;
    /// <summary>
    /// 最高等级
    /// </summary>
    public Int32 gradeMax;
    /// <summary>
    /// 最少数量
    /// </summary>
    public Int32 countMin;
    /// <summary>
    /// 最多数量
    /// </summary>
    public Int32 countMax;
    /// <summary>
    /// 金钱
    /// </summary>
    public Int32 coin;
    /// <summary>
    /// 经验
    /// </summary>
    public Int32 exp;
}
