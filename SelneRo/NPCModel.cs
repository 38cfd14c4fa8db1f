using System.Collections.Generic;
using ZStart.Core;
using ZStart.Core.Model;

/// <summary>
/// An NPC of the config and its ages (one NPCAttributeModel each).
/// </summary>
public class NPCModel : ZDataBase
{
    public int templet = 0;
    public int grade = 0;
    public List<NPCAttributeModel> ages = new List<NPCAttributeModel>();

    public void AddNPC(NPCAttributeModel model)
    {
        if (model != null) ages.Add(model);
    }

    public NPCAttributeModel GetNPC(long id)
    {
        return ages.Find(age => age.ID == id);
    }
}
