/*
 * Links an NPC template and age to a sprite, an asset string and an integer effects value.
 */
using System;

public struct NPCSkinInfo
{
    public Int32 npcTemplet;
    public Int32 npcAge;
    public String sprite;
    public String asset;
    public Int32 effects;
}
