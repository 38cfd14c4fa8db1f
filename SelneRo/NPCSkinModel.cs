/*
 * Skin table split into three lists by a sex code: 0 and 1 select the first two lists, and any
 * other value selects the monster list, both when adding and when looking up.
 */
using UnityEngine;
using System.Collections.Generic;
using ZStart.Core;

/// <summary>
/// NPC换装数据模型
/// </summary>
public class NPCSkinModel : ZDataBase
{
    public List<NPCSkinInfo> girlSkins;
    public List<NPCSkinInfo> boySkins;
    public List<NPCSkinInfo> monsterSkins;

    public NPCSkinModel()
    {
        girlSkins = new List<NPCSkinInfo>();
        boySkins = new List<NPCSkinInfo>();
        monsterSkins = new List<NPCSkinInfo>();
    }

    public void AddSkin(int sex, NPCSkinInfo info)
    {
        if (sex == 0)
        {
            this.girlSkins.Add(info);
        }
        else if (sex == 1)
        {
            this.boySkins.Add(info);
        }
        else
        {
            this.monsterSkins.Add(info);
        }
    }

    List<NPCSkinInfo> GetSkins(int sex)
    {
        if (sex == 0)
        {
            return this.girlSkins;
        }
        else if (sex == 1)
        {
            return this.boySkins;
        }
        else
        {
            return this.monsterSkins;
        }
    }

    /// <summary>
    /// Gets the skin info.
    /// </summary>
    /// <returns>The skin info.</returns>
    /// <param name="sex">Sex.</param>
    /// <param name="tempelt">Tempelt.</param>
    /// <param name="age">Age.</param>
    public NPCSkinInfo GetSkinInfo(int sex, int tempelt, int age)
    {
        // An entry with a positive template equal to tempelt and the same age is returned at once.
        // Otherwise the first entry of that age is used, and with no age match the default value
        // comes back. Example: with entries (templet 0, age 2) and then (templet 7, age 2),
        // template 7 age 2 returns the second and template 3 age 2 returns the first.
        var ls = GetSkins(sex);
        int ageIndex = -1;

        for (int i = 0; i < ls.Count; i++)
        {
            var item = ls[i];

            if (item.npcTemplet > 0 && item.npcTemplet == tempelt  && item.npcAge == age)
            {
                return item;
            }
            else if(item.npcAge == age && ageIndex < 0)
            {
                ageIndex = i;
            }
        }

        if (ageIndex >= 0)
        {
            return ls[ageIndex];
        }

        return default(NPCSkinInfo);
    }
}
