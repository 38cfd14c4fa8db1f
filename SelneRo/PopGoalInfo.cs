/*
 * Pairs a PopGoalTypeEnum with 64-bit effect and audio values.
 */
using System;

public struct PopGoalInfo
{
    public PopGoalTypeEnum type;
    public Int64 effect;
    public Int64 audio;
}
