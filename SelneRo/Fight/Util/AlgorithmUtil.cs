/*
 * Collects static combat formulas: fixed price and stat curves, random hit and crit checks, a DPS
 * estimate with win and drop rates built on it, two damage calculations, the five-element cycles,
 * a speed sort and team helpers. Most comparative formulas map the attacker's stat onto the
 * target's span between basic and max, then clamp the result to a fixed range; a span under 0.01
 * is treated as 1. The rolls use UnityEngine.Random, so results change from call to call unless
 * its seed is fixed.
 */
using ZStart.Core.Enum;
using ZStart.Core.Util;
using ZStart.Core.Manager;
using ZStart.Core.Model;
using SelneRo.Fight.Enum;
using UnityEngine;
using System.Collections.Generic;
using SelneRo.Fight.Model;

namespace SelneRo.Fight.Util
{
    public class AlgorithmUtil
    {

        #region 单例

        /// <summary>
        /// Only static members are used, and the private constructor blocks instances.
        /// </summary>
        private AlgorithmUtil() { }

        #endregion

        #region 弃用

        /// <summary>
        /// 获取强化价格
        /// </summary>
        public static int GetStrongPrice(int grade)
        {
            // Grade 3 costs 100 * 9 + 900 = 1800.
            return 100 * grade * grade + 900;
        }

        /// <summary>
        /// 计算升级后的属性值
        /// </summary>
        public static int CalculateUpgradeValue(int baseValue, int level, int up)
        {
            // Linear growth: base 10, level 3 and up 2 give 16.
            return baseValue + level * up;
        }

        #endregion

        #region 战斗属性(输出固定属性)

        /// <summary>
        /// 获取总伤害
        /// </summary>
        public static int GetTotalDamage(float attack, float defence, float time)
        {
            // Attack 100, defence 5 and time 2 give (20 - 5) * 2 = 30. The result goes negative
            // when defence exceeds attack / 5.
            return Mathf.RoundToInt((attack / 5f - defence) * time);
        }

        public static int GetValideValue(AttributeInfo info, float balance)
        {
            // The low end is basic plus up.
            return GetValideValue(info.basic + info.up, info.max, balance);
        }

        public static int GetValideValue(float min, int max, float balance)
        {
            // Interpolates from min toward max by balance, which is not clamped. Min 10, max 20
            // and balance 0.5 give 15; a min at or above max returns max.
            if (min >= max) return max;
            float distance = Mathf.Abs(max - min);
            return Mathf.RoundToInt(min + distance * balance);
        }

        #endregion

        #region 战斗公式(带随机性的衍生出来的属性总值 属于战斗属性 不参加直接计算)

        /// <summary>
        /// 攻击方数值于被攻击方数值 的随机判定
        /// 攻击方数值越大 则成功的概率越高
        /// </summary>
        public static bool CheckAttribute(AttributeType type, FightActorModel actor, FightActorModel aim)
        {
            // An integer from 1 to 100, because the upper bound of the int overload is exclusive.
            int rand = UnityEngine.Random.Range(1, 101);
            float att = 0f;
            float def = 0f;
            bool judge = false;
            // Speed and Hit both compare the actor's Speed with the target's Hit, whichever of the
            // two is asked for.
            if (type == AttributeType.Speed || type == AttributeType.Hit)        //速度 命中 -攻击
            {
                att = actor.attribute.GetPercent(AttributeType.Speed);
                def = aim.attribute.GetPercent(AttributeType.Hit);
                //攻击者速度起始是100%
                att += 100;
                //最大命中100%
                if (def > 100) def = 100;
            }
            else if (type == AttributeType.Crit || type == AttributeType.Carom)        //暴击 暴击系数 -防御
            {
                att = actor.attribute.GetPercent(AttributeType.Crit);
                def = aim.attribute.GetPercent(AttributeType.Carom);
                if (att > 100) att = 100;
                if (def > 100) def = 100;
            }
            else if (type == AttributeType.Behit || type == AttributeType.Parry)        //格挡 招架 未实现 参考防御值只用100%的防御(未实现)  实现后 角色->格挡/招架方
            {
                att = actor.attribute.GetPercent(AttributeType.Behit);
                def = aim.attribute.GetPercent(AttributeType.Parry);
                if (att > 100) att = 100;
                if (def > 100) def = 100;
            }

            // Succeeds only when the margin beats the roll. Speed 20 becomes 120, which against
            // hit 50 leaves a margin of 70: true for rolls 1 to 69, a 69 percent chance. Types
            // outside the three pairs leave both values at 0 and always fail.
            if (att > def)
            {
                att -= def;
                if (att > rand) judge = true;
            }
            return judge;
        }

        /// <summary>
        /// DPS伤害(每秒伤害)
        /// 防守方生命/输出值 即为防守方会被消磨为0阵亡所需要时间
        /// 胜率=伤害(时间越短 伤害越高)/血量(时间越长 血越高) 存在胜利或平手
        /// </summary>
        public static float GetDPS(AttributeModel attacker, AttributeModel aim)
        {
            // A missing model on either side gives 0.
            if (attacker == null || aim == null) return 0f;
            //攻击力
            float attack = attacker.GetBasic(AttributeType.Attack);
            //攻击间隔
            float attInterval = GetAttackInterval(attacker.GetBasic(AttributeType.AttInterval), aim.GetBasic(AttributeType.AttInterval),aim.GetMax(AttributeType.AttInterval));
            //暴击
            float attCrit = GetCritRate(attacker.GetBasic(AttributeType.Crit), aim.GetBasic(AttributeType.Crit), aim.GetMax(AttributeType.Crit));
            //暴击系数
            float attCarom = attacker.GetBasic(AttributeType.Carom);
            //幸运值
            float attBalance = GetBalance(attacker.GetBasic(AttributeType.Revive),aim.GetBasic(AttributeType.Revive), aim.GetMax(AttributeType.Revive));
            //伤害追加
            float attAddHURT = attacker.GetBasic(AttributeType.AddHurt);
            //技能间隔
            float offSet = GetSkillInterval(attacker.GetBasic(AttributeType.Double), aim.GetBasic(AttributeType.Double), aim.GetMax(AttributeType.Double));


            // GetAttackInterval keeps the interval between 3 and 5. Attack 100, crit rate 0.2,
            // crit factor 150, balance 1 and interval 4 give 30 * (30 + 80) * 0.8 = 2640.
            float attDPS = 0f;
            //攻击DPS
            if (attInterval > 0)
                attDPS = 120f / attInterval * ((attack * attCrit * attCarom * 0.01f + attack * (1f - attCrit)) * attBalance * 0.8f);

            // The skill term divides AddHurt by an interval of 15 to 20: AddHurt 50 at interval 20
            // adds 50 * 120 / 20 = 300.
            float skillDPS = 0f;
            //技能DPS
            if (offSet > 0) skillDPS = attAddHURT * 120f / offSet;

            return attDPS + skillDPS;
        }

        /// <summary>
        /// 获取胜率
        /// 此公式仅为示例
        /// </summary>
        public static float GetWinRate(float dps,float hp)
        {
            // A target under 1 HP counts as a certain win. Otherwise dps 10 against hp 1000 gives
            // hurt 1200 and life 500, so the rate is (1200 - 500) / 500 = 1.4; it is not capped at
            // 1.
            if (hp < 1) return 1f;
            //120s内的伤害
            float hurt = dps * 120f;
            //50%的生命是由回血填补 方便平衡
            float life = hp * 0.5f;

            if (hurt < life) return 0f;
            else return (hurt - life) / life;
        }


        /// <summary>
        /// 获取掉落概率
        /// 此公式仅为示例
        /// </summary>
        public static float GetDropRate(float levelRate,float winRate)
        {
            // Capped at 1 but not floored: level rate 50 and win rate 1.4 give 0.007.
            float value = levelRate * winRate * 0.0001f;
            if (value > 1) value = 1f;
            return value;
        }

        /// <summary>
        /// 获取大成功率
        /// </summary>
        public static float GetBalance(float luck,float aimMin,float aimMax)
        {
            // Luck 75 against a span of 50 to 100 gives 0.9 + 0.2 * 25 / 50 = 1.0.
            float dur = Mathf.Abs(aimMax - aimMin);
            if (dur < 0.01f) dur = 1f;//防止对方未派出
            float rate = 0.9f + 0.2f * (luck - aimMin) / dur;
            if (rate > 1.1f) rate = 1.1f;//上限
            else if (rate < 0.9f) rate = 0.9f;//下限
            return rate;
        }

        /// <summary>
        /// 获取最终暴击率
        /// </summary>
        public static float GetCritRate(float crit,float aimMin, float aimMax)
        {
            // Crit equal to aimMin gives 0.2, and crit at aimMax gives 0.5.
            float dur = Mathf.Abs(aimMax - aimMin);
            if (dur < 0.01f) dur = 1f;//防止对方未派出
            float rate = 0.2f + 0.3f * (crit - aimMin) / dur;
            if (rate > 0.5f) rate = 0.5f;//上限
            else if (rate < 0.2f) rate = 0.2f;//下限
            return rate;
        }

        /// <summary>
        /// 获取普通攻击间隔
        /// </summary>
        public static float GetAttackInterval(float interval,float aimMin,float aimMax)
        {
            // A higher stat shortens the interval: 75 against a span of 50 to 100 gives 5 - 2 *
            // 0.5 = 4. A negative stat yields the shortest interval, 3.
            if (interval < 0) return 3f;
            float dur = Mathf.Abs(aimMax - aimMin);
            if (dur < 0.01f) dur = 1f;//防止对方未派出
            float rate = 5f - 2f * (interval - aimMin) / dur;
            if (rate > 5f) rate = 5f;//上限
            else if (rate < 3f) rate = 3f;//下限
            return rate;
        }

        /// <summary>
        /// 获取必杀触发间隔
        /// </summary>
        public static float GetSkillInterval(float interval, float aimMin, float aimMax)
        {
            // Same scheme, running from 20 down to 15; a negative stat yields 15.
            if (interval < 0) return 15f;
            float dur = Mathf.Abs(aimMax - aimMin);
            if (dur < 0.01f) dur = 1f;//防止对方未派出
            float rate = 20f - 5f * (interval - aimMin) / dur;
            if (rate > 20f) rate = 20f;//上限
            else if (rate < 15f) rate = 15f;//下限
            return rate;
        }

        /// <summary>
        /// 获取技能提升值
        /// </summary>
        public static int GetSkillAdd(BufferAttributeModel model,float basic,AttributeType type)
        {
            // Basic 100 with a skill bonus of 20 and 10 percent gives 120, then 132. Bonuses at or
            // below zero are skipped, and the final cast truncates.
            float value = basic;
            if (model == null) return (int)value;
            AttributeInfo info = model.actAttribute.GetInfo(type);

            if (info != null)
            {
                //计算基础值
                if (info.basic > 0) value += info.basic;
                //计算百分比提升
                if (info.percent > 0) value = Mathf.RoundToInt(value + value * info.percent * 0.01f);
            }
            return (int)value;
        }

        /// <summary>
        /// 计算伤害
        /// 此方法用来模拟计算，扣血时请用计算2
        /// </summary>
        public static long CalculateDamage(AttributeModel attacker, float attack, float defence, BufferAttributeModel skill, BufferAttributeModel addSkill, int carom, float carAdd, int num, float numAdd)
        {
            // A missing attacker gives 0. Defence is floored at 0 only when no skill is given.
            if (attacker == null) return 0;
            
            if (skill == null) if (defence < 0f) defence = 0f;
            float skillNum = 0f;
            if (skill != null) skillNum = skill.actAttribute.GetBasic(AttributeType.Attack);
            if (addSkill != null) skillNum += addSkill.actAttribute.GetBasic(AttributeType.Attack);

            // The skill Attack values act as a percentage, and each step of num multiplies by 1.2.
            // Attack 200, skill 150, defence 100 and num 2 give (300 - 100) * 1.44 = 288. With no
            // skill at all, the value is zero or less and 1 is returned.
            float value = (attack * skillNum * 0.01f - defence) * Mathf.Pow(1.2f, num);
            if (value < 1f) return 1;
            else return Mathf.RoundToInt(value);
        }

        /// <summary>
        /// 计算伤害，此方法仅用于扣除对方血量
        /// </summary>
        public static int CalculateDamage(AttributeModel attacker, AttributeModel aim, BufferAttributeModel attSkill, BufferAttributeModel aimSkill, out AttackStateEnum state)
        {
            // state stays None unless the crit roll succeeds.
            state = AttackStateEnum.None;

            // Each attacker stat is first raised by the attacking skill's bonus through
            // GetSkillAdd.
            int attBalance = AlgorithmUtil.GetSkillAdd(attSkill, attacker.GetBasic(AttributeType.Revive), AttributeType.Revive);
            float balance = AlgorithmUtil.GetBalance(attBalance , aim.GetBasic(AttributeType.Revive),aim.GetMax(AttributeType.Revive));
            int attAttack = AlgorithmUtil.GetSkillAdd(attSkill, attacker.GetBasic(AttributeType.Attack), AttributeType.Attack);
            float attCrit = AlgorithmUtil.GetSkillAdd(attSkill, attacker.GetBasic(AttributeType.Crit), AttributeType.Crit);
            int attCarom = AlgorithmUtil.GetSkillAdd(attSkill, attacker.GetBasic(AttributeType.Carom), AttributeType.Carom);
            float crit = GetCritRate(attCrit,aim.GetBasic(AttributeType.Crit),aim.GetMax(AttributeType.Crit));//暴击率
            float useCrit = 100f;
            // useCrit is 100 (full attack) normally; when the roll is below crit it becomes the
            // crit factor attCarom (a percentage, as GetDPS uses it) and state is Crit.
            if (UnityEngine.Random.Range(0f,1f) < crit)
            {
                useCrit = attCarom;
                state = AttackStateEnum.Crit;
            }
            // Attack 200 with no crit, balance 1.0 and a roll of 0.75 deals 150; a crit with
            // factor 150 deals 225. A positive AddHurt replaces the whole result, and a result
            // under 1 becomes a random value from 1 to 9.
            int addFundity = AlgorithmUtil.GetSkillAdd(attSkill, attacker.GetBasic(AttributeType.AddHurt), AttributeType.AddHurt);

            //实际伤害
            int actHURT = Mathf.RoundToInt(attAttack * useCrit * 0.01f * balance * Random.Range(0.5f,1f));
            //必杀伤害
            if(addFundity > 0) actHURT = addFundity;
            //如果最终伤害为0则随机显示一个极小的伤害
            if (actHURT < 1) actHURT = UnityEngine.Random.Range(1, 10);

            return actHURT;
        }


        /// <summary>
        /// 五行相克
        /// </summary>
        public static NatureElementType ElementRestrain(NatureElementType type)
        {
            //金破木
            if (type == NatureElementType.GOLD) return NatureElementType.WOOD;
            //木破土
            else if (type == NatureElementType.WOOD) return NatureElementType.SOIL;
            //水破火
            else if (type == NatureElementType.WATER) return NatureElementType.FIRE;
            //火破金
            else if (type == NatureElementType.FIRE) return NatureElementType.GOLD;
            //土破水
            else if (type == NatureElementType.SOIL) return NatureElementType.WATER;

            // Values outside the five elements come back unchanged.
            return type;
        }

        /// <summary>
        /// 五行克制
        /// </summary>
        public static NatureElementType ElementRestrained(NatureElementType type)
        {

            // The inverse of ElementRestrain: it returns the element that overcomes the given one,
            // so ElementRestrained(ElementRestrain(x)) is x for each of the five.
            if (type == NatureElementType.SOIL) return NatureElementType.WOOD;
            else if (type == NatureElementType.FIRE) return NatureElementType.WATER;
            else if (type == NatureElementType.GOLD) return NatureElementType.FIRE;
            else if (type == NatureElementType.WATER) return NatureElementType.SOIL;
            else if (type == NatureElementType.WOOD) return NatureElementType.GOLD;

            return type;
        }
        #endregion

        #region 五行增益

        /// <summary>
        /// 五行增益
        /// </summary>
        public static NatureElementType ElementPromote(NatureElementType type)
        {
            //金->水
            if (type == NatureElementType.GOLD) return NatureElementType.WATER;
            //木->火
            else if (type == NatureElementType.WOOD) return NatureElementType.FIRE;
            //水->木
            else if (type == NatureElementType.WATER) return NatureElementType.WOOD;
            //火->土
            else if (type == NatureElementType.FIRE) return NatureElementType.SOIL;
            //土->金
            else if (type == NatureElementType.SOIL) return NatureElementType.GOLD;
            return type;
        }

        /// <summary>
        /// 五行被增益
        /// </summary>
        public static NatureElementType ElementPromoted(NatureElementType type)
        {
            // The inverse of ElementPromote: it returns the element that promotes the given one.
            if (type == NatureElementType.FIRE) return NatureElementType.WOOD;
            else if (type == NatureElementType.SOIL) return NatureElementType.FIRE;
            else if (type == NatureElementType.GOLD) return NatureElementType.SOIL;
            else if (type == NatureElementType.WOOD) return NatureElementType.WATER;
            else if (type == NatureElementType.WATER) return NatureElementType.GOLD;
            return type;
        }

        #endregion


        /// <summary>
        /// 根据速度排序(从小到大)
        /// </summary>
        public static void SortBySpeed(List<RoleAction> list)
        {
            // In-place bubble sort in ascending order. Elements swap only when strictly faster, so
            // equal speeds keep their order. The list is left untouched when ListUtil.IsNull(list)
            // is true.
            if (ListUtil.IsNull(list)) return;
            int n = list.Count;
            RoleAction temp = null;
            for (int i = n - 1; i > 0; i--)
            {
                for (int j = 0; j < i; j++)
                {
                    if (list[j].speed > list[j + 1].speed)
                    {
                        temp = list[j];
                        list[j] = list[j + 1];
                        list[j + 1] = temp;
                    }
                }
            }
        }

        /// <summary>
        /// 获取旋转值 根据队伍类型
        /// </summary>
        public static Quaternion GetRotation(TeamType team, Vector3 localEuler)
        {
            Vector3 euler = localEuler;
            // Red keeps yaw 0, and every other team faces the opposite way with yaw 180.
            // localEuler.y is used as the z angle, and localEuler.z is not used.
            if (team == TeamType.Red)
            {
                return Quaternion.Euler(euler.x, 0f, euler.y);
            }
            return Quaternion.Euler(euler.x, 180f, euler.y);
        }


        /// <summary>
        /// 获取敌人队伍
        /// </summary>
        public static TeamType GetEnemyTeam(TeamType tt)
        {
            // Blue and Red map to each other; any other team gives None.
            if (tt == TeamType.Blue) return TeamType.Red;
            else if (tt == TeamType.Red) return TeamType.Blue;
            return TeamType.None;
        }
    }
}
