/*
 * Holds test roles. FillAllData fills in each role's free pack props and each actor's props by
 * copying in the attribute that ConfigContext returns for that prop's ID. It looks up every prop
 * as PropType.Equip, whatever its kind, so the config must hold those attributes before the call.
 */
using System.Collections.Generic;
using ZStart.Core;
using ZStart.Core.Enum;
using ZStart.Core.Model;
using SelneRo.IO.Model;

public class TestDataModel:ZDataBase
{
    public List<RoleModel> roleList;

    public TestDataModel()
    {
        roleList = new List<RoleModel>();
    }

    public void AddRole(RoleModel info)
    {
        roleList.Add(info);
    }

    public RoleModel GetRole(int id)
    {
        for (int i = 0; i < roleList.Count;i++)
        {
            if (roleList[i].ID == id)
            {
                return roleList[i];
            }
        }
        // Returns null on a miss, unlike the struct-based models.
        return null;
    }

    public void FillAllData()
    {
        for (int i = 0; i < roleList.Count; i++)
        {
            RoleModel role = roleList[i];
            for (int j = 0; j < role.pack.freeProps.Count; j++)
            {
                // The prop keeps its own ID and takes its other data from the config attribute
                // through Copy.
                PropAttributeModel attribute = ConfigContext.Instance.GetPropAttribute(role.pack.freeProps[j].ID, PropType.Equip);
                role.pack.freeProps[j].Copy(attribute);
            }

            for (int j = 0; j < role.actors.Count; j++)
            {
                ActorModel actor = role.actors[j];
                for (int m = 0; m < actor.props.Count; m++ )
                {
                    PropAttributeModel attribute = ConfigContext.Instance.GetPropAttribute(actor.props[m].ID, PropType.Equip);
                    actor.props[m].Copy(attribute);
                }
            }
        }
    }
}
