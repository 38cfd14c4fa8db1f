/*
 * Declares plain data structs and enums for phases, HUD text, fonts, scenes, props, VIP tiers,
 * upgrades, tiles and pieces, plus a sprite packer action type; none of them carry behavior. The
 * structs are value types, so assigning one copies its fields, and a default instance has zeroed
 * numbers, null references and each enum at 0.
 */
using UnityEngine;
using SelneRo.Fight.Enum;
using ZStart.Core.Enum;
using ZStart.Core.Model;


using UnityEngine.UI;
using System;

public struct PopPhaseInfo
{
    public FightPhaseType state; //阶段枚举

    public long effect; //效果
    public long audio;  //音效

    public float delay;
}

/// <summary>
/// Serializable lets Unity store fields of this struct on a component, so the four Text references
/// can be assigned per race in the inspector.
/// </summary>
[Serializable]
public struct PopHUDTextInfo
{
    public ActorRaceType race;

    public Text numText;    //数量
    public Text tipText;    //简介
    public Text addText;    //变化
    public Text remarkText; //标注
}

// 字体
[Serializable]
public struct TextFontInfo
{
    public TextFontType type;

    public Font font;
    public int size;
}

//Model部分*****************************************************



public struct SceneInfo
{
    public int id;
    public string name;

    public string asset;
    public int bundle; 
    public int music;   
}

// 图片信息
public struct ResourceInfo
{
    public bool isOut;
    public AttributeType type;
    public Vector3 worldPosition;
}

/// <summary>
/// 道具兑换信息
/// </summary>
public struct PropExchangeInfo
{
    public PropType mainType;
    public int subType;
    public PropColorType color;
    public int cost;
}

/// <summary>
/// VIP信息
/// </summary>
public struct VIPInfo
{
    public string name;
    public string desc;

    public int grade;
    public int gem;
    public int addSlot;
    public float activeSon;
    public float activeGrandson;
    public float reserveSon;
    public float reserveGrandson;

    public int costMoney;

    public string vipSprite;
    public string rightSprite;
}

/// <summary>
/// 技能关联设置信息
/// </summary>
public struct SkillRelationInfo
{
    public PropType sourceMain;
    public int sourceSub;

    public int limitGrade;

    public PropType destMain;
    public int destSub;
}

/// <summary>
/// 服务器状态
/// </summary>
public enum ServerStateEnum
{
    /// <summary>
    /// Numbering starts at 1, so Busy is 2 and Recommend is 5; a zero-initialized value matches no
    /// named member.
    /// </summary>
    Full=1,//爆满
    Busy,//繁忙
    Free,//畅通
    Maintain,//维护
    Recommend//推荐
}

/// <summary>
/// 升级状态
/// </summary>
public enum UpStateEnum
{
    /// <summary>
    /// Being 0, Create_Could is what the state field of a default UpgradeInfo reads as.
    /// </summary>
    Create_Could = 0,
    Less_AP,
    Less_Territory,
    Less_Building,
    Less_Grade,
    Less_Resource,
    Limit_Grade,
    Up_Could,
    Up_Learning,
    Superior,
    Unknow
}

/// <summary>
/// 升级状态信息
/// </summary>
public struct UpgradeInfo
{
    public UpStateEnum state;

	public string paramStr;
	public int paramInt;
}

public struct PopSlotSkillInfo
{
    public PopSlotUnit slot;
    public SkillAttributeModel skill;
}

/// <summary>
/// 瓷砖状态
/// </summary>
public enum TileStatusEnum : byte
{
    Locked = 0,         // 已上锁
    Unlocked,           // 未解锁
    Passed,             // 已通过
    NewlyOpened         // 刚解锁
}

/// <summary>
/// 棋子状态
/// </summary>
public enum PopStateEnum
{
    /// <summary>
    /// Normal is declared as Block, so both names share 0 and compare equal.
    /// </summary>
    Block = 0,
    Race_Yellow,
    Race_Red,
    Race_Blue,
    Race_Green,
    Race_Magenta,
    /// <summary>
    /// Prop is pinned at 6, directly after Race_Magenta at 5, so race values run 1 to 5.
    /// </summary>
    Prop = 6,
    Normal = Block,
    None = 7,

    /// <summary>
    /// Bomb sits at 99, apart from the 0 to 7 range above.
    /// </summary>
    Bomb = 99,
}

/// <summary>
/// 棋子图形模式
/// </summary>
public enum PopShapeEnum
{
    Null = 0,
    Cross,
    Square_Cornor,
    Square_NoCornor,
    X,
    Diamond,
    Horizontal,
    Vertical,
    X3,
    Single
}

/// <summary>
/// 棋子道具类型
/// </summary>
public enum PopItemTypeEnum
{
    Unknow = 0,
    AddTime,
    Hammer,
    Resort,
    Filling,
    MagicStick,
    AddSoldiers,
    Assimilate,
    Bomb,
    Discolor
}

/// <summary>
/// 棋子相关条件类型
/// </summary>
public enum PopGoalTypeEnum
{
    /// <summary>
    /// Win is the zero default; Score ends the list at 12.
    /// </summary>
    Win = 0,
    Rescue_Prop,
    Batch_Max,
    Energy_Number,
    Block_Ice,
    Block_Snow,
    Bomb_Race,
    Bomb_Shape,
    Carom_1,
    Carom_2,
    Carom_3,
    Carom_4,
    Score
}

namespace SimpleSpritePacker
{
    [Serializable]
    public enum SPActionType
    {
        /// <summary>
        /// Sprite_Add is 0, the default action.
        /// </summary>
        Sprite_Add = 0,
        Sprite_Remove
    }
}
