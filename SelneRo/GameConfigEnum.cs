/*
 * Keys for game configuration values, used as the type field of ConfigItemInfo, which pairs a key
 * with a string value. The entries cover client settings such as version, language and addresses,
 * along with siege timing, the pop-cell minigame and stamina. They also cover UI delays, storage
 * limits, and some reward and material items. Members are not declared in numeric order, so the
 * integer codes have gaps and do not follow the listing.
 */
using System;
using ZStart.Core;
using ZStart.Core.Enum;

/// <summary>
/// The explicit values start at Time_Delay_Award = 28, which leaves 26 and 27 unassigned after
/// Time_Delay_Win. Later members jump to 41, 53, 55, 60, 62, 63, 70, 71, 81 and 82. An implicit
/// member added after any of them would continue counting from that member's value.
/// </summary>
public enum GameConfigEnum
{
    /// <summary>
    /// None is 0, and the implicit run reaches Time_Delay_Win at 25. Inserting a member anywhere
    /// before it shifts the code of every later implicit member in that run.
    /// </summary>
    None,
    /// <summary>游戏版本</summary>
    Version,
    /// <summary>语言</summary>
    Language,
    /// <summary>服务器地址</summary>
    PublicAddress,
    /// <summary>应用程序名称</summary>
    ApplicationName,
    /// <summary>平台</summary>
    OSPlatform,
    /// <summary>资源版本</summary>
    ResourceVersion,
    /// <summary>服务器接口</summary>
    ServerInterface,
    /// <summary>本地地址</summary>
    LocalAddress,

    /// <summary>攻城时间</summary>
    Invade_Time,
    /// <summary>攻城消耗1分钟</summary>
    Invade_Minute_Cost,

    /// <summary>每秒产生多少机会</summary>
    PopCell_Happy_Speed,
    /// <summary>多少时间之后进入2段</summary>
    PopCell_Time_Goal,
    /// <summary>机会泡泡飞速度</summary>
    PopCell_Speed_Fly,
    /// <summary>报警时间</summary>
    PopCell_Time_Alarm,
    /// <summary>碰壁的时间</summary>
    PopCell_Carom_Time,
    /// <summary>爆炸时间</summary>
    PopCell_Time_Pop,
    /// <summary>最高分</summary>
    PopCell_Score_Max,
    /// <summary>爆炸之后冷却时间</summary>
    PopCell_Time_CD,
    /// <summary>消灭一个可爆炸的泡泡得分</summary>
    PopCell_Score_Base,
    /// <summary>泡泡产生的速度</summary>
    PopCell_Speed_Spawn,

    /// <summary>世界节点数量</summary>
    World_Node_Number,
    /// <summary>体力恢复时间</summary>
    Power_Time,
    /// <summary>体力最高值</summary>
    Power_Max,
    /// <summary>体力消耗</summary>
    Power_Cost,
    /// <summary>PVE节点胜利后点击查看战报弹出战报</summary>
    Time_Delay_Win,
    /// <summary>显示领取界面</summary>
    Time_Delay_Award = 28,
    /// <summary>怪兽飞刀效果结束</summary>
    Time_Delay_Fly,
    /// <summary>重新刷新一批新的节点</summary>
    Time_Spawn_Node,

    /// <summary>道具背包道具栏数量</summary>
    Pack_Count_Max = 60,
    /// <summary>邮件页数限制</summary>
    Page_Count_Max = 62,
    /// <summary>通讯录上限</summary>
    Contact_Count_Max = 63,

    /// <summary>每点体力可以兑换多少钻石</summary>
    Power_Gem = 41,

    /// <summary>公会邀请玩家的奖励送多少宝石</summary>
    Corps_Commission_Player = 53,

    /// <summary>公会兑换码的奖校</summary>
    Corps_Code_Award = 55,

    /// <summary>创建资源的频率</summary>
    Effect_Resource_Update = 70,
    /// <summary>泡泡消失的时间</summary>
    Effect_Pop_Dispear = 71,

    /// <summary>骏马材料</summary>
    Prop_Horse = 81,

    /// <summary>战车材料</summary>
    Prop_Carriage = 82

}
