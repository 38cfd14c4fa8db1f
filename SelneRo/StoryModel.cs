/*
 * Holds plots and returns the first one matching an npc or an id, or a default PlotInfo when none
 * matches.
 */
using System.Collections.Generic;
using ZStart.Core;

public class StoryModel : ZDataBase
{
    public List<PlotInfo> plots;

    public StoryModel()
    {
        plots = new List<PlotInfo>();
    }

    public void AddPlot(PlotInfo info)
    {
        plots.Add(info);
    }

    public PlotInfo GetPlot(long npc)
    {
        for (int i = 0; i < plots.Count; i++)
        {
            if (plots[i].npc == npc)
            {
                return plots[i];
            }
        }
        return new PlotInfo();
    }

    /// <summary>
    /// An int argument picks this id overload; pass a long to search by npc.
    /// </summary>
    public PlotInfo GetPlot(int id)
    {
        for (int i = 0; i < plots.Count; i++)
        {
            if (plots[i].id == id)
            {
                return plots[i];
            }
        }
        return new PlotInfo();
    }
}
