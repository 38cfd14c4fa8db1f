/*
 * Map record that owns a list of AreaModel entries and searches them by id, by level id and by
 * unlock status. Lookups scan areas in list order and return the first match, with null or 0 when
 * nothing matches.
 */
using System;
using System.Collections.Generic;
using ZStart.Core;

/// <summary>
/// 地图数据
/// </summary>
[Serializable]
public class MapModel : ZDataBase
{
    public int next;
    public TileStatusEnum state;

    /// <summary>
    /// Private behind the areas property, but the attribute makes Unity serialize it, so the list
    /// is saved with the object.
    /// </summary>
    [UnityEngine.SerializeField]
    List<AreaModel> _areas;

    public string description = string.Empty;
    public string asset = string.Empty;

    public MapModel( )
	{
        _areas = new List<AreaModel>();
    }

    public List<AreaModel> areas
    {
        get
        {
            return _areas;
        }
    }

    public void AddArea(AreaModel model)
    {
        if(model == null)
        {
            return;
        }

        _areas.Add(model);
    }

    /// <summary>
    /// Replaces the whole area list with a list built from the array instead of appending. A null
    /// array leaves the current list untouched.
    /// </summary>
    public void AddAreas(AreaModel[] models)
    {
        if (models == null)
        {
            return;
        }

        _areas = new List<AreaModel>(models);
    }

    public AreaModel GetAreaByID(long area)
    {
        if(this._areas == null || this._areas.Count == 0)
        {
            return null;
        }

        for (int i = 0; i < _areas.Count; i++)
        {
            if (_areas[i].ID == area)
            {
                return _areas[i];
            }
        }

        return null;
    }

    /// <summary>
    /// Asks each area in turn and returns the first level found, so when two areas share a level id
    /// the earlier area wins.
    /// </summary>
    public LevelModel GetLevelByID(long level)
    {
        for(int i =0;i< _areas.Count; i++)
        {
            var level_model = _areas[i].GetLevelByID(level);
            if(level_model != null)
            {
                return level_model;
            }
        }

        return null;
    }

    /// <summary>
    /// Both Unlocked and NewlyOpened count as unlocked; every other status is left out.
    /// </summary>
    public AreaModel[] GetUnlockedAreas()
    {
        List<AreaModel> models = new List<AreaModel>();

        for (int i = 0; i < _areas.Count; i++)
        {
            var tmp = _areas[i];
            if(tmp.status == TileStatusEnum.Unlocked || tmp.status == TileStatusEnum.NewlyOpened)
            {
                models.Add(tmp);
            }
        }

        return models.ToArray();
    }

    /// <summary>
    /// Returns the area's next, or 0 when no area has that id.
    /// </summary>
    public int GetNextAreaByID(long id)
    {
        for (int i = 0; i < _areas.Count; i++)
        {
            var aer = _areas[i];
            if (aer.ID == id)
            {
                return aer.next;
            }
        }

        return 0;
    }
}
