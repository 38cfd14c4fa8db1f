/*
 * Pairs an ActorRaceType with a 64-bit skill value.
 */
using System;
using ZStart.Core.Enum;

public struct PopAddInfo
{
    public ActorRaceType race;
    public Int64 skill;
}
