/*
 * Seven grades, each with an integer value equal to the number in its name.
 */
using ZStart.Core.Enum;

/// <summary>
/// 格子攻击优先级
/// </summary>
public enum GridPriorityEnum
{
    Grade_0 = 0,
    Grade_1 = 1,
    Grade_2 = 2,
    Grade_3 = 3,
    Grade_4 = 4,
    Grade_5 = 5,
    Grade_6 = 6,
}
