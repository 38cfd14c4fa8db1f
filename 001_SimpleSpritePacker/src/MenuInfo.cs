using ZStart.Core.Primary;
using SelneRo.IO.Enum;
using System;
using ZStart.Core.Define;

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
