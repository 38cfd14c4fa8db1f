/*
 * Holds one player's account data: currencies as AttributeInfo values, the owned actors, and
 * sub-models for pack, social, territory, corps and mail, all created by the constructor. Several
 * read-only properties compute a view on each read: resource and baseInfo build fresh objects,
 * army refills one cached OccupantModel, and restPets builds a new list. The master actor is found
 * lazily in the actor list and cached, while SetBattlePet chooses which Pet actor is the battle
 * pet. Names are kept with a character form from ChineseUtil.ConvertUpper, which firstChar and
 * CompareTo read for ordering. Dispose releases every sub-model and nulls the collections, so the
 * instance cannot be used afterwards.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using ZStart.Core;
using ZStart.Core.Enum;
using ZStart.Core.Model;
using SelneRo.IO.Enum;
using SelneRo.IO.Util;

namespace SelneRo.IO.Model
{
    [Serializable]
    public class RoleModel : ZDataBase, IComparable<RoleModel>
    {

        public List<MenuFunctionType> funMenus;
        public List<int> endGuides;
        public List<int> endMissions;

        /// <summary>
        /// Filled by SetName from ChineseUtil.ConvertUpper and indexed at its first character by
        /// firstChar and CompareTo, so those need SetName to have run with a non-empty name.
        /// </summary>
        private string _nameChars;
        /// <summary>
        /// Filled by SetAlias; when it is null or empty, firstChar and CompareTo fall back to
        /// _nameChars.
        /// </summary>
        private string _aliasChars;

        public PropColorType[] pickUpOptions;

        [SerializeField]
        private int _VIP = 0;
        public int VIP
        {
            get { return _VIP; }
            set { _VIP = value; }
        }

        private int _vipExp = 0;
        public int vipExp
        {
            get { return _vipExp; }
            set { _vipExp = value; }
        }

        private bool _upgrade = false;

        /// <summary>
        /// Reading this property consumes the flag: the getter returns the stored value and then
        /// resets it to false, so a second read straight after a true result returns false. Read it
        /// once per check; any extra read clears a pending true.
        /// </summary>
        public bool isUpgrade
        {
            get
            {
                bool running = _upgrade;
                _upgrade = false;
                return running;
            }
            set
            {
                _upgrade = value;
            }
        }

        private ActorModel _master;
        private ActorModel _pet;

        private List<MaterialDetail> materialList;

        /// <summary>
        /// Returns 0 when there is no master. The null test goes through the master property, which
        /// fills _master, so the formula can then read _master directly. Example: intelligence 10,
        /// IQ 20 and propGrade 5 give 10 + 4 + 63 - 10 = 67, rounded to an int.
        /// </summary>
        public int GetCast(int propGrade)
        {
            if(master == null)
                return 0;
            float value = _master.GetFinalAttribute(AttributeType.master_intelligence) + 
                _master.GetFinalAttribute(AttributeType.IQ) * 0.2f + 63 - 2* propGrade;
            return Mathf.RoundToInt(value);
        }

        [SerializeField]
        private long _activeAchieve = 0;
        public long activeAchieve
        {
            get { return _activeAchieve; }
        }


        public long bornTime = 0;
        public int grade = 0;

        public int sex = 0;




        /// <summary>
        /// Builds a new AttributeModel on every read from the basic values of gcoin, gem, energy
        /// (stored as CP) and power (stored as proficient).
        /// </summary>
        public AttributeModel resource 
        { 
            get 
            {
                AttributeModel result = new AttributeModel();
                result.AddInfo(AttributeType.gcoin,gcoin.basic);
                result.AddInfo(AttributeType.gem, gem.basic);
                result.AddInfo(AttributeType.CP, energy.basic);
                result.AddInfo(AttributeType.proficient, power.basic);
                return result; 
            } 
        }

        public bool hasBindAward = false;

        public string myCode = "";
        public string otherCode = "";

        public int allInviters = 0;
        public int newInviters = 0;

        public int hadAward = 0;

        public long parent = 0;



        public int receiveAP = 0;

        public float tcoin = 0;


        [SerializeField]
        public AttributeInfo gem = null;
        [SerializeField]
        public AttributeInfo gcoin = null;
        [SerializeField]
        public AttributeInfo honor = null;
        public AttributeInfo energy = null;
        public AttributeInfo power = null;

        public long horseProp = 0;
        public long carriageProp = 0;

        private string _aliasName = "";
        public string aliasName
        {
            get { return _aliasName; }
        }

        public string nameChars
        {
            get { return _nameChars; }
        }

        public string aliasChars
        {
            get { return _aliasChars; }
        }

        /// <summary>
        /// Prefers the alias characters over the name characters. Substring throws when the chosen
        /// string is empty and the alias is unset, for example before SetName has stored a name.
        /// </summary>
        public string firstChar
        {
            get 
            {
                if(string.IsNullOrEmpty(_aliasChars))
                    return _nameChars.Substring(0,1);
                else
                    return _aliasChars.Substring(0,1);
            }
        }

        [SerializeField]
        private SocityModel _socity = null;

        [SerializeField]
        private TerritoryModel _territory = null;

        [SerializeField]
        private CorpsModel _corps = null;

        [SerializeField]
        private MailModel _mail = null;

        [SerializeField]
        private PackModel _pack = null;

        private OccupantModel _army = null;

        /// <summary>
        /// Shows the alias when one is set, otherwise the name stored by SetName.
        /// </summary>
        public string nickName
        {
            get 
            {
                if (string.IsNullOrEmpty(_aliasName))
                    return name;
                else
                    return _aliasName;
            }
        }

        public string VIPStart = "";
        public string VIPEnd = "";

        public List<long> giftMembers = null;

        [SerializeField]
        private List<ActorModel> _actorList = null;

        /// <summary>
        /// Cached after the first lookup: the first actor of type Role becomes the master. If there
        /// is none, null is returned and the list is scanned again on the next read.
        /// </summary>
        public ActorModel master
        {
            get 
            {
                if (_master != null)
                    return _master;
                for (int i = 0; i < _actorList.Count; i++)
                {
                    if (_actorList[i].roleType == RoleType.Role)
                    {
                        _master = _actorList[i];
                        break;
                    }
                }
                return _master; 
            }
        }

        public ActorModel battlePet
        {
            get { return _pet; }
        }

        /// <summary>
        /// Counts Pet actors other than the battle pet; while no battle pet is set every Pet is
        /// counted. Example: three pets with one in battle gives 2.
        /// </summary>
        public int petCount
        {
            get
            {
                int count = 0;
                for (int i = 0; i < _actorList.Count; i++)
                {
                    if (_actorList[i] == _pet)
                        continue;
                    if(_actorList[i].roleType == RoleType.Pet)
                        count++;
                }
                return count;
            }
        }

        /// <summary>
        /// Applies the same rule as petCount, returning a new list on each read; changing the list
        /// does not change the actor list.
        /// </summary>
        public List<ActorModel> restPets
        {
            get
            {
                List<ActorModel> result = new List<ActorModel>();
                for (int i = 0; i < _actorList.Count; i++)
                {
                    if (_actorList[i] == _pet)
                        continue;
                    if (_actorList[i].roleType == RoleType.Pet)
                        result.Add(_actorList[i]);
                }
                return result;
            }
        }

        public SocityModel socity
        {
            get { return _socity; }
        }

        public TerritoryModel territory
        {
            get { return _territory; }
        }

        public CorpsModel corps
        {
            get { return _corps; }
        }

        public MailModel mail
        {
            get { return _mail; }
        }

        public PackModel pack
        {
            get { return _pack; }
        }

        /// <summary>
        /// Reuses one OccupantModel across reads. It calls Dispose on its attribute, then adds
        /// grid_fighters from corps.mine.totalAttack, grid_defenders from the master, own_power
        /// from the corps, and copies UID. A reference kept from an earlier read sees the new
        /// values. The master must exist, because its attribute is read without a null check.
        /// </summary>
        public OccupantModel army
        {
            get 
            {
                if (_army == null)
                    _army = new OccupantModel();
                _army.attribute.Dispose();
                _army.attribute.AddInfo(AttributeType.grid_fighters, corps.mine.totalAttack);
                _army.attribute.AddInfo(AttributeType.grid_defenders, master.GetFinalAttribute(AttributeType.grid_defenders));
                _army.attribute.AddInfo(AttributeType.own_power, corps.mine.attribute.GetBasic(AttributeType.own_power));
                _army.UID = UID;
                return _army;
            }
        }

        public List<ActorModel> actors
        {
            get { return _actorList; }
        }

        /// <summary>
        /// Builds a new PlayerModel on each read from the territory and corps. star is energy.basic
        /// cast to int, which drops the fraction. members counts active members plus
        /// reserves.total, while fighters counts only the active members. The four territory
        /// bonuses and the grid_fighters bonus for each of the five races are copied in.
        /// </summary>
        public PlayerModel baseInfo
        {
            get
            {
                PlayerModel info = new PlayerModel();
                info.ID = ID;
                info.vip = VIP;
                info.win = territory.winCount;
                info.grade = grade;
                info.star = (int)energy.basic;
                info.score = territory.totalScore;
                info.nodeNumber = territory.GetOwnNodesCount();
                info.members = corps.activeMembers.Count + corps.reserves.total;
                info.childAttack = corps.mine.childAttack;
                info.attack = corps.mine.leaderAttack;
                info.fighters = corps.activeMembers.Count;
                info.AddAttribute(AttributeType.territory_gcoin, territory.GetAddAttribute(AttributeType.territory_gcoin));
                info.AddAttribute(AttributeType.territory_defense, territory.GetAddAttribute(AttributeType.territory_defense));
                info.AddAttribute(AttributeType.territory_attack, territory.GetAddAttribute(AttributeType.territory_attack));
                info.AddAttribute(AttributeType.territory_gem, territory.GetAddAttribute(AttributeType.territory_gem));
                info.AddRaceAttack(ActorRaceType.Orc, territory.GetAddAttribute(ActorRaceType.Orc, AttributeType.grid_fighters));
                info.AddRaceAttack(ActorRaceType.Human, territory.GetAddAttribute(ActorRaceType.Human, AttributeType.grid_fighters));
                info.AddRaceAttack(ActorRaceType.Elf, territory.GetAddAttribute(ActorRaceType.Elf, AttributeType.grid_fighters));
                info.AddRaceAttack(ActorRaceType.Undead, territory.GetAddAttribute(ActorRaceType.Undead, AttributeType.grid_fighters));
                info.AddRaceAttack(ActorRaceType.Dragon, territory.GetAddAttribute(ActorRaceType.Dragon, AttributeType.grid_fighters));
                return info;
            }
        }

        /// <summary>
        /// Creates every list, currency and sub-model so that a new instance can be read at once;
        /// master and the battle pet start unset.
        /// </summary>
        public RoleModel()
        {
            funMenus = new List<MenuFunctionType>();
            endGuides = new List<int>();
            endMissions = new List<int>();
            _actorList = new List<ActorModel>();
            giftMembers = new List<long>();
            materialList = new List<MaterialDetail>();

            honor = new AttributeInfo(AttributeType.honor);
            gem = new AttributeInfo(AttributeType.gem);
            gcoin = new AttributeInfo(AttributeType.gcoin);
            power = new AttributeInfo(AttributeType.proficient);
            energy = new AttributeInfo(AttributeType.CP);

            _pack = new PackModel();
            _socity = new SocityModel();
            _territory = new TerritoryModel();
            _corps = new CorpsModel();
            _mail = new MailModel();
        }

        /// <summary>
        /// Disposes each actor and sub-model before clearing and nulling them, and drops the cached
        /// master and pet. Properties and methods that read the lists or sub-models throw
        /// afterwards.
        /// </summary>
        public override void Dispose()
        {
            gem = null;
            gcoin = null;
            power = null;
            energy = null;
            honor = null;
            for (int i = 0; i < _actorList.Count; i++)
            {
                _actorList[i].Dispose();
            }
            funMenus.Clear();
            endGuides.Clear();
            endMissions.Clear();
            _actorList.Clear();
            materialList.Clear();
            giftMembers.Clear();
            _socity.Dispose();
            _territory.Dispose();
            _corps.Dispose();
            _pack.Dispose();
            _mail.Dispose();
            _actorList = null;
            giftMembers = null;
            materialList = null;
            funMenus = null;
            endMissions = null;
            endGuides = null;
            _socity = null;
            _territory = null;
            _corps = null;
            _mail = null;
            _pack = null;
            _master = null;
            _pet = null;
        }

        /// <summary>
        /// Ignores a null or empty name, so name and _nameChars keep their previous values.
        /// </summary>
        public void SetName(string aName)
        {
            if (string.IsNullOrEmpty(aName))
                return;
            name = aName;
            _nameChars = ChineseUtil.ConvertUpper(aName);
        }

        /// <summary>
        /// Unlike SetName, this takes any value; an empty alias makes nickName fall back to the
        /// name.
        /// </summary>
        public void SetAlias(string alias)
        {
            _aliasName = alias;
            _aliasChars = ChineseUtil.ConvertUpper(alias);
        }

        /// <summary>
        /// Compares only the first character of each role's alias characters, or of its name
        /// characters when no alias is set, by char code: 'A' against 'B' gives -1. Roles that
        /// share a first character compare equal, so their order after a sort is not fixed. Both
        /// roles need SetName called first.
        /// </summary>
        public int CompareTo(RoleModel other)
        {
            char chs1 = _nameChars[0];
            char chs2 = other.nameChars[0];
            if (!string.IsNullOrEmpty(_aliasChars))
            {
                chs1 = _aliasChars[0];
            }
            if (!string.IsNullOrEmpty(other.aliasChars))
            {
                chs2 = other.aliasChars[0];
            }
            if (chs1 > chs2)
            {
                return 1;
            }
            else if (chs1 == chs2)
            {
                return 0;
            }
            return -1;
        }

        /// <summary>
        /// Ignores null and does not check for an actor that is already present. Adding a Role
        /// actor does not replace a master that is already cached.
        /// </summary>
        public void AddActor(ActorModel actor)
        {
            if (actor == null)
                return;
            _actorList.Add(actor);
        }

        /// <summary>
        /// Marks the Pet whose UID matches as the battle pet and clears isBattlte on every other
        /// Pet. If no Pet matches, all pets are cleared, but _pet keeps the actor it held before.
        /// </summary>
        public void SetBattlePet(string uid)
        {
            for (int i = 0; i < _actorList.Count; i++)
            {
                if (_actorList[i].roleType == RoleType.Pet)
                {
                    if(_actorList[i].UID == uid)
                    {
                        _pet = _actorList[i];
                        _pet.isBattlte = true;
                    }
                    else
                    {
                        _actorList[i].isBattlte = false;
                    }
                }
            }
        }

        /// <summary>
        /// Returns the first actor whose UID matches, or null.
        /// </summary>
        public ActorModel GetActor(string uid)
        {
            for (int i = 0; i < _actorList.Count; i++)
            {
                if (_actorList[i].UID == uid)
                    return _actorList[i];
            }
            return null;
        }

        /// <summary>
        /// Removes only the first actor with that UID. The cached master and battle pet are not
        /// reset, so master and battlePet keep returning whatever they held before.
        /// </summary>
        public void RemoveActor(string uid)
        {
            for (int i = 0; i < _actorList.Count; i++)
            {
                if (_actorList[i].UID == uid)
                {
                    _actorList.RemoveAt(i);
                    return;
                }
            }
        }

        /// <summary>
        /// Returns a new list holding every actor of the given type, in list order.
        /// </summary>
        public List<ActorModel> GetActors(RoleType type)
        {
            List<ActorModel> result = new List<ActorModel>();
            for (int i = 0; i < _actorList.Count; i++)
            {
                if(_actorList[i].roleType == type)
                    result.Add(_actorList[i]);
            }
            return result;
        }



        #region 设施操作

        public float GetHarvest(ProtalType type, string uid)
        {
            return 0;
        }
        #endregion

        /// <summary>
        /// Forwards to the master actor, which must exist.
        /// </summary>
        public void RemoveProp(string uid)
        {
            master.RemoveProp(uid);
        }

    }
}
