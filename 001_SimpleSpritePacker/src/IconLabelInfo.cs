using ZStart.Core.Primary;
using ZStart.Core.Enum;
using System;
using ZStart.Core.Define;

/// <summary>
/// Serializable lets Unity serialize this struct when it is a field.
/// </summary>
[Serializable]
public struct IconLabelInfo
{
    public AttributeType type;
    public IconLabelComponent comp;
}
