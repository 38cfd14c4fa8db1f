using System;
using ZStart.Core;

/// <summary>
/// Backed by a byte, so values must stay within 0 to 255. Task and Mission share a description but
/// are distinct values 6 and 7.
/// </summary>
public enum ConfigFileTypeEnum : Byte
{
    /// <summary>
    /// Numbering is implicit, so declaration order fixes every value.
    /// </summary>
    None,
    /// <summary>关卡</summary>
    Level,
    /// <summary>道具</summary>
    Prop,
    /// <summary>技能</summary>
    Skill,
    /// <summary>效果</summary>
    Effect,
    /// <summary>音频</summary>
    Audio,
    /// <summary>任务</summary>
    Task,
    /// <summary>任务</summary>
    Mission,
    /// <summary>指引</summary>
    Guide,
    /// <summary>VIP</summary>
    VIP,
    /// <summary>商贸</summary>
    Store,
    /// <summary>剧情</summary>
    Story,
    /// <summary>资源域</summary>
    Bundle,
    /// <summary>道具路径</summary>
    PropsPath,
    /// <summary>技能路径</summary>
    SkillsPath,
    /// <summary>Pve地图</summary>
    PVEMap,
    /// <summary>Pvp地图</summary>
    PVPMap,
    /// <summary>场景</summary>
    Scene,
    /// <summary>属性</summary>
    Attribute,
    /// <summary>能力效果</summary>
    AbilityEffect,
    /// <summary>矩阵槽</summary>
    MatrixSlot,
    /// <summary>行动效果</summary>
    ActorEffect,
    /// <summary>角色种族</summary>
    Race,
    /// <summary>成就</summary>
    Achieve,
    /// <summary>道具类型</summary>
    PropTypes,
    /// <summary>气泡格</summary>
    PopCell,
    /// <summary>气泡皮肤</summary>
    PopTemplet,
    /// <summary>基地城市</summary>
    HomeCity,
    /// <summary>NPC</summary>
    NPC,
    /// <summary>NPC皮肤</summary>
    NPCSkin,
    /// <summary>世界地图</summary>
    World,
    /// <summary>公会升级</summary>
    CorpsUp,
    /// <summary>素材</summary>
    Assets,
    /// <summary>广告图片</summary>
    ADImages,
    /// <summary>地图副本</summary>
    MapFB,
    /// <summary>
    /// TestData is last at 35; a member added before it shifts its value.
    /// </summary>
    TestData,
}
