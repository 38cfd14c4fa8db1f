/*
 * Holds one player account: login and profile fields, plus three role lists (the player's own
 * roles, friends, and others) and a list of VIP commission entries. Every lookup here is a linear
 * scan that matches on UID, or on grade for commissions. The first match wins. The active role is
 * held privately. It is set only through SelectMineRole, read through owner, and cleared by
 * Dispose. The friends and others properties sort their lists in place on every read. Methods that
 * take a race read each role's master.race.
 */
using System;
using System.Collections.Generic;
using SelneRo.IO;
using UnityEngine;
using ZStart.Core.Model;
using ZStart.Core.Enum;

namespace SelneRo.IO.Model
{
    [Serializable]
    public class AccountModel : ZStart.Core.ZDataBase
    {
        /// <summary>
        /// Serialized private lists, created empty in the constructor; roles, friends and others
        /// expose these same list instances rather than copies.
        /// </summary>
        [SerializeField]
        private List<RoleModel> _mineRoles;//自己的角色
        [SerializeField]
        private List<RoleModel> _friends;//好友
        [SerializeField]
        private List<RoleModel> _others;//战斗

        public List<VIPCommissionInfo> vipCommissions; 

        public List<RoleModel> roles
        {
            get { return _mineRoles; }
        }

        public RoleModel owner
        {
            get
            {
                return currentRole;
            }
        }

        /// <summary>
        /// Each read sorts the stored list in place with the default comparer, so the friends order
        /// can change between reads.
        /// </summary>
        public List<RoleModel> friends
        {
            get 
            {
                _friends.Sort();
                return _friends;
            }
        }

        public List<RoleModel> others
        {
            get
            {
                _others.Sort();
                return _others;
            }
        }

        public string identify = "";
        /// <summary>
        /// 别称
        /// </summary>
        public string nickName = "RookiePlayer";
        /// <summary>
        /// 密码
        /// </summary>
        public string psw = "";
        /// <summary>
        /// 邮件
        /// </summary>
        public string email = "";
        /// <summary>
        /// 金钱
        /// </summary>
        [SerializeField]
        public int money = 0;
        /// <summary>
        /// 电话
        /// </summary>
        public string phone = "";
        /// <summary>
        /// 手续费
        /// </summary>
        public int dividend = 0;
        /// <summary>
        /// 手续费总和
        /// </summary>
        public int sumDividend = 0;
        /// <summary>
        /// 过期时间 小时为单位
        /// </summary>
        public long surplusTime = 0;
        /// <summary>
        /// 已经登录
        /// </summary>
        public bool hasLogin = false;
        /// <summary>
        /// 当前的状态回话
        /// </summary>
        public string session = "";
        /// <summary>
        /// 当前人物
        /// </summary>
        private RoleModel currentRole = null;

        /// <summary>
        /// All four lists start empty, so the lookup and add methods can iterate them without null
        /// checks.
        /// </summary>
        public AccountModel()
        {
            _friends = new List<RoleModel>();
            _mineRoles = new List<RoleModel>();
            _others = new List<RoleModel>();
            vipCommissions = new List<VIPCommissionInfo>();
        }

        /// <summary>
        /// Disposes every role in all three lists before clearing them, then drops the active role.
        /// A RoleModel held elsewhere is disposed as well.
        /// </summary>
        public override void Dispose()
        {
            for (int i = 0; i < _mineRoles.Count; ++i)
            {
                _mineRoles[i].Dispose();
            }
            _mineRoles.Clear();
            for (int i= 0; i < _friends.Count; ++i)
            {
                _friends[i].Dispose();
            }
            _friends.Clear();
            for (int i = 0; i < _others.Count; ++i)
            {
                _others[i].Dispose();
            }
            _others.Clear();

            currentRole = null;
        }

        /// <summary>
        /// Returns the first entry whose grade equals lv. With no match, it returns
        /// default(VIPCommissionInfo), so callers must handle that value.
        /// </summary>
        public VIPCommissionInfo GetVIPCommission(int lv)
        {
            for (int i = 0; i < vipCommissions.Count; ++i)
            {
                if (vipCommissions[i].grade == lv)
                    return vipCommissions[i];
            }
            return default(VIPCommissionInfo);
        }

        public RoleModel GetMineRole(string role)
        {
            for (int i = 0; i < _mineRoles.Count; ++i)
            {
                if (_mineRoles[i].UID == role)
                    return _mineRoles[i];
            }
            return null;
        }

        /// <summary>
        /// Only roles already in the player's own list can become active. An unknown UID leaves the
        /// current role unchanged rather than clearing it.
        /// </summary>
        public void SelectMineRole(string role)
        {
            for (int i = 0; i < _mineRoles.Count; ++i)
            {
                if (_mineRoles[i].UID == role)
                {
                    currentRole = _mineRoles[i];
                    break;
                }
            }
        }

        /// <summary>
        /// Replaces any role with the same UID and then appends the new one. A replaced role
        /// therefore moves to the end of the list, and each UID appears at most once through this
        /// path.
        /// </summary>
        public void AddMineRole(RoleModel model)
        {
            if (model == null)
                return;
            RoleModel tmp = GetMineRole(model.UID);
            if (tmp != null)
            {
                _mineRoles.Remove(tmp);
            }
            _mineRoles.Add(model);
        }

        /// <summary>
        /// Removes only the first role with this UID. It does not touch currentRole.
        /// </summary>
        public void RemoveMineRole(string uid)
        {
            for (int i = 0; i < _mineRoles.Count; ++i)
            {
                if (_mineRoles[i].UID == uid)
                {
                    _mineRoles.RemoveAt(i);
                    break;
                }
            }
        }

        /// <summary>
        /// Appends without any UID check, unlike AddMineRole, so the same friend can be added
        /// twice. Null is ignored.
        /// </summary>
        public void AddFriend(RoleModel model)
        {
            if (model == null)
                return;
            _friends.Add(model);
        }

        public void AddOther(RoleModel model)
        {
            if (model == null)
                return;
            _others.Add(model);
        }

        public bool IsMineRole(string role)
        {
            for (int i = 0; i < _mineRoles.Count; ++i)
            {
                if (_mineRoles[i].UID == role)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Wraps an actor as a friend entry. When no friend has this UID, a new RoleModel takes the
        /// actor's UID and name, and the actor is marked Master before it is attached. For an
        /// existing friend, only the names and the master's race are refreshed. Other actor data,
        /// including roleType, is left as it was.
        /// </summary>
        public void UpdateFriend(ActorModel model)
        {
            if (model == null)
                return;
            RoleModel tmp = GetFriend(model.UID);
            if (tmp == null)
            {
                tmp = new RoleModel();
                tmp.UID = model.UID;
                tmp.SetName(model.name);
                model.roleType = RoleType.Master;
                tmp.AddActor(model);
                _friends.Add(tmp);
            }
            else
            {
                tmp.SetName(model.name);
                tmp.master.name = model.name;
                tmp.master.race = model.race;
            }
        }

        /// <summary>
        /// Searches the player's own roles first, then friends, then others. A UID present in more
        /// than one list resolves to the earliest of these.
        /// </summary>
        public RoleModel GetRole(string role)
        {
            RoleModel tmp = GetMineRole(role);
            if (tmp == null)
                tmp = GetFriend(role);
            if (tmp == null)
                tmp = GetOther(role);
            return tmp;
        }

        /// <summary>
        /// Builds a new list of friends whose master has the given race, in stored order. Unlike
        /// the friends property, it does not sort.
        /// </summary>
        public List<RoleModel> GetFriends(ActorRaceType race)
        {
            List<RoleModel> list = new List<RoleModel>();
            for (int i = 0; i < _friends.Count; ++i)
            {
                if (_friends[i].master.race == race)
                    list.Add(_friends[i]);
            }
            return list;
        }

        public List<RoleModel> GetOthers(ActorRaceType race)
        {
            List<RoleModel> list = new List<RoleModel>();
            for (int i = 0; i < _others.Count; ++i)
            {
                if (_others[i].master.race == race)
                    list.Add(_others[i]);
            }
            return list;
        }

        public void RemoveFriend(string uid)
        {
            for (int i = 0; i < _friends.Count; ++i)
            {
                if (_friends[i].UID == uid)
                {
                    _friends.RemoveAt(i);
                    break;
                }
            }
        }

        public RoleModel GetOther(string uid)
        {
            for (int i = 0; i < _others.Count; ++i)
            {
                if (_others[i].UID == uid)
                {
                    return _others[i];
                }
            }
            return null;
        }

        public RoleModel GetFriend(string uid)
        {
            for (int i = 0; i < _friends.Count; ++i)
            {
                if (_friends[i].UID == uid)
                {
                    return _friends[i];
                }
            }
            return null;
        }

        /// <summary>
        /// Matches on aliasName rather than UID and returns the first hit, or null.
        /// </summary>
        public RoleModel SearchFriend(string alias)
        {
            for (int i = 0; i < _friends.Count; ++i)
            {
                if (_friends[i].aliasName == alias)
                {
                    return _friends[i];
                }
            }
            return null;
        }

        /// <summary>
        /// The name field comes from the ZDataBase base class, not from this class.
        /// </summary>
        public override string ToString()
        {
            return "AccountModel: _nickName " + nickName + 
                " name " + name + 
                " vipExp  money " + money;
        }
    }
}
