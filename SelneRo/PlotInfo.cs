/*
 * Holds an integer id, a 64-bit npc value and an asset string.
 */
using System;

public struct PlotInfo
{
    public Int32 id;
    public Int64 npc;
    public String asset;
}
