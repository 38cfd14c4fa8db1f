/*
 * Mission table in which each MissionInfo links to its predecessor through preID, and 0 marks
 * missions that need no predecessor. MissionModel stores missions in order and works out which
 * ones are available from the ids already completed. A default MissionInfo, whose id is 0, means
 * not found. That works because AddInfo drops any mission whose id is 0 or below.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using ZStart.Core;

public struct MissionInfo
{
    public int id;
    public string name;
    public string description;
    public string spritePath;
    public int money;
    public int gem;
    public int exp;
    public int power;
    public Dictionary<int, int> conditons;
    public Dictionary<int, int> awards;
    public int preID;

    /// <summary>
    /// Keyed by the enum's integer value; repeating a type overwrites its value.
    /// </summary>
    public void AddCondition(ConditionTypeEnum type, int val)
    {
        if(this.conditons == null)
        {
            this.conditons = new Dictionary<int, int>();
        }

        if (this.conditons.ContainsKey((int)type))
        {
            this.conditons[(int)type] = val;
        }
        else
        {
            this.conditons.Add((int)type, val);
        }
    }

    /// <summary>
    /// Repeating a prop id replaces the number rather than adding to it.
    /// </summary>
    public void AddAward(int prop, int num)
    {
        if(this.awards == null)
        {
            this.awards = new Dictionary<int, int>();
        }

        if (this.awards.ContainsKey(prop))
        {
            this.awards[prop] = num;
        }
        else
        {
            this.awards.Add(prop, num);
        }
    }

    /// <summary>
    /// Equality and the hash use only id. List.Contains or a dictionary therefore treats two
    /// missions with the same id as one mission, whatever their other fields.
    /// </summary>
    public override bool Equals(object obj)
    {
        if (obj == null)
        {
            return false;
        }

        if (!(obj is MissionInfo))
        {
            return false;
        }

        if (((MissionInfo)obj).id == id)
        {
            return true;
        }

        return false;
    }

    public override int GetHashCode()
    {
        return id;
    }

    public override string ToString()
    {
        return "Mission ::id = " + this.id + ";pre id = " + this.preID;
    }
}

public class MissionModel : ZDataBase
{
    public List<MissionInfo> missions;

    public MissionModel()
    {
        missions = new List<MissionInfo>();
    }

    public void AddInfo(MissionInfo info)
    {
        if(info.id > 0)
        {
            this.missions.Add(info);
        }
    }

    public MissionInfo GetMission(int id)
    {
        for (int i = 0; i < missions.Count; i++)
        {
            if (missions[i].id == id)
            {
                return missions[i];
            }
        }

        return default(MissionInfo);
    }

    /// <summary>
    /// Returns the first mission whose predecessor is id. When several share that predecessor only
    /// the earliest in the list comes back, whereas GetNextMissions(int) returns all of them.
    /// </summary>
    public MissionInfo GetNextMission(int id)
    {
        for (int i = 0; i < missions.Count; i++)
        {
            if (missions[i].preID == id)
            {
                return missions[i];
            }
        }

        return default(MissionInfo);
    }

    public List<MissionInfo> GetNextMissions(int id)
    {
        var ls = new List<MissionInfo>();
        for (int i = 0; i < missions.Count; i++)
        {
            if (missions[i].preID == id)
            {
                ls.Add(missions[i]);
            }
        }

        return ls;
    }

    /// <summary>
    /// Returns the available missions: root missions not yet completed, plus, for each completed
    /// id, its first successor if that one is not completed too. Example: roots 1 and 5, mission 2
    /// with preID 1 and completes {1} give 5, then 2.
    /// </summary>
    public List<MissionInfo> GetNextMissions(List<int> completes)
    {
        var ls = GetNextMissions(0);

        if (completes == null || completes.Count < 0)
        {
            return ls;
        }

        var list = new List<MissionInfo>();

        for (int j = 0; j < ls.Count; j++)
        {
            var info = ls[j];
            if (!completes.Contains(info.id))
            {
                list.Add(info);
            }
        }

        for (int i = 0; i < completes.Count; i++)
        {
            var info = GetNextMission(completes[i]);
            if (info.id > 0 && !completes.Contains(info.id))
            {
                list.Add(info);
            }
        }

        return list;
    }
}
