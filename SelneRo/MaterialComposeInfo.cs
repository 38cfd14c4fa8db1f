/*
 * Pairs a source prop color and count with a target color and count.
 */
using System;
using ZStart.Core.Enum;

public struct MaterialComposeInfo
{
    public PropColorType fromColor;
    public Int32 fromCount;
    public PropColorType toColor;
    public Int32 toCount;
}
