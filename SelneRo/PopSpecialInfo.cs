/*
 * Special pop settings: allowed shape ids, a skill id and per-race PopAddInfo entries, with the
 * list created on the first AddInfo.
 */
using UnityEngine;
using System.Collections.Generic;
using ZStart.Core;
using ZStart.Core.Enum;

public struct PopSpecialInfo
{
    public int count; 
    public int[] shapes;

    public List<PopAddInfo> infoList;

    public long skill;

    /// <summary>
    /// Each read draws a new random shape, so two reads can differ. Null or empty shapes give
    /// PopShapeEnum.Null.
    /// </summary>
    public PopShapeEnum randomShape
    {
        get
        {
            if(shapes == null || shapes.Length < 1)
            {
                return PopShapeEnum.Null;
            }

            var idx = UnityEngine.Random.Range(0, this.shapes.Length);

            return (PopShapeEnum)this.shapes[idx];
        }
    }

    public void AddInfo(PopAddInfo info)
    {
        if(this.infoList == null)
        {
            infoList = new List<PopAddInfo>();
        }

        this.infoList.Add(info);
    }

    /// <summary>
    /// Returns the first entry whose race matches, or the default value when the list is null or
    /// has no match.
    /// </summary>
    public PopAddInfo GetInfo(ActorRaceType state)
    {
        if(this.infoList == null)
        {
            return default(PopAddInfo);
        }

        for (int i = 0; i < infoList.Count; i++)
        {
            if (infoList[i].race == state)
            {
                return infoList[i];
            }
        }

        return default(PopAddInfo);
    }
}
