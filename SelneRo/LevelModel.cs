/*
 * Level configuration: a LevelModel holds batches of enemy nodes, each LevelBatchInfo lists its
 * nodes and monster ids, and MapFBInfo keeps gift lists per star count. Random picks use
 * UnityEngine.Random and draw with replacement, so the same node or monster can come out more than
 * once. LevelModel remembers the selected batch by its id in currentBatch. GetRandomBatch and
 * GetBossBatch set it, GetCurrentBatch reads it back through GetBatch, and Reset puts it back to
 * 0.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using ZStart.Core;
using ZStart.Core.Util;
using SelneRo.Fight.Enum;

public struct GoalInfo
{
    public PopGoalTypeEnum type;
    public bool reached;
    public string tip;
    public int number;

    public override string ToString()
    {
        return string.Format("{0}---reached = {1}---- tip = {2}", type, this.reached, this.tip);
    }
}

[Serializable]
public struct LevelBatchInfo
{
    public int id;
    public int[] monsters;
    public List<LevelNodeInfo> nodes;

    public void AddNode(LevelNodeInfo node)
    {
        if(this.nodes == null)
        {
            this.nodes = new List<LevelNodeInfo>();
        }

        this.nodes.Add(node);
    }

    /// <summary>
    /// Returns the actor of every node in list order. nodes must already exist through AddNode,
    /// because a batch that never had a node added has a null list.
    /// </summary>
    public long[] GetHeros()
    {
        int my = this.nodes.Count;
        var vs = new long[my];

        for(int i =0;i< my;i++)
        {
            vs[i] = this.nodes[i].actor;
        }

        return vs;
    }

    /// <summary>
    /// Returns null when there are no monster ids, otherwise count picks drawn with replacement.
    /// Integer Random.Range excludes its upper bound, so k always stays a valid index. A count of 0
    /// gives an empty array.
    /// </summary>
    public int[] GetMonsters(int count)
    {
        if (monsters == null || monsters.Length < 1)
        {
            return null;
        }

        var arr = new int[count];

        for (int i = 0; i < count; i++)
        {
            var k = UnityEngine.Random.Range(0, this.monsters.Length);

            arr[i] = this.monsters[k];
        }

        return arr;
    }

    /// <summary>
    /// Draws node actors with replacement in the same way, so it needs at least one node whenever
    /// count is above zero.
    /// </summary>
    public long[] GetRandomNodes(int count)
    {
        var cnt = this.nodes.Count;
        var vs = new long[count];

        for(int i =0;i< count;i++)
        {
            var k = UnityEngine.Random.Range(0, cnt);
			vs[i] = this.nodes[k].actor;
		}

        return vs;
    }

    public bool HasBoss()
    {
        for (int i = 0; i < this.nodes.Count; i++)
        {
            if(this.nodes[i].isBoss)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Returns the actor of the first boss node, or 0 when the batch has none, so 0 also means no
    /// boss.
    /// </summary>
    public long GetBoss()
    {
        for (int i = 0; i < this.nodes.Count; i++)
        {
            if (this.nodes[i].isBoss)
            {
                return this.nodes[i].actor;
            }
        }

        return 0;
    }

    /// <summary>
    /// Returns the first node, or the default value when nodes is null or empty.
    /// </summary>
    public LevelNodeInfo GetDefaultNode()
    {
        if(nodes != null && nodes.Count > 0)
        {
            return nodes[0];
        }

        return default(LevelNodeInfo);
    }

    public LevelNodeInfo GetNode(int id)
    {
        for(int i =0;i< this.nodes.Count;i++)
        {
            if(this.nodes[i].id == id)
            {
                return this.nodes[i];
            }
        }

        return default(LevelNodeInfo);
    }

    public LevelNodeInfo GetBossNode()
    {
        for (int i = 0; i < this.nodes.Count; i++)
        {
            if (this.nodes[i].isBoss)
            {
                return this.nodes[i];
            }
        }

        return default(LevelNodeInfo);
    }
}

public struct MapFBInfo
{
    public string name;
    public int grade;
    public int node;
    public string asset;
    public Dictionary<int, List<GiftInfo>> gifts;
    public int maxStar;

    /// <summary>
    /// Only the first call for a given star stores gifts; later calls with that star leave the
    /// existing list unchanged. Example: star 3 with {101: 2} creates one GiftInfo with id 101 and
    /// number 2.
    /// </summary>
    public void UpdateGifts(int star, Dictionary<long, int> dic)
    {
        if (this.gifts == null)
        {
            this.gifts = new Dictionary<int, List<GiftInfo>>();
        }

        if (!this.gifts.ContainsKey(star))
        {
            var list = new List<GiftInfo>();

            foreach (KeyValuePair<long, int> pair in dic)
            {
                var info = new GiftInfo();
                info.id = pair.Key;
                info.number = pair.Value;
                list.Add(info);
            }

            this.gifts.Add(star, list);
        }
    }

    /// <summary>
    /// Returns null for a star with no entry. gifts must already have been created by UpdateGifts.
    /// </summary>
    public List<GiftInfo> GetGifts(int star)
    {
        if (this.gifts.ContainsKey(star))
        {
            return this.gifts[star];
        }

        return null;
    }
}

/// <summary>
/// Level model.
/// </summary>
[Serializable]
public class LevelModel : ZDataBase
{
    public int costPower;
    public int awardCoin;
    public int awardExp;
    public int visitCount;
    public int maxClearCount;
    public int maxVisitCount;
    public int awardMinNum;
    public int awardMaxNum;
    public TileStatusEnum status;
    public int star;
    public int next;
    public int sceneID;
    public LevelFightType fightType;
    public int rate;
    public int refreshTime;
    public int fightTime;
    public int grade;

    public List<LevelBatchInfo> batchList;
    public int preBuildType;
    public int preBuildGrade;

    public string awardProps = string.Empty;
    public string awardPets = string.Empty;
    public int combatPower = 100;
    public string description = string.Empty;

    public BattleModeEnum mode = BattleModeEnum.Easy;
    public string filePath = string.Empty;
    public string spritePath = string.Empty;

    public LevelTypeEnum type = LevelTypeEnum.GrowUp;

    /// <summary>
    /// Holds a batch id, not a position in batchList, so GetCurrentBatch after Reset looks for a
    /// batch whose id is 0.
    /// </summary>
    private int currentBatch;

    public LevelModel()
    {
        this.batchList = new List<LevelBatchInfo>();
    }

    public int batch
    {
        get
        {
            return currentBatch;
        }
    }

    public int maxBatch
    {
        get
        {
            // Counts the entries in batchList, whereas batch returns an id.
            return batchList.Count;
        }
    }

    public void Reset()
    {
        currentBatch = 0;
    }

    public void AddBatch(LevelBatchInfo batch)
    {
        this.batchList.Add(batch);
    }

    /// <summary>
    /// Copies scene, timing, fight type, sprite and description, plus the batch list. Costs,
    /// awards, status, grade and other fields keep their values. The batch structs are copied, but
    /// each copy's nodes field refers to the same list as the source.
    /// </summary>
    public void Copy(LevelModel model)
    {
        sceneID = model.sceneID;
        refreshTime = model.refreshTime;
        fightTime = model.fightTime;
        fightType = model.fightType;
        spritePath = model.spritePath;
        description = model.description;

        this.batchList.Clear();

        for(int i =0;i< model.batchList.Count;i++)
        {
            AddBatch(model.batchList[i]);
        }
    }

    public LevelBatchInfo GetBatch(int id)
    {
        for (int i = 0; i < batchList.Count; i++)
        {
            if (batchList[i].id == id)
            {
                return batchList[i];
            }
        }

        return default(LevelBatchInfo);
    }

    public LevelBatchInfo GetCurrentBatch()
    {
        return GetBatch(currentBatch);
    }

    /// <summary>
    /// Picks one batch at random and records its id as current; batchList must not be empty.
    /// </summary>
    public LevelBatchInfo GetRandomBatch()
    {
        currentBatch = 0;

        var cnt = batchList.Count;
        var k = UnityEngine.Random.Range(0, cnt);

        currentBatch = batchList[k].id;

        return batchList[k];
    }

    /// <summary>
    /// Selects the first batch that has a boss node. When none has one, currentBatch stays 0 and
    /// the default batch is returned.
    /// </summary>
    public LevelBatchInfo GetBossBatch()
    {
        currentBatch = 0;

        for (int i = 0; i < batchList.Count; i++)
        {
            if(batchList[i].HasBoss())
            {
                currentBatch = batchList[i].id;
                return batchList[i];
            }
        }

        return default(LevelBatchInfo);
    }

    /// <summary>
    /// Returns a new array of the matching batch's nodes, or null when no batch has that id.
    /// </summary>
    public LevelNodeInfo[] GetNodes(int batch)
    {
        for (int i = 0; i < batchList.Count; i++)
        {
            if (batchList[i].id == batch)
            {
                return batchList[i].nodes.ToArray();
            }
        }

        return null;
    }

    /// <summary>
    /// Parses awardProps into ids and draws a count from awardMinNum up to, but not including,
    /// awardMaxNum. It then picks that many ids with replacement. Example: ids {7, 9}, min 1 and
    /// max 3 give one or two entries, each 7 or 9.
    /// </summary>
    public int[] GetAwardProps()
    {
        var arr = StringUtil.StringToInts(awardProps);

        if(ListUtil.IsNull<int>(arr))
        {
            return null;
        }

        var numb = UnityEngine.Random.Range(awardMinNum, awardMaxNum);

        var items = new int[numb];

        for (int i = 0; i < numb; i++)
        {
            var idx = UnityEngine.Random.Range(0, arr.Length);

            items[i] = arr[idx];
        }

        return items;
    }

    public override string ToString()
    {
        return "levelmodel...... id = " + this.ID + ";power = " + this.costPower + ";awardCoin = " + this.awardCoin + ";awardExp = " + this.awardExp + ";count = " + this.visitCount + ";maxVisitCount = " + this.maxVisitCount + ";maxClearCount = " + this.maxClearCount + "status = " + this.status + "; mode = " + this.mode + "; star = " + this.star;
    }
}
