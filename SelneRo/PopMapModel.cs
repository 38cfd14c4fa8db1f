/*
 * PopMapModel maps block attribute types, stored as int keys, to skill templates, and it holds the
 * list of level layouts. PopLevelInfo is one serializable level whose obstacles and terrain arrays
 * are indexed by board slot. Its helpers turn terrain rows into slot-to-attribute dictionaries,
 * including a random pick of Question slots, and turn goal rows into GoalInfo entries.
 * Out-of-range slot indexes read as empty.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using ZStart.Core;
using ZStart.Core.Enum;
using SelneRo.IO.Util;

public class PopMapModel : ZDataBase
{
    public Dictionary<int, int> blockSkills;
    public List<PopLevelInfo> levels;

    public PopMapModel()
    {
        blockSkills = new Dictionary<int, int>();
        levels = new List<PopLevelInfo>();
    }

    public void AddSkillTemplet(AttributeType type, int skill)
    {
        // A second template for the same type replaces the first.
        if (blockSkills.ContainsKey((int)type))
        {
            blockSkills[(int)type] = skill;
        }
        else
        {
            blockSkills.Add((int)type, skill);
        }
    }

    public int GetSkillTemplete(AttributeType type)
    {
        // This returns 0 when no template has been added for the type.
        foreach (KeyValuePair<int, int> pair in blockSkills)
        {
            if (pair.Key == (int)type)
            {
                return pair.Value;
            }
        }
        return 0;
    }

    public void AddLevel(PopLevelInfo info)
    {
        levels.Add(info);
    }

    public PopLevelInfo GetRandomStyle()
    {
        if (levels == null)
        {
            return new PopLevelInfo();
        }
        // The integer overload of Random.Range excludes its upper bound, so every index from 0 to
        // Count - 1 can be picked.
        int rand = UnityEngine.Random.Range(0, levels.Count);
        return levels[rand];
    }

    public PopLevelInfo GetLevel(int id)
    {
        if (levels == null)
        {
            return new PopLevelInfo();
        }

        for (int i = 0; i < levels.Count; i++)
        {
            if (levels[i].id == id)
            {
                return levels[i];
            }
        }

        return new PopLevelInfo();
    }
}

[Serializable]
public struct PopLevelInfo
{
    public int id;
    public string name;
    public string description;
    public int[] obstacles;
    public int effects;
    /// <summary>
    /// 地形(例如：血瓶，蓝瓶，障碍物)
    /// </summary>
    public List<int[]> terrain;
    /// <summary>
    /// 出生地
    /// </summary>
    public int[] spawn;
    public string assetPath;
    public int[] races;
    public long[] fightProps;
    public long[] readyProps;
    public long[] energyProps;
    public GoalInfo[] goals;
    public int number;

    public string spritePath;

    public FightModeEnum fightType;

    public bool IsObstacle(int index)
    {
        if (obstacles == null || obstacles.Length <= index)
        {
            return false;
        }
        return obstacles[index] > 0;
    }

    public void UpdateGoals(List<int[]> list)
    {
        if (list == null)
        {
            return;
        }

        // An existing goals array is reused and overwritten by position; it is sized from the list
        // only when it is null.
        if (goals == null)
        {
            goals = new GoalInfo[list.Count];
        }

        for (int i = 0, max = list.Count; i < max; i++)
        {
            int[] t = list[i];
            // Each row is read as type then number; a row that is null or has fewer than two
            // values is skipped and leaves its slot unchanged.
            if (t == null || t.Length <= 1)
            {
                continue;
            }

            GoalInfo goal = new GoalInfo();
            goal.type = (PopGoalTypeEnum)t[0];
            goal.number = t[1];
            goals[i] = goal;
        }
    }

    public bool HasGoal(PopGoalTypeEnum type)
    {
        if (goals == null)
        {
            return false;
        }
        for (int i = 0; i < goals.Length; i++)
        {
            if (goals[i].type == type)
            {
                return true;
            }
        }
        return false;
    }

    public PopGoalTypeEnum GetCaromType()
    {
        if (goals == null)
        {
            return PopGoalTypeEnum.Win;
        }
        // The first carom goal in array order decides the result; with no carom goals the result
        // is Win.
        for (int i = 0; i < goals.Length; i++)
        {
            if (goals[i].type == PopGoalTypeEnum.Carom_1)
            {
                return PopGoalTypeEnum.Carom_1;
            }
            if (goals[i].type == PopGoalTypeEnum.Carom_2)
            {
                return PopGoalTypeEnum.Carom_2;
            }
            if (goals[i].type == PopGoalTypeEnum.Carom_3)
            {
                return PopGoalTypeEnum.Carom_3;
            }
            if (goals[i].type == PopGoalTypeEnum.Carom_4)
            {
                return PopGoalTypeEnum.Carom_4;
            }
        }
        return PopGoalTypeEnum.Win;
    }

    public bool IsTerrain(int index)
    {
        if (terrain == null || terrain.Count <= index)
        {
            return false;
        }
        return terrain[index][0] > 0;
    }

    public Dictionary<int, AttributeType> GetTerrainSlots()
    {
        Dictionary<int, AttributeType> tmp = new Dictionary<int, AttributeType>();
        if (terrain == null)
        {
            return tmp;
        }

        for (int i = 0; i < terrain.Count; i++)
        {
            // The first value of each terrain row is the attribute type; only types that
            // AttributeUtil accepts as terrain blocks are kept, keyed by row index.
            AttributeType type = (AttributeType)terrain[i][0];
            if (AttributeUtil.IsTerrainBlock(type))
            {
                tmp.Add(i, type);
            }
        }

        return tmp;
    }

    public int[] GetDefaultRaces()
    {
        List<int> tmp = new List<int>();
        for (int i = 0; i < terrain.Count; i++)
        {
            // The output has one entry per terrain row, in the same order. A row that is null,
            // empty, or starts at Obstacle or above becomes None; any other row keeps its first
            // value.
            if (terrain[i] == null || terrain[i].Length <= 0 || terrain[i][0] >= (int)AttributeType.Obstacle)
            {
                tmp.Add((int)AttributeType.None);
                continue;
            }
            tmp.Add(terrain[i][0]);
        }
        return tmp.ToArray();
    }

    /// <summary>
    ///  随机生成一些奇门机关
    /// </summary>
    /// <param name="num"></param>
    /// <returns></returns>
    public Dictionary<int, AttributeType> GetTerrainSlots(int num)
    {
        Dictionary<int, AttributeType> tmp = new Dictionary<int, AttributeType>();
        if (terrain == null)
        {
            return tmp;
        }

        List<int> list = new List<int>();
        for (int i = 0; i < terrain.Count; i++)
        {
            AttributeType type = (AttributeType)terrain[i][0];
            // Question slots are collected as candidates instead of being added directly.
            if (type == AttributeType.Question)
            {
                list.Add(i);
                continue;
            }

            if (AttributeUtil.IsTerrainBlock(type))
            {
                tmp.Add(i, type);
            }
        }

        // Up to num distinct Question slots are drawn without replacement. For example, with 3
        // candidates and num 5, all 3 are added and the last two passes do nothing.
        for (int i = 0; i < num; i++)
        {
            if (list.Count <= 0)
            {
                continue;
            }
            int index = UnityEngine.Random.Range(0, list.Count);
            tmp.Add(list[index], AttributeType.Question);
            list.RemoveAt(index);
        }

        return tmp;
    }

    public int GetObstacleState(int index)
    {
        if (obstacles == null || obstacles.Length <= index)
        {
            return 0;
        }
        // Returns the raw obstacle value, or 0 for an index past the end of the array.
        return obstacles[index];
    }
}
