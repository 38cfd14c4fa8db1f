/*
 * Serializable pairing of an AttributeType with an IconLabelComponent reference.
 */
using ZStart.Core.Enum;
using System;

[Serializable]
public struct IconLabelInfo
{
    public AttributeType type;
    public IconLabelComponent comp;
}
