/*
 * Stores prop templates in four lists, with GetListByType choosing the list from the prop type.
 * Typed lookups search one list. Untyped lookups try the actor, equip and item lists in that
 * order, and GetProp(int) also tries the pet list last. Each returns the first hit, or logs and
 * returns null.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using ZStart.Core;
using ZStart.Core.Enum;
using ZStart.Core.Model;
using SelneRo.Fight.Enum;
using SelneRo.IO.Util;
using ZStart.Core.Util;

public class PropCollectionModel : ZDataBase
{
    private List<PropModel> actorList;
    private List<PropModel> equipList;
    private List<PropModel> itemList;
    private List<PropModel> petList;

    public PropCollectionModel()
    {
        actorList = new List<PropModel>();
        equipList = new List<PropModel>();
        itemList = new List<PropModel>();
        petList = new List<PropModel>();
    }

    public void AddProp(PropModel model)
    {
        if (model == null)
        {
            return;
        }

        List<PropModel> l = GetListByType(model.mainType);
        // A model already in its list is not added again and goes to the logging branch.
        if (l != null && l.Contains(model) == false)
        {
            l.Add(model);
        }
        else
        {
            Debug.LogError("can not find list!!!!that type = " + model.mainType);
        }
    }

    public PropModel GetProp(int typeid, PropType type)
    {
        List<PropModel> l = GetListByType(type);
        if (l != null)
        {
            return GetProp(typeid, l);
        }
        Debug.LogError("can not find list!!!!that type = " + type);
        return null;
    }


    public void AddPets(List<PropModel> models)
    {
        // When ListUtil.IsNull reports the input, the current pets are kept; otherwise the pet
        // list is replaced as a whole, not merged.
        if (ListUtil.IsNull(models))
        {
            return;
        }
        petList.Clear();
        petList.AddRange(models);
    }

    /// <summary>
    /// 根据模板ID获取道具
    /// </summary>
    /// <param name="templet"></param>
    /// <returns></returns>
    public PropModel GetProp(int templet)
    {
        PropModel result = GetProp(templet, actorList);
        if (result != null)
        {
            return result;
        }

        result = GetProp(templet, equipList);
        if (result != null)
        {
            return result;
        }

        result = GetProp(templet, itemList);
        if (result != null)
        {
            return result;
        }

        result = GetProp(templet, petList);
        if (result != null)
        {
            return result;
        }

        ZLog.Warning("PropModel can not find that typeid = " + templet + " !!!!");
        return null;
    }

    /// <summary>
    /// Unlike GetProp(int), this search leaves out the pet list.
    /// </summary>
    public PropAttributeModel GetAttribute(int templet, int grade)
    {
        PropModel result = GetProp(templet, actorList);
        if (result != null)
        {
            return result.GetAdvancedAttribute(grade);
        }

        result = GetProp(templet, equipList);
        if (result != null)
        {
            return result.GetAdvancedAttribute(grade);
        }

        result = GetProp(templet, itemList);
        if (result != null)
        {
            return result.GetAdvancedAttribute(grade);
        }

        ZLog.Warning("PropAttributeModel can not find that type = " + templet + " !!!!");
        return null;
    }


    public PropAttributeModel GetAttribute(long id, PropType type)
    {
        List<PropModel> list = GetListByType(type);
        if (list != null)
        {
            PropAttributeModel tmp = GetPropAttribute(id, list);
            if (tmp == null)
            {
                ZLog.Warning("Can not find prop attribute !!!! that id = " + id + "----" + list.Count);
            }
            return tmp;
        }
        ZLog.Error("can not find list!!!!that type = " + type);
        return null;
    }

    public PropAttributeModel GetAttribute(long id)
    {
        PropAttributeModel result = GetPropAttribute(id, actorList);
        if (result != null)
        {
            return result;
        }

        result = GetPropAttribute(id, equipList);
        if (result != null)
        {
            return result;
        }

        result = GetPropAttribute(id, itemList);
        if (result != null)
        {
            return result;
        }

        ZLog.Warning("PropAttributeModel can not find that id = " + id + " !!!!");
        return null;
    }

    public List<PropModel> GetListByType(PropType type)
    {
        // Equipment goes to equipList; Item, Gift and Box go to actorList; Pet goes to petList;
        // every other type goes to itemList. So this method always returns one of the four lists.
        if (PropUtil.IsEquipment(type))
        {
            return equipList;
        }
        else if (type == PropType.Item || type == PropType.Gift || type == PropType.Box)
        {
            return actorList;
        }
        else if (type == PropType.Pet)
        {
            return petList;
        }
        else
        {
            return itemList;
        }
    }

    private PropAttributeModel GetPropAttribute(long id, List<PropModel> list)
    {
        for (int i = 0; i < list.Count; i++)
        {
            // The first model whose GetAttributeByID gives a non-null attribute wins, so list
            // order decides between duplicate ids.
            PropAttributeModel result = list[i].GetAttributeByID(id);
            if (result != null)
            {
                return result;
            }
        }
        return null;
    }

    private PropModel GetProp(int templet, List<PropModel> list)
    {
        for (int i = 0; i < list.Count; i++)
        {
            // The first prop whose templet matches is returned.
            if (list[i].templet == templet)
            {
                return list[i];
            }
        }
        return null;
    }
}
