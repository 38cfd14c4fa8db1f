/*
 * Builds the FightActorModel fighters for a battle from four kinds of source data: a prop template
 * looked up by ID, a client-side ActorModel, a server OccupantModel and an NPCAttributeModel. Each
 * CreateFighter overload fills identity fields, sets HP (and energy in the first two overloads),
 * copies a fixed set of attribute types, and then resolves the fighter's skills. Skills are
 * resolved through the chain CreateFightSkill(uid, long[]) → CreateFightSkills →
 * CreateFightSkill(uid, SkillAttributeModel), and that last method is the only place where an
 * AbilityModel and buffer effects are attached. Config lookups go through the
 * ConfigContext.Instance singleton. The _isFighting flag is exposed read-only and reset to false
 * by Clear.
 */
using UnityEngine;
using SelneRo.Fight.Model;
using ZStart.Core;
using System.Collections.Generic;
using ZStart.Core.Model;
using ZStart.Core.Enum;
using SelneRo.Fight.Enum;
using SelneRo.IO.Manager;
using ZStart.Core.Util;
using ZStart.Core.Controller;

/// <summary>
/// 战斗代理类
/// </summary>
public class FightBaseProxy : GameBaseProxy
{
    #region 战斗
    /// <summary>
    /// 是否正在战斗中
    /// </summary>
    [SerializeField]
    protected bool _isFighting;
    /// <summary>
    /// 玩家阵营
    /// </summary>
    public TeamType team = TeamType.Red;

    /// <summary>
    /// Read-only view of _isFighting; there is no setter, so only this class and its subclasses can
    /// change the flag.
    /// </summary>
    public bool isFighting
    {
        get { return _isFighting; }
    }

    /// <summary>
    /// 根据技能属性构建战斗技能
    /// </summary>
    /// <param name="uid"></param>
    /// <param name="skill"></param>
    /// <returns></returns>
    protected FightSkillModel CreateFightSkill(string uid,SkillAttributeModel skill)
    {
        // A null skill gives a null result. Every caller drops null results, so a skill missing
        // from config leaves the fighter without that skill and raises no error.
        if (skill == null)
        {
            return null;
        }
        FightSkillModel ret = new FightSkillModel();
        ret.ID = skill.ID;
        // The UID joins the owner uid and the skill ID with "-". For example, uid
        // "BlueHero-2005-1" and skill 1001 give "BlueHero-2005-1-1001". The ability receives the
        // same string, so the skill and its ability share one identifier.
        ret.UID = uid + "-" + skill.ID;
        ret.Copy(skill);
        // An ability and buffer effects are built only when the effects ID is positive and the
        // skill is not SUMMONING. In every other case the returned skill carries only the copied
        // attributes.
        if (skill.effects > 0 && skill.type != SkillType.SUMMONING)
        {
            AbilityModel abi = new AbilityModel();
            abi.ID = skill.ID;
            abi.effectInfo = ConfigContext.Instance.GetAbilityEffect(skill.effects);
            abi.currentSkill = skill;
            abi.name = skill.name;
            abi.UID = uid + "-" + skill.ID;
            // The ability and the fight skill reference each other: abi.fightSkill points to ret,
            // and ret.SetAbility stores abi.
            abi.fightSkill = ret;
            ret.SetAbility(abi);
            //做BUFF
            for (int i = 0; i < skill.buffers.Count; i++)
            {
                // The buffer object is taken from the passed-in skill and its UID is written in
                // place, so the skill model itself is changed. skill.buffers must be non-null
                // here, because Count is read unconditionally.
                BufferAttributeModel buffer = skill.buffers[i];
                buffer.UID = skill.ID + " - " + buffer.ID;
                ret.AddBufferEffect(ConfigContext.Instance.GetAbilityEffect(buffer.effects));
            }
        }
        return ret;
    }

    /// <summary>
    /// 根据技能属性数组构建战斗技能数组
    /// </summary>
    /// <param name="skills"></param>
    /// <returns></returns>
    protected FightSkillModel[] CreateFightSkills(string uid,SkillAttributeModel[] skills)
    {
        // Returns null instead of an empty array when ListUtil.IsNull holds, so every caller
        // checks for null before iterating.
        if (ListUtil.IsNull(skills))
        {
            return null;
        }
        // Null results are skipped, so the output can be shorter than the input. For example,
        // three skills of which one yields null give a two-element array.
        List<FightSkillModel> retList = new List<FightSkillModel>();
        for (int i = 0; i < skills.Length; i++)
        {
            FightSkillModel item = CreateFightSkill(uid,skills[i]);
            if (item != null)
            {
                retList.Add(item);
            }
        }
        return retList.ToArray();
    }

    /// <summary>
    /// 根据技能编号数组构建战斗技能数组
    /// </summary>
    /// <param name="uid"></param>
    /// <param name="skills"></param>
    /// <returns></returns>
    protected FightSkillModel[] CreateFightSkill(string uid,long[] skills)
    {
        if (ListUtil.IsNull(skills))
        {
            return null;
        }
        SkillAttributeModel[] transients = new SkillAttributeModel[skills.Length];
        for (int i = 0; i < skills.Length; i++)
        {
            // If the config has no entry for an ID, that slot holds whatever GetSkillAttribute
            // returns. A null slot is later dropped by CreateFightSkills.
            transients[i] = ConfigContext.Instance.GetSkillAttribute(skills[i]);
        }
        return CreateFightSkills(uid,transients);
    }

    /// <summary>
    /// Copies the source's basic value and its max value, truncated to int, into the destination,
    /// with zeros for the two middle arguments. For example, basic 12.5 and max 40.9 become
    /// AddInfo(type, 12.5, 0, 0, 40).
    /// </summary>
    private void UpdateAttribute(AttributeType type, AttributeModel destModel, AttributeModel sourModel)
    {
        float basic = sourModel.GetBasic(type);
        float finalValue = sourModel.GetMax(type);
        destModel.AddInfo(type, basic, 0, 0, (int)finalValue);
    }
    /// <summary>
    /// 根据宠物模板编号创建战斗卡牌
    /// </summary>
    /// <param name="uid">唯一编号</param>
    /// <param name="id">模板编号</param>
    /// <param name="team">阵营类型</param>
    /// <param name="type">角色类型</param>
    /// <returns></returns>
    protected FightActorModel CreateFighter(string uid, long id, TeamType team,RoleType type)
    {
        // The template is looked up as PropType.ETCETERA. An unknown ID returns null, and no
        // fighter is built.
        PropAttributeModel model = ConfigContext.Instance.GetPropAttribute(id,PropType.ETCETERA);
        if (model == null)
        {
            return null;
        }
        FightActorModel ret = new FightActorModel();
        ret.ID = model.ID;
        ret.UID = uid;
        ret.team = team;
        ret.typeID = model.templet;
        ret.name = model.name;
        ret.grade = model.attribute.grade;
        ret.roleType = type;
        ret.assetPath = model.assetPath;
        ret.headSp = ZAssetController.Instance.GetSprite(model.spritePath);
        // Energy and HP are taken from the template's basic max values and truncated to int. The
        // energy call passes 0 as its second argument.
        ret.SetEnergy((int)model.attribute.GetBasic(AttributeType.ENERGY_MAX), 0);
        ret.SetHP((int)model.attribute.GetBasic(AttributeType.HP_MAX));
        ret.rangType = AbilityRangeType.All;

        // Only these eight attribute types are carried over. Any other attributes on the template
        // do not reach the fighter.
        UpdateAttribute(AttributeType.SPEED, ret.attribute, model.attribute);
        UpdateAttribute(AttributeType.PHYSICAL_ATTACK, ret.attribute, model.attribute);
        UpdateAttribute(AttributeType.CRIT_DAMAGE, ret.attribute, model.attribute);
        UpdateAttribute(AttributeType.PHYSICAL_DEFENSE, ret.attribute, model.attribute);
        UpdateAttribute(AttributeType.PHY_CRIT, ret.attribute, model.attribute);
        UpdateAttribute(AttributeType.ARMOR_BREAK, ret.attribute, model.attribute);
        UpdateAttribute(AttributeType.HIT_RATE, ret.attribute, model.attribute);
        UpdateAttribute(AttributeType.CRIT_RATE, ret.attribute, model.attribute);
        //做技能
        List<long> abis = new List<long>();
        // The template's born skills are used as they are whenever the list exists. Only when the
        // list is null does the fighter fall back to the config's NormalAttack skill, and if that
        // is missing too the fighter gets no skills.
        if ((model != null && model.bornSkills != null))
        {
            abis.AddRange(model.bornSkills);
        }
        else
        {
            SkillAttributeModel skill = ConfigContext.Instance.GetSkillByType(SkillType.NormalAttack);
            if (skill != null)
            {
                abis.Add(skill.ID);
            }
        }

        // Every skill UID is prefixed with this fighter's uid, which ties the skills to the
        // fighter.
        FightSkillModel[] skills = CreateFightSkill(uid,abis.ToArray());
        if (skills != null)
        {
            for (int i = 0; i < skills.Length; i++)
            {
                ret.AddSkill(skills[i]);
            }
        }
        return ret;
    }

    /// <summary>
    /// 根据前端数据构建战斗数据
    /// </summary>
    /// <param name="model"></param>
    /// <param name="team"></param>
    /// <returns></returns>
    protected FightActorModel CreateFighter(SelneRo.IO.Model.ActorModel model, TeamType team)
    {
        // Builds a fighter for the player's side. The results of these calls are passed straight
        // to the master, pet and hero slots in FightProxy.
        if (model == null)
        {
            return null;
        }
        FightActorModel ret = new FightActorModel();
        ret.ID = model.ID;
        ret.UID = model.UID;
        // Slot is always 0 for fighters built from an ActorModel.
        ret.slot = 0;
        ret.team = team;
        ret.race = model.race;
        ret.name = model.name;
        ret.typeID = model.info.templet;
        ret.headSp = model.sprite;
        ret.roleType = model.roleType;

        // The asset path comes from the race table only when the race is not NONE. A NONE race
        // leaves assetPath at its default.
        if (model.race != ActorRaceType.NONE)
        {
            SelneRo.IO.Model.RaceInfo race = ConfigContext.Instance.GetRaceByType(model.race);
            ret.assetPath = race.asset;
        }
        //装备处理
        PropBaseModel weapon = model.GetProp(PropType.ARMS);
        // With a weapon, the range type is the weapon's basic RANGE value cast to the enum, and
        // weaponSkills holds the single skill template that the prop-type table gives for the
        // weapon's templet. Without a weapon, the range is All and weaponSkills is null.
        if (weapon != null)
        {
            ret.rangType = (AbilityRangeType)weapon.attribute.GetBasic(AttributeType.RANGE);
            //绑定武器技能——读表
            PropTypeInfo info = ConfigContext.Instance.proxy.propTypes.GetSubTypeInfo(PropType.ARMS, weapon.templet);
            ret.weaponSkills = new int[] { info.skillTemplet };
        }
        else
        {
            ret.rangType = AbilityRangeType.All;
            ret.weaponSkills = null;
        }
        // This overload uses GetFinalAttribute throughout, truncated to int, where the other
        // overloads use the basic and max pair.
        ret.SetEnergy((int)model.GetFinalAttribute(AttributeType.ENERGY_MAX), 0);
        ret.SetHP((int)model.GetFinalAttribute(AttributeType.HP_MAX));
        //属性
        ret.attribute.AddInfo(AttributeType.SPEED, (int)model.GetFinalAttribute(AttributeType.SPEED));
        // These are the same eight attribute types as in the template overload, but each is stored
        // through the two-argument AddInfo with its final value only.
        ret.attribute.AddInfo(AttributeType.PHYSICAL_ATTACK, (int)model.GetFinalAttribute(AttributeType.PHYSICAL_ATTACK));
        ret.attribute.AddInfo(AttributeType.CRIT_DAMAGE, (int)model.GetFinalAttribute(AttributeType.CRIT_DAMAGE));
        ret.attribute.AddInfo(AttributeType.PHYSICAL_DEFENSE, (int)model.GetFinalAttribute(AttributeType.PHYSICAL_DEFENSE));
        ret.attribute.AddInfo(AttributeType.PHY_CRIT, (int)model.GetFinalAttribute(AttributeType.PHY_CRIT));
        ret.attribute.AddInfo(AttributeType.ARMOR_BREAK, (int)model.GetFinalAttribute(AttributeType.ARMOR_BREAK));
        ret.attribute.AddInfo(AttributeType.HIT_RATE, (int)model.GetFinalAttribute(AttributeType.HIT_RATE));
        ret.attribute.AddInfo(AttributeType.CRIT_RATE, (int)model.GetFinalAttribute(AttributeType.CRIT_RATE));

        //技能
        List<SkillAttributeModel> abis = new List<SkillAttributeModel>();
        //技能——单体普攻
        SkillAttributeModel commom = ConfigContext.Instance.GetSkillByType(SkillType.NormalAttack);
        // The config's NormalAttack skill is added first whenever it exists, so it heads the skill
        // list ahead of the actor's own skills.
        if (commom != null)
        {
            abis.Add(commom);
        }
        //技能——自动释放技能
        List<SkillAttributeModel> ableSkills = model.activedSkills;
        // Only active skills of type NormalSkill, Toggle or NormalAttack are kept; all other types
        // are ignored. activedSkills must be non-null.
        for (int i = 0; i < ableSkills.Count; i++)
        {
            SkillAttributeModel skill = ableSkills[i];
            if (skill.type == SkillType.NormalSkill || skill.type == SkillType.Toggle ||
                skill.type == SkillType.NormalAttack)
            {
                abis.Add(skill);
            }
        }
        //技能落实
        FightSkillModel[] skills = CreateFightSkills(model.UID, abis.ToArray());
        if (skills != null)
        {
            for (int i = 0; i < skills.Length; i++)
            {
                ret.AddSkill(skills[i]);
            }
        }
        return ret;
    }


    /// <summary>
    /// 根据后端数据流创建事件卡牌
    /// </summary>
    /// <param name="model"></param>
    /// <returns></returns>
    protected FightActorModel CreateFighter(SelneRo.IO.Model.OccupantModel model, Dictionary<int, float> addDic, TeamType team, Sprite sp, List<PropBaseModel> items)
    {
        // Builds the player's army fighter for a world node. model is read without a null check.
        // Only HP is set here; energy stays at its default.
        FightActorModel ret = new FightActorModel();
        ret.ID = model.ID;
        ret.UID = model.UID;
        ret.team = team;
        ret.name = model.name;
        ret.typeID = model.templet;
        ret.sex = model.sex;
        ret.grade = model.grade;
        ret.roleType = RoleType.NPC;
        ret.headSp = sp;
        ret.SetHP((int)model.attribute.GetBasic(AttributeType.HP_MAX));
        ret.rangType = AbilityRangeType.All;
        //属性
        UpdateAttribute(AttributeType.grid_fighters, ret.attribute, model.attribute);
        UpdateAttribute(AttributeType.CRIT_DAMAGE, ret.attribute, model.attribute);
        UpdateAttribute(AttributeType.PHY_CRIT, ret.attribute, model.attribute);
        UpdateAttribute(AttributeType.D_PERCENT, ret.attribute, model.attribute);
        UpdateAttribute(AttributeType.LUCKY, ret.attribute, model.attribute);
        UpdateAttribute(AttributeType.CIRT_DAMAGE_PERCENT, ret.attribute, model.attribute);
        UpdateAttribute(AttributeType.REALLY_DAMAGE, ret.attribute, model.attribute);

        // Each key is cast back to ActorRaceType and sent with its value to AddRaceAttack.
        // UpdateArmys fills one entry for every race value.
        if (addDic != null)
        {
            foreach (KeyValuePair<int, float> pair in addDic)
            {
                ret.AddRaceAttack((ActorRaceType)(pair.Key), pair.Value);
            }
        }
        //技能
        if (model.skills == null)
        {
            // With no explicit skill list, skills are derived from the attributes. popMap maps
            // each attribute type to a skill template, and a positive template ID is passed to
            // GetSkillAttribute together with the attribute's basic value truncated to int. For
            // example, a basic value of 3.7 is passed as 3.
            for (int i = 0; i < model.attribute.collection.Count; i++)
            {
                AttributeInfo update = model.attribute.collection[i];
                int skillID = ConfigContext.Instance.proxy.popMap.GetSkillTemplete(update.type);
                if (skillID > 0)
                {
                    SkillAttributeModel skill = ConfigContext.Instance.GetSkillAttribute(skillID, (int)update.basic);
                    FightSkillModel fss = CreateFightSkill(model.UID, skill);
                    if (fss != null)
                    {
                        ret.AddSkill(fss);
                    }
                }
            }
        }
        else
        {
            // With an explicit skill list, the skills are built from those IDs, and their UIDs are
            // prefixed with model.UID.
            FightSkillModel[] skills = CreateFightSkill(model.UID, model.skills);
            if (skills != null)
            {
                for (int i = 0; i < skills.Length; i++)
                {
                    ret.AddSkill(skills[i]);
                }
            }
        }
        // fightProps is cleared first, so the items passed in replace any earlier list instead of
        // adding to it.
        ret.fightProps.Clear();
        if (items != null)
        {
            for (int i = 0; i < items.Count; i++)
            {
                PropBaseModel item = items[i];
                // Items whose ID is 0 or negative are skipped. Each remaining item becomes a
                // GiftInfo with its ID and number, and duplicates are filtered by Contains.
                if (item.ID > 0)
                {
                    GiftInfo info = new GiftInfo();
                    info.id = item.ID;
                    info.number = item.number;
                    if (!ret.fightProps.Contains(info))
                    {
                        ret.fightProps.Add(info);
                    }
                }
            }
        }
        return ret;
    }

    /// <summary>
    /// 基于过滤
    /// </summary>
    /// <param name="model"></param>
    /// <param name="team"></param>
    /// <returns></returns>
    protected FightActorModel CreateFighter(string uid,int grade, NPCAttributeModel model, int sex, TeamType team)
    {
        // Builds the enemy NPC fighter. uid, grade and sex come from the caller, not from the
        // model. As in the occupant overload, only HP is set.
        FightActorModel ret = new FightActorModel();
        ret.ID = model.ID;
        ret.UID = uid;
        ret.team = team;
        ret.name = model.name;
        ret.typeID = model.templet;
        ret.sex = sex;
        ret.grade = grade;
        ret.roleType = RoleType.NPC;
        ret.SetHP((int)model.attribute.GetBasic(AttributeType.HP_MAX));
        ret.rangType = AbilityRangeType.All;

        //属性
        UpdateAttribute(AttributeType.SPEED, ret.attribute, model.attribute);
        UpdateAttribute(AttributeType.CRIT_DAMAGE, ret.attribute, model.attribute);
        UpdateAttribute(AttributeType.PHY_CRIT, ret.attribute, model.attribute);
        UpdateAttribute(AttributeType.D_PERCENT, ret.attribute, model.attribute);
        UpdateAttribute(AttributeType.LUCKY, ret.attribute, model.attribute);
        UpdateAttribute(AttributeType.CIRT_DAMAGE_PERCENT, ret.attribute, model.attribute);
        UpdateAttribute(AttributeType.REALLY_DAMAGE, ret.attribute, model.attribute);

        //技能
        if (model.skills == null)
        {
            // Skills are derived from the attributes here exactly as in the occupant overload,
            // through popMap and the attribute's basic value truncated to int.
            for (int i = 0; i < model.attribute.collection.Count; i++)
            {
                AttributeInfo update = model.attribute.collection[i];
                int skillID = ConfigContext.Instance.proxy.popMap.GetSkillTemplete(update.type);
                if (skillID > 0)
                {
                    SkillAttributeModel skill = ConfigContext.Instance.GetSkillAttribute(skillID, (int)update.basic);
                    // The UID comes from the uid argument, so skill UIDs match this fighter's UID.
                    FightSkillModel fss = CreateFightSkill(uid, skill);
                    if (fss != null)
                    {
                        ret.AddSkill(fss);
                    }
                }
            }
        }
        else
        {
            // An explicit NPC skill list is used as it is, with every skill UID prefixed by the
            // caller's uid.
            FightSkillModel[] skills = CreateFightSkill(uid, model.skills);
            if (skills != null)
            {
                for (int i = 0; i < skills.Length; i++)
                {
                    ret.AddSkill(skills[i]);
                }
            }
        }
        return ret;
    }
    #endregion

    /// <summary>
    /// Runs the base reset first and then marks the proxy as not fighting.
    /// </summary>
    public override void Clear()
    {
        base.Clear();
        this._isFighting = false;
    }
}
