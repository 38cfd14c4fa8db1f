using System.Collections.Generic;
using ZStart.Core;
using ZStart.Core.Enum;
using ZStart.Core.Model;

/// <summary>
/// The items of the store config.
/// </summary>
public class StoreModel : ZDataBase
{
    public List<StoreItemInfo> items = new List<StoreItemInfo>();

    public void AddProp(StoreItemInfo info)
    {
        if (info != null) items.Add(info);
    }

    public StoreItemInfo GetItem(long id)
    {
        return items.Find(item => item.id == id);
    }

    public List<StoreItemInfo> GetPropsByGainType(AttributeType type)
    {
        return items.FindAll(item => item.gainType == type);
    }

    public StoreItemInfo GetPropByGainType(AttributeType type)
    {
        return items.Find(item => item.gainType == type);
    }

    /// <summary>
    /// The items of a prop sold for that price type.
    /// </summary>
    public List<StoreItemInfo> GetPropsByPriceType(AttributeType type, long prop)
    {
        return items.FindAll(item => item.priceType == type && item.prop == prop);
    }
}
