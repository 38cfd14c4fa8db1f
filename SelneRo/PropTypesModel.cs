using System.Collections.Generic;
using ZStart.Core;
using ZStart.Core.Enum;

/// <summary>
/// The prop types of the config: a main type (by id) and its sub types.
/// </summary>
public class PropTypesModel : ZDataBase
{
    private readonly Dictionary<int, List<PropTypeInfo>> subs = new Dictionary<int, List<PropTypeInfo>>();

    public void AddInfo(int key, ActorPartType part, string name, string icon)
    {
        if (!subs.ContainsKey(key)) subs[key] = new List<PropTypeInfo>();
    }

    public void AddInfo(int key, PropTypeInfo info)
    {
        if (!subs.ContainsKey(key)) subs[key] = new List<PropTypeInfo>();
        subs[key].Add(info);
    }

    /// <summary>
    /// The sub type of a main prop type with that id, or null.
    /// </summary>
    public PropTypeInfo GetSubTypeInfo(PropType type, int id)
    {
        List<PropTypeInfo> list;
        if (!subs.TryGetValue((int)type, out list)) return null;
        return list.Find(info => info.id == id);
    }
}
