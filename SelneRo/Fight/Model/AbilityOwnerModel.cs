/*
 * Keeps the abilities attached to one owner. It looks them up by UID, numeric ID or ability type,
 * and can pause, resume or dispose them as a group. AddAbility puts abilities in. ClearAbility and
 * ClearAll take them out and call Dispose on what they remove, so an ability removed that way
 * should not be used again. Each lookup scans the list in insertion order and returns the first
 * match or null. Nothing stops the same ability being added twice.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
namespace SelneRo.Fight.Model
{   
    /// <summary>
    /// 个体上面的技能域模型
    /// </summary>
    [Serializable]
	public class AbilityOwnerModel
	{
      
		/// <summary>
		/// 个体身上的技能数
		/// </summary>
		/// <value>The ability count.</value>
        public int abilityCount { get { return abilities.Count; } }

		/// <summary>
		/// 个体身上所拥有的技能
		/// </summary>
        public List<Ability.GameBaseAbility> abilities;

		/// <summary>
		/// 所有技能体所拥有的挂点
		/// </summary>
		public Transform owner = null;


  
        public AbilityOwnerModel()
        {
            abilities = new List<Ability.GameBaseAbility>();
        }
  
        /// <summary>
        /// Returns true only when an ability with this UID is present and cooling down. A ready
        /// ability and a missing one both give false. If several abilities share the UID, any one
        /// of them cooling down is enough.
        /// </summary>
        public bool IsCoolDowning(string uid)
        {
            for (int i = 0; i < abilities.Count; i++)
            {
                if (abilities[i].information.UID == uid && abilities[i].coolDowning)
                    return true;
            }
            return false;
        }
        /// <summary>
        /// Works the same way but matches on ability type. With several abilities of one type, the
        /// result is true as soon as any of them is cooling down.
        /// </summary>
        public bool IsCoolDowning(Enum.AbilityType type)
        {
            for (int i = 0; i < abilities.Count; i++)
            {
                if (abilities[i].information.effectInfo.abilityType==type && abilities[i].coolDowning)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Returns the first ability of the type in insertion order, or null. Use GetAliveAbilities
        /// when more than one may share the type.
        /// </summary>
        public Ability.GameBaseAbility GetAliveAbility(Enum.AbilityType type)
        {
            for (int i = 0; i < abilities.Count; i++)
            {
                if (abilities[i].information.effectInfo.abilityType == type)
                    return abilities[i];
            }
            return null;
        }

        /// <summary>
        /// Collects every match into a new array. When nothing matches the result is an empty
        /// array, not null.
        /// </summary>
        public Ability.GameBaseAbility[] GetAliveAbilities(Enum.AbilityType type)
        {
            List<Ability.GameBaseAbility> list = new List<Ability.GameBaseAbility>();
            for (int i = 0; i < abilities.Count; i++)
            {
                if (abilities[i].information.effectInfo.abilityType == type)
                    list.Add(abilities[i]);
            }
            return list.ToArray();
        }
        public Ability.GameBaseAbility GetAliveAbility(long id)
        {
            for (int i = 0; i < abilities.Count; i++)
            {
                if (abilities[i].information.ID == id)
                    return abilities[i];
            }
            return null;
        }

        public Ability.GameBaseAbility GetAliveAbility(string uid)
        {
            for (int i = 0; i < abilities.Count; i++)
            {
                if (abilities[i].information.UID == uid)
                    return abilities[i];
            }
            return null;
        }
  
        /// <summary>
        /// There is no null or duplicate check. Adding the same ability twice makes abilityCount
        /// count it twice.
        /// </summary>
        public void AddAbility(Ability.GameBaseAbility ability)
        {
            abilities.Add(ability);
        }
  
        /// <summary>
        /// Disposes each ability and removes them all from the list, so abilityCount becomes zero.
        /// </summary>
        public void ClearAll()
        {
            for (int i = 0; i < abilities.Count; i++)
            {
                abilities[i].Dispose();
            }
            abilities.Clear();
        }

		/// <summary>
		/// 暂停
		/// </summary>
		public void Pause(){
			// Calls Pause(true) on each ability. Play below passes false to resume them.
			for (int i = 0; i < abilities.Count; i++)
			{
				abilities [i].Pause (true);
			}
		}
		/// <summary>
		/// 播放
		/// </summary>
		public void Play(){
			for (int i = 0; i < abilities.Count; i++)
			{
				abilities [i].Pause(false);
			}
		}
  
        /// <summary>
        /// Removes only the first entry that is reference-equal to the argument. It then disposes
        /// the argument even if it was not in the list, and a null argument throws at Dispose.
        /// </summary>
        public void ClearAbility(Ability.GameBaseAbility ability)
        {
            for (int i = 0; i < abilities.Count; i++)
            {
                if (abilities[i] == ability)
                {
                    abilities.RemoveAt(i);
                    break;
                }
            }
            ability.Dispose();
        }
	}
}
