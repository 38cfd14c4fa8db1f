using SelneRo.IO.Enum;
using System;

/// <summary>
/// 菜单
/// </summary>
[Serializable]
public struct MenuInfo
{
    /// <summary>菜单类型</summary>
    public MenuFunctionType type;
    /// <summary>按钮</summary>
    public TipButton button;
}
