/*
 * Body-part codes: 1 to 4 name whole regions, and 10 to 23 name separate left and right segments.
 */
using ZStart.Core.Enum;

/// <summary>
/// Left arm parts are 10 to 13 and right arm parts are 14 to 17, each set ordered shoulder, upper
/// arm, lower arm, hand. The legs run 18 to 20 on the left and 21 to 23 on the right, ordered
/// thigh, lower leg, foot.
/// </summary>
public enum LimbPartEnum
{
    /// <summary>
    /// Default is 0, outside both the region and segment ranges.
    /// </summary>
    Default = 0,
    /// <summary>头部</summary>
    Head = 1,
    /// <summary>胸部</summary>
    Chest = 2,
    /// <summary>手臂</summary>
    Arm = 3,
    /// <summary>腿部</summary>
    Leg = 4,

    /// <summary>肩膀左</summary>
    Shoulder_Left = 10,
    /// <summary>肩部右</summary>
    Shoulder_Right = 14,

    /// <summary>上臂左</summary>
    UpperArm_Left = 11,
    /// <summary>上臂右</summary>
    UpperArm_Right = 15,

    /// <summary>前臂左</summary>
    LowerArm_Left = 12,
    /// <summary>前臂右</summary>
    LowerArm_Right = 16,

    /// <summary>手左</summary>
    Hand_Left = 13,
    /// <summary>手右</summary>
    Hand_Right = 17,

    /// <summary>大腿左</summary>
    UpperLeg_Left = 18,
    /// <summary>大腿右</summary>
    UpperLeg_Right = 21,

    /// <summary>小腿左</summary>
    LowerLeg_Left = 19,
    /// <summary>小腿右</summary>
    LowerLeg_Right = 22,

    /// <summary>脚左</summary>
    Foot_Left = 20,
    /// <summary>脚右</summary>
    Foot_Right = 23,
}
