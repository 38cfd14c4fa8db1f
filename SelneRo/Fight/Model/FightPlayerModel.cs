/*
 * Holds one side's roster in a fight: a master actor plus lists of heroes, pets and armies, along
 * with a team and recovery values. The constructor creates the three lists, and each Add method
 * skips null. Lookups scan in list order and return the first match. Dispose clears ID, name and
 * UID, disposes every actor through ClearHeros and ClearArmys, and then sets the lists to null.
 * After that, Reset, any Add or any list lookup throws NullReferenceException, so the object must
 * not be used after Dispose.
 */
using ZStart.Core;
using ZStart.Core.Model;
using UnityEngine;
using System.Collections.Generic;
using System;
using ZStart;
using SelneRo.Fight.Enum;

namespace SelneRo.Fight.Model
{
    [Serializable]
    public class FightPlayerModel : ZStart.Core.ZDataBase
    {
        public  FightActorModel master;//角色
        public List<FightActorModel> pets;//宠物
        /// <summary>
        /// 小队角色
        /// </summary>
        public List<FightActorModel> heros;//小队
        /// <summary>
        /// 部队
        /// </summary>
        public List<FightActorModel> armys;//部队
        /// <summary>
        /// Returns the first army, or null when the list is empty.
        /// </summary>
        public FightActorModel defaultArmy
        {
            get
            {
                if (armys.Count > 0)
                    return armys[0];
                else
                    return null;
            }
        }
        public TeamType team = TeamType.Red;
        public int hpRecover = 0;
        public int energyRecover = 0;
        public FightPlayerModel( )
        {
            heros = new List<FightActorModel>();
            armys = new List<FightActorModel>();
            pets = new List<FightActorModel>();
        }
        
        /// <summary>
        /// 重置英雄属性
        /// </summary>
        public void Reset()
        {
            // Only master, heroes and armies are reset here; pets are left unchanged.
            if (master != null)
                master.Reset();
            for (int i = 0; i <heros.Count; i++)
            {
                heros[i].Reset();
            }
            for (int i = 0; i < armys.Count; i++)
            {
                armys[i].Reset();
            }
        }
        public void AddPet(FightActorModel pet)
        {
            if (pet == null)
                return;
            pets.Add(pet);
        }
        public void AddHero(FightActorModel hero)
        {
            if (hero == null)
                return;
            heros.Add(hero);
        }
        public void AddArmy(FightActorModel army)
        {
            if (army == null)
                return;
            armys.Add(army);
        }
        /// <summary>
        /// Checks heroes only, by numeric ID. The master is not considered, unlike GetHero(string).
        /// </summary>
        public bool HasHero(long id)
        {
            for (int i = 0; i < heros.Count; i++)
            {
                if (heros[i].ID == id)
                    return true;
            }

            return false;
        }
        /// <summary>
        /// Searches in this order: master and heroes (through GetHero), then pets, then armies. A
        /// UID that appears in more than one list resolves to the earliest one.
        /// </summary>
        public FightActorModel GetActor(string uid)
        {
            FightActorModel f = GetHero(uid);
            if (f != null)
                return f;
            f = GetPet(uid);
            if (f != null)
                return f;
            f = GetArmy(uid);
            return f;
        }
        /// <summary>
        /// Feature maps to the army list. Player returns master without comparing uid. Any other
        /// type returns null.
        /// </summary>
        public FightActorModel GetActor(ZStart.Core.Enum.RoleType type, string uid)
        {
            if (type == ZStart.Core.Enum.RoleType.Hero)
            {
                return GetHero(uid);
            }
            else if (type == ZStart.Core.Enum.RoleType.Pet)
            {
                return GetPet(uid);
            }
            else if (type == ZStart.Core.Enum.RoleType.Feature)
            {
                return GetArmy(uid);
            }
            else if (type == ZStart.Core.Enum.RoleType.Player)
                return master;
            return null;
        }
        public FightActorModel GetPet(string uid)
        {
            for (int i = 0; i < pets.Count; i++)
            {
                if (pets[i].UID == uid)
                    return pets[i];
            }
            return null;
        }
        /// <summary>
        /// Searches heroes only, by numeric ID; the master is not included.
        /// </summary>
        public FightActorModel GetHero(long id)
        {
            for (int i = 0; i < heros.Count; i++)
            {
                if (heros[i].ID == id)
                    return heros[i];
            }
            return null;
        }
        public FightActorModel GetArmy(string uid)
        {
            for (int i = 0; i < armys.Count; i++)
            {
                if (armys[i].UID == uid)
                    return armys[i];
            }
            return null;
        }
        public FightActorModel GetHero(string uid)
        {

            // The master is checked before the hero list.
            if (master != null)
                if (master.UID == uid)
                    return master;
            for (int i = 0; i < heros.Count; i++)
            {
                if (heros[i].UID == uid)
                    return heros[i];
            }
            return null;
        }
        
        /// <summary>
        /// Disposes heroes, pets and master, skipping null entries. The two lists are cleared but
        /// kept, and master is set to null. Armies are left untouched and have their own
        /// ClearArmys.
        /// </summary>
        public void ClearHeros()
        {
            for (int i = 0; i < heros.Count; i++)
            {
                if (heros[i] != null)
                    heros[i].Dispose();
            }
            heros.Clear();
            for (int i = 0; i < pets.Count; i++)
            {
                if (pets[i] != null)
                    pets[i].Dispose();
            }
            pets.Clear();
            if (master != null) master.Dispose();
            master = null;
        }
        public void ClearArmys()
        {
            for (int i = 0; i < armys.Count; i++)
            {
                if (armys[i] != null)
                    armys[i].Dispose();
            }
            armys.Clear();
        }
        /// <summary>
        /// ClearHeros and ClearArmys must run before the lists are nulled, since both iterate them.
        /// </summary>
        public override void Dispose()
        {
            ID = 0;
            name = "";
            UID = "";



            ClearHeros();

            ClearArmys();
            heros = null;
            armys = null;
            pets = null;
        }
    }
}
