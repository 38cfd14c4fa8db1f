
/// <summary>
/// 箭头方向
/// </summary>
public enum ArrowDirectionEnum
{
    /// <summary>上</summary>
    Top,
    /// <summary>上右</summary>
    TopRight,
    /// <summary>右</summary>
    Right,
    /// <summary>下右</summary>
    BottomRight,
    /// <summary>下</summary>
    Bottom,
    /// <summary>下左</summary>
    BottomLeft,
    /// <summary>左</summary>
    Left,
    /// <summary>上左</summary>
    TopLeft,
    /// <summary>水平</summary>
    Horizontal,
    /// <summary>垂直</summary>
    Vertical,
    /// <summary>没有</summary>
    None
}
