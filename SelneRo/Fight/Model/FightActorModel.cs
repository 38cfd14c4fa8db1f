/*
 * Holds one fighter's combat data: team, race, HP and energy with their maxima, attributes, the
 * skills and weapons it carries, and per-race bonus ratios. The update methods clamp HP and energy
 * into range and return the new fill ratio, while SimulateDead accumulates hypothetical damage
 * against current HP until Reset clears it. Skill selection filters skillList by type, trigger,
 * range, template or distance and then picks one at random, several methods first rolling a
 * percentage against the actor's Probilities attribute. Dispose disposes every weapon and skill
 * and empties the lists so the instance can be pooled.
 */
using System.Collections.Generic;
using UnityEngine;
using ZStart.Core;
using ZStart.Core.Enum;
using ZStart.Core.Model;
using ZStart.Core.Util;

namespace SelneRo.Fight.Model
{
    public class FightActorModel : ZDataBase
    {
        /// <summary>
        /// 角色类型
        /// </summary>
        public int typeID = 0;

        /// <summary>
        /// 角色的阵营
        /// </summary>
        public Enum.TeamType team = Enum.TeamType.Red;

        /// <summary>
        /// 角色的种族
        /// </summary>
        public ActorRaceType race = ActorRaceType.None;

        /// <summary>
        /// 角色类型
        /// </summary>
        public RoleType roleType = RoleType.Normal;

        /// <summary>
        /// 角色颜色 用于显示格子颜色sprite
        /// </summary>
        public Color color = Color.white;

        /// <summary>
        /// 能量 子弹数量
        /// </summary>
        public int energy = 0;

        /// <summary>
        /// 能量 子弹数量上限
        /// </summary>
        [SerializeField]
        private int _maxEnergy = 100;
        public int maxEnergy
        {
            get { return _maxEnergy; }
        }

        /// <summary>
        /// 头像
        /// </summary>
        public Sprite headSp;

        /// <summary>
        /// 性別
        /// </summary>
        public int sex = 3;

        /// <summary>
        /// 能量恢复
        /// </summary>    
        public int energyRecover = 0;

        /// <summary>
        /// 等级
        /// </summary>
        public int grade = 0;

        /// <summary>
        /// 角色资源实体模型
        /// </summary>
        public string assetPath = "";

        /// <summary>
        /// 角色属性模块
        /// </summary>
        public AttributeModel attribute;

        /// <summary>
        /// 角色技能范围类型
        /// </summary>
        public AbilityRangeType rangType = AbilityRangeType.None;

        /// <summary>
        /// 槽位
        /// </summary>
        public int slot = 0;

        /// <summary>
        /// 生命值
        /// </summary>
        public int HP = 0;

        /// <summary>
        /// 最大血量
        /// </summary>
        [SerializeField]
        private int _maxHP = 0;
        public int maxHP
        {
            get
            {
                return _maxHP;
            }
        }

        /// <summary>
        /// 经验值   战斗后结算
        /// </summary>
        public int CP = 0;

        /// <summary>
        /// 战斗开战前使用道具
        /// </summary>
        public List<GiftInfo> fightProps;

        /// <summary>
        /// 战斗准备时可编辑
        /// </summary>
        public List<GiftInfo> readyProps;

        /// <summary>
        /// 武器专属技能
        /// </summary>
        public int[] weaponSkills = null;

        /// <summary>
        /// 角色携带的武器
        /// </summary>
        public FightWeaponModel speWeapon
        {
            get
            {
                // The first weapon added is treated as the carried one; null when none has been
                // added.
                if (_weapons.Count > 0)
                    return _weapons[0];
                else
                    return null;
            }
        }

        /// <summary>
        /// 模拟伤害, 用于AI决定是否继续出招
        /// </summary>
        [SerializeField]
        private int simulateDamage = 0;

        /// <summary>
        /// 模拟伤害后的状态
        /// </summary>
        public bool simulateDead
        {
            get
            {
                // Damage summed by SimulateDead is compared with current HP, not maxHP; for
                // example with HP 50, SimulateDead(30) gives false and a further SimulateDead(25)
                // totals 55 and gives true.
                if (simulateDamage >= HP)
                {
                    return true;
                }
                return false;
            }
        }

        [System.NonSerialized]
        private FightSkillModel _speSkill;
        public FightSkillModel speSkill
        {
            get
            {
                // The first Active skill is cached; when there is none, or the cached one has an
                // ID below 1, the lookup is repeated on each read.
                if (_speSkill == null || _speSkill.ID < 1)
                    _speSkill = GetSkill(SkillType.Active);
               return _speSkill;
            }
        }

        /// <summary>
        /// 角色可以使用的技能
        /// </summary>
        [SerializeField]
        private List<FightSkillModel> skillList;
        public List<FightSkillModel> skills
        {
            get
            {
                return skillList;
            }
        }

        /// <summary>
        /// 角色可以使用的武器
        /// </summary>
        [System.NonSerialized]
        private List<FightWeaponModel> _weapons;
        public List<FightWeaponModel> weapons
        {
            get
            {
                return _weapons;
            }
        }

        /// <summary>
        /// 种族追击攻击力加成比
        /// </summary>
        private Dictionary<ActorRaceType, float> _addAttacks;

        public FightActorModel()
        {
            // All lists and the bonus table start empty here.
            attribute = new AttributeModel();
            _weapons = new List<FightWeaponModel>();
            skillList = new List<FightSkillModel>();
            fightProps = new List<GiftInfo>();
            readyProps = new List<GiftInfo>();
            _addAttacks = new Dictionary<ActorRaceType, float>();
        }

        /// <summary>
        /// 死亡模拟
        /// </summary>
        /// <param name="damage"></param>
        /// <returns></returns>
        public bool SimulateDead(int damage)
        {
            // Damage accumulates across calls until Reset zeroes it, and a negative value lowers
            // the total.
            simulateDamage += damage;
            return simulateDead;
        }
         
        /// <summary>
        /// 添加种族追击
        /// </summary>
        /// <param name="race"></param>
        /// <param name="att"></param>
        public void AddRaceAttack(ActorRaceType race, float att)
        {
            // A second bonus for the same race replaces the first rather than adding to it.
            if (_addAttacks.ContainsKey(race))
                _addAttacks[race] = att;
            else
                _addAttacks.Add(race, att);
        }

        /// <summary>
        /// 获取追击攻击力加成比
        /// </summary>
        /// <param name="race"></param>
        public float GetRaceAttack(ActorRaceType race)
        {
            // Races without a bonus give 0.
            if (_addAttacks.ContainsKey(race))
                return _addAttacks[race];
            return 0;
        }

        public bool AddAttackInfo(AttackSettleInfo info)
        {
            return false;
        }

        /// <summary>
        /// 设置子弹
        /// </summary>
        /// <param name="max"></param>
        /// <param name="recover"></param>
        public void SetEnergy(int max, int recover)
        {
            // Fills energy to the new maximum, so calling it mid-fight also refills.
            energy = max;
            _maxEnergy = max;
            energyRecover = recover;
        }

        /// <summary>
        /// 更新当前子弹数量
        /// </summary>
        /// <param name="offset"></param>
        /// <returns></returns>
        public float UpdateEnergy(int offset)
        {
            // Clamps to 0..maxEnergy and returns the fill ratio; for example with max 100, energy
            // 90 and offset 20 the result is 100 and 1.0. When maxEnergy is 0 the value is 0f/0f,
            // which is NaN.
            energy += offset;
            if (energy > _maxEnergy)
                energy = _maxEnergy;
            if (energy < 0)
                energy = 0;
            return (float)energy / (float)_maxEnergy;
        }

        /// <summary>
        /// 更新角色某个属性
        /// 1.0.7规则这些属性大部分都是角色专属 没有意义 自动弃用
        /// </summary>
        /// <param name="type"></param>
        /// <param name="val"></param>
        public float UpdateAttribute(AttributeType type, float offset)
        {
            // An attribute the model does not have yields 0 and changes nothing.
            AttributeInfo info = attribute.GetInfo(type);
            if (info == null)
                return 0;

            // Only the lower bound is clamped, so basic may pass max and give a ratio above 1. A
            // max of 0 is replaced by 1, returning the raw basic value; for example basic 40, max
            // 100 and offset 10 give 50 and 0.5.
            info.basic += offset;
            if (info.basic < 0)
                info.basic = 0;

            float c = info.max;
            if(c == 0)
            {
                c = 1;
            }
            return info.basic / c;
        }

        /// <summary>
        /// 更新HP
        /// </summary>
        /// <param name="val"></param>
        /// <returns></returns>
        public float UpdateHP(int offset)
        {
            // HP is clamped to 0 first and to maxHP second, so with maxHP 0 it ends at 0 and the
            // ratio is NaN; with maxHP 200, HP 180 and offset -50 the result is 130 and 0.65.
            HP += offset;
            if (HP < 0)
                HP = 0;
            if (HP > _maxHP)
                HP = _maxHP;
            return (float)HP / (float)_maxHP;
        }

        /// <summary>
        /// 重置角色属性
        /// </summary>
        public void Reset()
        {
            // Restores HP and energy to their maxima and forgets simulated damage; skills, weapons
            // and attributes are untouched.
            HP = _maxHP;
            simulateDamage = 0;
            energy = _maxEnergy;
        }

        /// <summary>
        /// 根据唯一标识查找武器
        /// </summary>
        /// <param name="uid"></param>
        /// <returns></returns>
        public FightWeaponModel GetWeaponByUID(string uid)
        {
            // Returns the first weapon whose UID matches exactly, or null.
            for (int i = 0; i < _weapons.Count; i++)
            {
                FightWeaponModel wm = _weapons[i];
                if (wm.UID == uid)
                {
                    return _weapons[i];
                }
            }
            return null;
        }

        /// <summary>
        /// 根据距离获取武器  
        /// 无法攻击
        /// </summary>
        /// <param name="dist"></param>
        /// <returns></returns>
        public FightSkillModel GetWeaponByDistance(float dist)
        {
            // Only skills in range with a ready ability are candidates; they are bubble-sorted by
            // priority, highest first, keeping list order among equal priorities.
            List<FightSkillModel> _skills = new List<FightSkillModel>();
            FightSkillModel rSkill = null;

            FightSkillModel[] sks = GetMayUseSkills(dist);
            if (sks.Length > 0)
                _skills.AddRange(sks);

            //冒泡排序
            int length = _skills.Count;
            for (int i = length - 1; i > 0; --i)
            {
                for (int j = 0; j < i; ++j)
                {
                    if(_skills[j].priority < _skills[j+1].priority)
                    {
                        FightSkillModel temp = _skills[j];
                        _skills[j] = _skills[j + 1];
                        _skills[j + 1] = temp;
                    }
                }
            }

            // One roll in 1..100 (Unity's integer Random.Range excludes the maximum) is shared by
            // all candidates, and the first in priority order whose Probilities is strictly above
            // it wins. For example with A (priority 3, 40) and B (priority 1, 90), a roll of 55
            // skips A and returns B, while a roll of 95 returns null; a probability of 100 still
            // misses on a roll of 100.
            int rSeed = Random.Range(1, 101);
            for (int i = 0; i < _skills.Count; ++i)
            {
                rSkill = _skills[i];
                int test = (int)(rSkill.relyAttribute.GetBasic(AttributeType.Probilities));
                if (test > rSeed)
                {
                    return rSkill;
                }
            }
            return null;
        }

        /// <summary>
        /// 添加一把武器到角色武器序列
        /// </summary>
        /// <param name="prop"></param>
        public void AddWeapon(FightWeaponModel prop)
        {
            // Null is ignored; the same weapon can be added more than once.
            if (prop == null)
                return;

            _weapons.Add(prop);
        }

        /// <summary>
        /// 添加技能到技能序列
        /// </summary>
        /// <param name="skill"></param>
        public void AddSkill(FightSkillModel skill)
        {
            // Null is ignored and no duplicate check is made.
            if (skill == null)
                return;
            skillList.Add(skill);
        }

        /// <summary>
        /// 设置最大生命值
        /// </summary>
        /// <param name="h"></param>
        public void SetHP(int h)
        {
            // Sets current and maximum together, so the actor starts at full HP.
            HP = h;
            _maxHP = h;
        }

        /// <summary>
        /// 设置最大生命值
        /// </summary>
        /// <param name="h"></param>
        public void SetHP(int h, int max)
        {
            // HP is stored as given, even above max; the next UpdateHP clamps it.
            HP = h;
            _maxHP = max;
        }

        /// <summary>
        /// 兵种技能
        /// </summary>
        /// <returns></returns>
        public FightSkillModel[] GetArmySkills()
        {
            List<FightSkillModel> skills = new List<FightSkillModel>();
            for (int i = 0; i < skillList.Count; ++i)
            {
                FightSkillModel s = skillList[i];
                // Army skills count only when they are owned through a weapon.
                if (s.ownType == AbilityOwnType.Weapon && s.type == SkillType.Army)
                {
                    skills.Add(s);
                }
            }
            return skills.ToArray();
        }

        /// <summary>
        /// 根据攻击距离  从小到大
        /// 目前就普通攻击和道具可以被攻击距离排序
        /// 大招比较难比较
        /// </summary>
        private void SortSkillByDist()
        {
            int length = skillList.Count;
            for (int i = length - 1; i > 0; --i)
            {
                for (int j = 0; j < i; ++j)
                {
                    if (skillList[j].relyAttribute.GetBasic(AttributeType.DIST) > skillList[j+1].relyAttribute.GetBasic(AttributeType.DIST))
                    {
                        FightSkillModel temp = skillList[j];
                        skillList[j] = skillList[j + 1];
                        skillList[j + 1] = temp;
                    }
                }
            }
        }

        /// <summary>
        /// 随机获取技能
        /// </summary>
        /// <returns></returns>
        public long GetRandomSkill()
        {
            List<FightSkillModel> skills = new List<FightSkillModel>();
            // Roll in 0..99; a Probilities rate of 30 passes for rolls 0 to 30, 31 chances in 100.
            // On a pass, weapon skill templates that match no owned skill are skipped.
            int rSeed = Random.Range(0, 100);
            int rate = (int)(attribute.GetBasic(AttributeType.Probilities));
            if (rate >= rSeed && !ListUtil.IsNull(weaponSkills))
            {
                for (int i = 0; i < weaponSkills.Length; ++i)
                {
                    FightSkillModel skill = GetSkillByTemplet(weaponSkills[i]);
                    if (skill != null)
                        skills.Add(skill);
                }
            }

            // When the roll fails or no weapon skill matched, any Active skill is picked instead;
            // 0 means none was found.
            if (ListUtil.IsNull(skills))
            {
                skills = GetSkills(SkillType.Active);
            }

            if (ListUtil.IsNull(skills))
                return 0;

            // Uniform pick among the collected skills; the exclusive upper bound lets every index
            // be chosen.
            int seed = Random.Range(0, skills.Count);
            return skills[seed].ID;
        }

        /// <summary>
        /// 随机获取主动技能
        /// </summary>
        /// <param name="normal"></param>
        /// <returns></returns>
        public long GetActiveSkill(bool normal)
        {
            List<FightSkillModel> skills = new List<FightSkillModel>();
            // No roll and no fallback here: normal picks among Active skills, otherwise only among
            // skills matching weaponSkills templates.
            if (normal)
            {
                skills = GetSkills(SkillType.Active);
            }
            else
            {
                if (!ListUtil.IsNull(weaponSkills))
                {
                    for (int i = 0; i < weaponSkills.Length; ++i)
                    {
                        FightSkillModel skill = GetSkillByTemplet(weaponSkills[i]);
                        if (skill != null)
                            skills.Add(skill);
                    }
                }
            }

            if (ListUtil.IsNull(skills))
                return 0;

            int seed = Random.Range(0, skills.Count);
            return skills[seed].ID;
        }

        /// <summary>
        /// 随机获取主动技能
        /// </summary>
        /// <param name="type"></param>
        /// <param name="trigger"></param>
        /// <returns></returns>
        public FightSkillModel GetActiveSkill(SkillType type, AbilityTriggerType trigger)
        {
            List<FightSkillModel> skills = null;
            // If the roll fails, skills stays null and only the Normal-triggered Prop case below
            // can still find a skill.
            int rSeed = Random.Range(0, 100);
            int rate = (int)(attribute.GetBasic(AttributeType.Probilities));
            if (rate >= rSeed)
            {
                // Filtered also by the actor's own rangType; the three-argument GetSkills shows
                // how None matches.
                skills = GetSkills(type, trigger, rangType);
            }

            //如果是触发类型的技能没有 则寻找主动技能
            if (type == SkillType.Prop && ListUtil.IsNull(skills) && trigger == AbilityTriggerType.Normal)
            {
                // Falls back to Active skills, ignoring trigger and range, only for a
                // Normal-triggered Prop request.
                skills = GetSkills(SkillType.Active);
            }

            if (ListUtil.IsNull(skills))
                return null;

            int seed = Random.Range(0, skills.Count);
            return skills[seed];
        }

        /// <summary>
        /// 获取一个可以使用的技能
        /// </summary>
        /// <param name="type"></param>
        /// <param name="trigger"></param>
        /// <returns></returns>
        public long GetActiveSkillID(SkillType type, AbilityTriggerType trigger)
        {
            FightSkillModel s = GetActiveSkill(type, trigger);
            // Returns 0 when no skill was chosen, including when the roll failed.
            if (s == null)
                return 0;
            return s.ID;
        }

        /// <summary>
        /// 获取主动技能
        /// </summary>
        /// <returns></returns>
        public long GetActiveSkillID(SkillType type)
        {
            // Same as the two-argument form with a Normal trigger, so it also rolls against
            // Probilities and may fall back to Active skills when type is Prop.
            FightSkillModel s = GetActiveSkill(type, AbilityTriggerType.Normal);
            if (s == null)
                return 0;
           return s.ID;
        }

        /// <summary>
        /// 根据技能模板获取技能
        /// </summary>
        /// <param name="templet"></param>
        /// <returns></returns>
        public FightSkillModel GetSkillByTemplet(int templet)
        {
            // Returns the first skill with the template, so later skills sharing a template are
            // never found here.
            for (int i = 0; i < skillList.Count; ++i)
            {
                if (skillList[i].templet == templet)
                {
                    return skillList[i];
                }
            }
            return null;
        }

        /// <summary>
        /// 获取某一类型的技能
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public FightSkillModel GetSkill(SkillType type)
        {
            List<FightSkillModel>  skills = GetSkills(type);
            // Takes the first match in skillList order.
            if (skills.Count > 0)
                return skills[0];

            return null;
        }

        /// <summary>
        /// 获取某一类型的技能
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public List<FightSkillModel> GetSkills(SkillType type)
        {
            // Always a new list, empty when nothing matches, so callers can read its Count without
            // a null check.
            List<FightSkillModel> ss = new List<FightSkillModel>();
            for (int i = 0;i < skillList.Count; ++i)
            {
                if (skillList[i].type == type)
                {
                    ss.Add(skillList[i]);
                }
            }
            return ss;
        }

        /// <summary>
        /// 根据类型获取技能
        /// </summary>
        /// <param name="type"></param>
        /// <param name="trigger"></param>
        public FightSkillModel GetSkill(SkillType type, AbilityTriggerType trigger)
        {
            // First skill matching both type and trigger, or null.
            List<FightSkillModel> ss = GetSkills(type, trigger);
            if (ss.Count > 0)
                return ss[0];

            return null;
        }

        /// <summary>
        /// 根据类型获取技能
        /// </summary>
        /// <param name="type"></param>
        /// <param name="trigger"></param>
        /// <returns></returns>
        public List<FightSkillModel> GetSkills(SkillType type, AbilityTriggerType trigger)
        {
            List<FightSkillModel> ss = new List<FightSkillModel>();
            for (int i = 0; i < skillList.Count; ++i)
            {
                FightSkillModel skill = skillList[i];
                if (skill.type == type && skill.trigger == trigger)
                {
                    ss.Add(skillList[i]);
                }
            }
            return ss;
        }

        /// <summary>
        /// 根据类型获得技能
        /// </summary>
        /// <param name="type"></param>
        /// <param name="trigger"></param>
        /// <param name="range"></param>
        /// <returns></returns>
        public List<FightSkillModel> GetSkills(SkillType type, AbilityTriggerType trigger, AbilityRangeType range)
        {
            List<FightSkillModel> ss = new List<FightSkillModel>();
            for (int i = 0; i < skillList.Count; ++i)
            {
                FightSkillModel skill = skillList[i];
                // A range of None on either side matches any skill of this type and trigger;
                // otherwise the ranges must be equal.
                if (skill.type == type && skill.trigger == trigger)
                {
                    //不限制
                    if (range == AbilityRangeType.None || skill.rangeType == AbilityRangeType.None)
                        ss.Add(skillList[i]);
                    //技能限制
                    else if (range == skill.rangeType)
                        ss.Add(skillList[i]);
                }
            }
            return ss;
        }

        /// <summary>
        /// 根据唯一标识ID获得技能
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public FightSkillModel GetSkillByID(long id)
        {
            // Matches on the long ID; first hit or null.
            for (int i = 0; i < skillList.Count; ++i)
            {
                FightSkillModel skill = skillList[i];
                if(id == skill.ID)
                {
                    return skillList[i];
                }
            }
            return null;
        }

        /// <summary>
        /// 在攻击距离内技能CD完毕可使用技能
        /// </summary>
        /// <param name="dist"></param>
        /// <returns></returns>
        public FightSkillModel[] GetMayUseSkills(float dist)
        {
            List<FightSkillModel> ss = new List<FightSkillModel>();
            for (int i = 0; i < skillList.Count; ++i)
            {
                FightSkillModel skill = skillList[i];
                // Skills without an ability assigned through SetAbility are never offered.
                if (skill.ability == null)
                    continue;

                // DIST is divided by 100 before comparing, so a DIST of 250 admits distances up to
                // 2.5; a countdown of 0 or below marks the ability ready.
                if (dist <= skill.relyAttribute.GetBasic(AttributeType.DIST) / 100f && skill.ability.countdown < 1)
                {
                    ss.Add(skillList[i]);
                }
            }
            return ss.ToArray();
        }

        /// <summary>
        /// start与end方法周期
        /// </summary>
        public override void Dispose()
        {
            //对象池
            ID = 0;
            // Each weapon and skill is disposed before the lists are cleared; readyProps,
            // attributes, energy and race bonuses keep their values.
            UID = "";
            HP = 0;
            _maxHP = 0;
            for (int i = 0; i < _weapons.Count; ++i)
            {
                _weapons[i].Dispose();
            }

            for (int i = 0; i < skillList.Count; ++i)
            {
                skillList[i].Dispose();
            }
            simulateDamage = 0;
            weaponSkills = null;
            _weapons.Clear();
            skillList.Clear();
            fightProps.Clear();
        }

        public override string ToString()
        {
            string str = "英雄信息 ::id = " + ID + ";名称 = " + name + ";子弹上限 = " + _maxEnergy
                + ";子弹恢复速度 = " + energyRecover
                + ";HP = " + _maxHP + ";"
                + StringUtil.FormatString<FightWeaponModel>(_weapons, "携带武器")
                + ";"
                + StringUtil.FormatString<AttributeInfo>(attribute.collection, "玩家属性");
            return str;
        }
    }
}
