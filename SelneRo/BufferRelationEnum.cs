
/// <summary>
/// Buffer相关性
/// </summary>
public enum BufferRelationEnum
{
    /// <summary>空</summary>
    None,
    /// <summary>重置</summary>
    Reset,
    /// <summary>覆盖</summary>
    Cover,
    /// <summary>叠加</summary>
    Add
}
