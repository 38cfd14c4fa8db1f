using System.Collections.Generic;
using ZStart.Core;

/// <summary>
/// An area of a PVE map and its levels.
/// </summary>
public class AreaModel : ZDataBase
{
    public string asset = string.Empty;
    public int next = 0;
    public TileStatusEnum status;
    public List<LevelModel> levels = new List<LevelModel>();

    public void AddLevel(LevelModel level)
    {
        if (level != null) levels.Add(level);
    }

    public LevelModel GetLevelByID(long id)
    {
        return levels.Find(level => level.ID == id);
    }
}
