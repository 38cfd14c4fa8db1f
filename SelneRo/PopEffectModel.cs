/*
 * Configuration tables for pop effects. There is one PopCellInfo per actor race, and each holds
 * special effects keyed by count or skill id; separate lists hold phase and goal effects. Every
 * lookup scans a list in order and returns the first match. On a miss a lookup returns a default
 * struct with zeroed fields, so callers check field values rather than null.
 */
using UnityEngine;
using System.Collections.Generic;
using ZStart.Core;
using ZStart.Core.Enum;
using SelneRo.Fight.Enum;

/// <summary>
/// Because this is a struct, calling AddInfo on a copy that has no list yet gives the new list to
/// that copy only, so add specials before storing the cell.
/// </summary>
public struct PopCellInfo
{
    public ActorRaceType race;
    public long normalSkill;
    public long energySkill;
    public List<PopSpecialInfo> infoList;

    public void AddInfo(PopSpecialInfo info)
    {
        if (infoList == null)
        {
            infoList = new List<PopSpecialInfo>();
        }
        infoList.Add(info);
    }

    public PopSpecialInfo GetGreaterInfo(int count)
    {
        if (infoList == null)
        {
            return new PopSpecialInfo();
        }

        PopSpecialInfo result = new PopSpecialInfo();
        for (int i = 0; i < infoList.Count; i++)
        {
            // This keeps the largest count that is above 2 and no larger than the given count. For
            // example, with counts 3, 4 and 6 and count 5 the result is the count-4 entry; with
            // count 2 it is the default. On a tie the earliest entry is kept.
            if (infoList[i].count > 2 && infoList[i].count > result.count && infoList[i].count <= count)
            {
                result = infoList[i];
            }
        }
        return result;
    }

    public PopSpecialInfo GetEqualInfo(int count)
    {
        if (infoList == null)
        {
            return new PopSpecialInfo();
        }

        for (int i = 0; i < infoList.Count; i++)
        {
            if (infoList[i].count == count)
            {
                return infoList[i];
            }
        }
        return new PopSpecialInfo();
    }

    public PopSpecialInfo GetInfo(long skillId)
    {
        if (infoList == null)
        {
            return new PopSpecialInfo();
        }

        for (int i = 0; i < infoList.Count; i++)
        {
            if (infoList[i].skill == skillId)
            {
                return infoList[i];
            }
        }

        return new PopSpecialInfo();
    }
}

public class PopEffectModel : ZDataBase
{
    public long failedSkill;
    public long winSkill;
    public long terrainSkill;
    public int caromNumber;
    public List<PopCellInfo> infoList;
    public List<PopPhaseInfo> phaseList;
    public List<PopGoalInfo> goalList;

    public PopEffectModel()
    {
        infoList = new List<PopCellInfo>();
        phaseList = new List<PopPhaseInfo>();
        goalList=new List<PopGoalInfo>();
    }

    public void AddInfo(PopCellInfo info)
    {
        infoList.Add(info);
    }

    public void AddPhase(PopPhaseInfo info)
    {
        phaseList.Add(info);
    }

    public void AddGoal(PopGoalInfo info)
    {
        goalList.Add(info);
    }

    public PopGoalInfo GetGoalEffectInfo(PopGoalTypeEnum type)
    {
        for (int i = 0; i < goalList.Count; i++)
        {
            if (goalList[i].type == type)
            {
                return goalList[i];
            }
        }
        return new PopGoalInfo();
    }

    public PopPhaseInfo GetPhaseInfo(FightPhaseType state)
    {
        for (int i = 0; i < phaseList.Count; i++)
        {
            if (phaseList[i].state == state)
            {
                return phaseList[i];
            }
        }

        return new PopPhaseInfo();
    }

    public PopCellInfo GetInfo(ActorRaceType type)
    {
        for (int i = 0; i < infoList.Count; i++)
        {
            if (infoList[i].race == type)
            {
                return infoList[i];
            }
        }
        return new PopCellInfo();
    }

    public PopSpecialInfo GetGreaterInfo(ActorRaceType type, int count)
    {
        for (int i = 0; i < infoList.Count; i++)
        {
            if (infoList[i].race == type)
            {
                // Only the first cell with a matching race is searched, even if later cells share
                // that race.
                return infoList[i].GetGreaterInfo(count);
            }
        }

        return new PopSpecialInfo();
    }

    public PopSpecialInfo GetInfo(ActorRaceType type, int count)
    {
        for (int i = 0; i < infoList.Count; i++)
        {
            if (infoList[i].race == type)
            {
                return infoList[i].GetEqualInfo(count);
            }
        }

        return new PopSpecialInfo();
    }

    public PopSpecialInfo GetInfo(long skillID)
    {
        for (int i = 0; i < infoList.Count; i++)
        {
            PopSpecialInfo result = infoList[i].GetInfo(skillID);
            // A default result has skill 0, so a match counts only when its skill is positive;
            // cells are tried in list order.
            if (result.skill > 0)
            {
                return result;
            }
        }

        return new PopSpecialInfo();
    }
}
