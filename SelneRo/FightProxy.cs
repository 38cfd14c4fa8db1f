/*
 * Holds the two sides of a battle, redPlayer for the local role's fighters and bluePlayer for the
 * opponents, and fills them through FightBaseProxy's CreateFighter overloads. TryInitFight and
 * UpdateRedTeam rebuild the red master, pet and heroes from GameSession.Instance.account.owner.
 * UpdateBlueTeam builds the blue heroes and boss from a level batch. UpdateArmys builds a
 * one-against-one pair of armies for a world node, stores the enemy UID in oppoentArmy and the
 * node's pop level in popLevel. isFB chooses whether the node's default NPC or its occupant
 * supplies the enemy, so it must be set before UpdateArmys runs.
 */
using UnityEngine;
using System.Collections.Generic;
using SelneRo.IO.Model;
using ZStart.Core.Model;
using ZStart.Core.Common;
using System;
using SelneRo.IO.Enum;
using ZStart.Core;
using ZStart.Core.Enum;
using ZStart.Core.Controller;
using SelneRo.Fight.Model;
using ZStart.Core.Util;
using SelneRo.Fight.Enum;

/// <summary>
/// 游戏战斗相关操作
/// </summary>
[Serializable]
public class FightProxy : FightBaseProxy
{
    #region Field
    /// <summary>
    /// Their teams are set once in the constructor, and the shown code never replaces these
    /// objects; it only clears or refills them.
    /// </summary>
    public FightPlayerModel redPlayer;
    public FightPlayerModel bluePlayer;
    /// <summary>
    /// 准备的道具
    /// </summary>
    public List<long> readyProps;
    /// <summary>
    /// 是否副本战斗
    /// </summary>
    public bool isFB;
    /// <summary>
    /// 当前怪物等级配置
    /// </summary>
    public PopLevelInfo popLevel;
    /// <summary>
    /// 对手
    /// </summary>
    public string oppoentArmy = string.Empty;
    #endregion

    /// <summary>
    /// Creates both sides with their team already set, so the Create and Update methods can fill
    /// them at once.
    /// </summary>
    public FightProxy()
    {
        redPlayer = new FightPlayerModel();
        redPlayer.team = TeamType.Red;
        bluePlayer = new FightPlayerModel();
        bluePlayer.team = TeamType.Blue;
        readyProps = new List<long>();
    }

    #region Function
    public override void Clear()
    {
        base.Clear();
        _isFighting = false;
    }

    /// <summary>
    /// Searches the red side first and then the blue side. A uid found on neither side is logged
    /// and returns null.
    /// </summary>
    private FightActorModel GetFighter(string uid)
    {
        FightActorModel model = redPlayer.GetHero(uid);
        if (model == null)
        {
            model = bluePlayer.GetHero(uid);
        }
        if (model == null)
        {
            ZLog.Log("can not find fighter that uid = " + uid + "!!!!");
        }
        return model;
    }

    /// <summary>
    /// 登出重置
    /// </summary>
    public void Reset()
    {
        // Resets both players and leaves the other fields, such as isFB and popLevel, unchanged.
        redPlayer.Reset();
        bluePlayer.Reset();
    }
    /// <summary>
    /// 初始化战斗
    /// </summary>
    public void TryInitFight(FightModeEnum mode)
    {
        // Fills the red side without clearing its heroes first, then notifies the role messager
        // with LoginReady.
        RoleModel role = GameSession.Instance.account.owner;
        redPlayer.master = CreateFighter(role.master, TeamType.Red);
        redPlayer.AddPet(CreateFighter(role.battlePet, TeamType.Red));
        // Only actors whose roleType is HERO join as heroes; the master and pet are added
        // separately above.
        for (byte i = 0; i < role.actors.Count; i++)
        {
            ActorModel actor = role.actors[i];
            if (actor.roleType == RoleType.HERO)
            {
                redPlayer.AddHero(CreateFighter(actor, TeamType.Red));
            }
        }
        //登入结算
        GameSession.Instance.messager.role.LoginReady();
    }

    /// <summary>
    /// 组装队伍
    /// </summary>
    /// <param name="batch"></param>
    /// <returns></returns>
    public FightPlayerModel UpdateBlueTeam(LevelBatchInfo batch)
    {
        // Only the heroes are cleared. The master is overwritten only when a node is a boss, so a
        // batch with no boss keeps the previous master, and with several boss nodes the last one
        // wins.
        bluePlayer.ClearHeros();
        for (int i = 0; i < batch.nodes.Count; i++)
        {
            LevelNodeInfo node = batch.nodes[i];
            // The node index keeps the uid unique when the same actor appears more than once. For
            // example, actor 2005 at index 1 gives "BlueHero-2005-1".
            string uid = "BlueHero-" + node.actor + "-" + i;
            if (node.isBoss)
            {
                bluePlayer.master = CreateFighter(uid, node.actor, TeamType.Blue,RoleType.MASTER);
            }
            else
            {
                bluePlayer.AddHero(CreateFighter(uid, node.actor, TeamType.Blue,RoleType.HERO));
            }
        }
        return bluePlayer;
    }

    /// <summary>
    /// 创建CPU
    /// </summary>
    /// <param name="model"></param>
    /// <returns></returns>
    private OccupantModel CreateOccupant(NPCAttributeModel model)
    {
        // Turns an NPC config into an OccupantModel with the UID "NPC-Army-" plus the NPC ID. It
        // copies eight basic attributes, fills the award from robAttribute, and attaches skills as
        // raw SkillAttributeModel entries, not fight skills.
        if (model == null)
        {
            return null;
        }
        OccupantModel ret = new OccupantModel();
        ret.isNPC = true;
        ret.name = model.name;
        ret.grade = model.grade;
        ret.ID = model.ID;
        ret.UID = "NPC-Army-" + model.ID;
        ret.level = model.level;
        ret.skills = model.skills;
        //属性
        ret.attribute.AddInfo(AttributeType.SPEED, model.attribute.GetBasic(AttributeType.SPEED));
        ret.attribute.AddInfo(AttributeType.CRIT_DAMAGE, model.attribute.GetBasic(AttributeType.CRIT_DAMAGE));
        ret.attribute.AddInfo(AttributeType.HP_MAX, model.attribute.GetBasic(AttributeType.HP_MAX));
        ret.attribute.AddInfo(AttributeType.D_PERCENT, model.attribute.GetBasic(AttributeType.D_PERCENT));
        ret.attribute.AddInfo(AttributeType.CIRT_DAMAGE_PERCENT, model.attribute.GetBasic(AttributeType.CIRT_DAMAGE_PERCENT));
        ret.attribute.AddInfo(AttributeType.LUCKY, model.attribute.GetBasic(AttributeType.LUCKY));
        ret.attribute.AddInfo(AttributeType.DODGE_RATE, model.attribute.GetBasic(AttributeType.DODGE_RATE));
        ret.attribute.AddInfo(AttributeType.REALLY_DAMAGE, model.attribute.GetBasic(AttributeType.REALLY_DAMAGE));

        //掉落
        ret.award.AddInfos(model.robAttribute.collection.ToArray());

        //技能
        long[] skillArray = ret.skills;
        if (skillArray != null)
        {
            for (int i = 0; i < skillArray.Length; i++)
            {
                SkillAttributeModel skill = ConfigContext.Instance.GetSkillAttribute(skillArray[i]);
                ret.AddSkill(skill);
            }
        }
        return ret;
    }

    /// <summary>
    /// 更新赛场信息
    /// </summary>
    /// <param name="nodeID"></param>
    public void UpdateArmys(long nodeID)
    {
        // Both armies are cleared before the node is looked up, so an unknown nodeID leaves both
        // sides empty.
        RoleModel role = GameSession.Instance.account.owner;
        redPlayer.ClearArmys();
        bluePlayer.ClearArmys();
        WorldNodeModel node = role.territory.GetNode(nodeID);
        if (node == null)
        {
            return;
        }
        //blue
        string uid;
        NPCAttributeModel cpu;
        int sex;
        int grade;
        // A dungeon fight takes the node's default NPC, with sex 3, grade 0 and the NPC ID as the
        // uid. Any other fight takes these values from the node's occupant.
        if (isFB)
        {
            cpu = ConfigContext.Instance.GetNPCAttribute(node.defaultNPC);
            sex = 3;
            uid = cpu.ID.ToString();
            grade = 0;
        }
        else
        {
            cpu = ConfigContext.Instance.GetNPCAttribute(node.occupant.npc);
            sex = node.occupant.sex;
            uid = node.occupant.UID;
            grade = node.occupant.grade;
        }

        FightActorModel enemy = CreateFighter(uid,grade,cpu,sex, TeamType.Blue);
        bluePlayer.AddArmy(enemy);
        // Remembers the enemy's UID so that later code can identify the opponent army.
        oppoentArmy = enemy.UID;

       
        //触发
        string[] actorRaceNames = Enum.GetNames(typeof(ActorRaceType));
        // Maps every ActorRaceType value, NONE included, to the territory's SPEED bonus for that
        // race, keyed by its int value. This dictionary becomes the red army's race-attack
        // additions.
        Dictionary<int, float> dic = new Dictionary<int, float>();
        for (int i = 0; i < actorRaceNames.Length; i++)
        {
            ActorRaceType type = (ActorRaceType)Enum.Parse(typeof(ActorRaceType), actorRaceNames[i]);
            dic[(int)type] = role.territory.GetAddAttribute(type, AttributeType.SPEED);
        }
        
        //掉落准备
        popLevel = ConfigContext.Instance.proxy.popMap.GetLevel(cpu.level);
        List<PropBaseModel> items = new List<PropBaseModel>();
        // For each fight prop of the pop level, the item from the role's pack is used when it
        // exists; otherwise a new copy of the config prop is used. These become the red army's
        // fightProps.
        if (popLevel.fightProps != null)
        {
            for (int i = 0; i < popLevel.fightProps.Length; i++)
            {
                PropBaseModel item = role.pack.GetProp(popLevel.fightProps[i]);
                if (item == null)
                {
                    PropBaseModel model = ConfigContext.Instance.GetPropAttribute(popLevel.fightProps[i]);
                    item = new PropBaseModel();
                    item.Copy(model);
                }
                items.Add(item);
            }
        }
        // The red army uses the role's army data, with the master's sprite as its head image.
        FightActorModel actor = CreateFighter(role.army, dic, TeamType.Red, role.master.sprite, items);
        redPlayer.AddArmy(actor);
    }

    /// <summary>
    /// Unlike TryInitFight, this method clears the red heroes first and sends no LoginReady, so it
    /// can be called again without duplicating heroes.
    /// </summary>
    public void UpdateRedTeam()
    {
        RoleModel role = GameSession.Instance.account.owner;
        redPlayer.ClearHeros();
        redPlayer.master = CreateFighter(role.master, TeamType.Red);
        redPlayer.AddPet(CreateFighter(role.battlePet, TeamType.Red));
        for (byte i = 0; i < role.actors.Count; i++)
        {
            ActorModel actor = role.actors[i];
            if (actor.roleType == RoleType.HERO)
            {
                redPlayer.AddHero(CreateFighter(actor, TeamType.Red));
            }
        }
    }

    #endregion
}
