/*
 * Holds the player's corps: the player's own member record, the members sent to fight in a plain
 * list, and the reserve members in a paged group. UpdateMember and RemoveMember keep each member
 * in one place by removing it by UID before placing it according to isFight. Attack and race
 * summaries, counts and sorting work over the fighting list, while paging calls go to the reserve
 * group. Gains in the player's attack are accumulated in a private AttributeModel that the
 * changedAttribute getter hands out and then disposes.
 */
using System.Collections.Generic;
using System;
using ZStart.Core;
using UnityEngine;
using ZStart.Core.Model;
using ZStart.Core.Enum;

namespace SelneRo.IO.Model
{
    /// <summary>
    /// 军团数据
    /// </summary>
    [Serializable]
    public class CorpsModel : ZDataBase
    {
        /// <summary>
        /// 自己的信息
        /// </summary>
        [SerializeField]
        private CorpsMemberModel _mine = null;

        /// <summary>
        /// 自己的信息
        /// </summary>
        public CorpsMemberModel mine { get { return _mine; } }

        /// <summary>
        /// 出战成员信息
        /// </summary>
        [SerializeField]
        private List<CorpsMemberModel> _activeMembers = null;

        /// <summary>
        /// 出战成员信息
        /// </summary>
        public List<CorpsMemberModel> activeMembers { get { return _activeMembers; } }

        /// <summary>
        /// 战队列表
        /// </summary>
        public PageGroupModel<CorpsMemberModel> reserves = null;

        /// <summary>
        /// 是否是新成员，用于首次打开时候展示
        /// </summary>
        public bool isNew = false;

        /// <summary>
        /// 加入家长部落时间
        /// </summary>
        public long joinParentTime = 0;

        /// <summary>
        /// 离开家长部落时间
        /// </summary>
        public long leaveParentTime = 0;

        /// <summary>
        /// 总T币
        /// </summary>
        public int totalTCoin = 0;

        /// <summary>
        /// 机器人总数
        /// </summary>
        public int robotCount = 0;

        /// <summary>
        /// 好友总数
        /// </summary>
        public int friendCount = 0;

        /// <summary>
        /// 闲置总数
        /// </summary>
        public int restCount = 0;

        /// <summary>
        /// 最强建筑消耗
        /// </summary>
        public int strongestCost = 0;

        /// <summary>
        /// 排名
        /// </summary>
        public int rank = 0;

        /// <summary>
        /// 出战成员孙部落总数量
        /// </summary>
        public int fightGrandsons = 0;

        /// <summary>
        /// All four objects are created here, so the other members use them without null checks;
        /// SetMine still guards against a null _mine.
        /// </summary>
        public CorpsModel()
        {
            _activeMembers = new List<CorpsMemberModel>();
            reserves = new PageGroupModel<CorpsMemberModel>();
            _mine = new CorpsMemberModel();
            _changedAttribute = new AttributeModel();
        }

        /// <summary>
        /// Each fighting member and the reserve group are disposed before the list is cleared; the
        /// own record and the change accumulator are disposed but stay assigned.
        /// </summary>
        public override void Dispose()
        {
            for (int i = 0; i < _activeMembers.Count; i++)
            {
                _activeMembers[i].Dispose();
            }
            reserves.Dispose();
            _activeMembers.Clear();
            _changedAttribute.Dispose();
            _mine.Dispose();
        }

        /// <summary>
        /// 设置自己的信息
        /// </summary>
        /// <param name="model"></param>
        /// <param name="uname"></param>
        public void SetMine(CorpsMemberModel model, string uname)
        {
            if (_mine == null)
                _mine = new CorpsMemberModel();
            // UID is set from the numeric ID as text, and both name and leaderName take uname; of
            // the model's data only the ID and attack values are copied.
            _mine.UID = model.ID.ToString();
            _mine.ID = model.ID;
            _mine.name = uname;
            _mine.leaderName = uname;
            _mine.isFight = true;
            _mine.leaderAttack = model.leaderAttack;
            _mine.childAttack = model.childAttack;
            // Clears the fighting list through the property, which returns the same list, so every
            // previously active member is dropped without being disposed or moved to reserves.
            activeMembers.Clear();
        }

        /// <summary>
        /// 更新一条数据
        /// </summary>
        /// <param name="model"></param>
        public void UpdateMember(CorpsMemberModel model)
        {
            if (model == null)
                return;

            // Removing first keeps a member from being listed twice or in both places; the new
            // object then goes to the end of the list chosen by isFight.
            RemoveMember(model.UID);
            if (model.isFight)
                _activeMembers.Add(model);
            else
                reserves.AddItem(model);
        }

        /// <summary>
        /// With act true only the fighting list is searched and only the first match removed; with
        /// act false only the reserve group is asked.
        /// </summary>
        public void RemoveMember(string user, bool act)
        {
            if (act)
            {
                for (int i = 0; i < _activeMembers.Count; i++)
                {
                    if (_activeMembers[i].UID == user)
                    {
                        _activeMembers.RemoveAt(i);
                        return;
                    }
                }
            }
            else
                reserves.RemoveItem(user);
        }

        /// <summary>
        /// 删除成员
        /// </summary>
        /// <param name="user"></param>
        public void RemoveMember(string user)
        {
            // Checks the fighting list first and stops at the first match, so the reserve group is
            // only asked when the user is not fighting.
            for (int i = 0; i < _activeMembers.Count; i++)
            {
                if (_activeMembers[i].UID == user)
                {
                    _activeMembers.RemoveAt(i);
                    return;
                }
            }
            reserves.RemoveItem(user);
        }

        /// <summary>
        /// 设置首领属性变化值
        /// </summary>
        public void SetMineAttribute(AttributeType type, float val)
        {
            _changedAttribute.CumulateInfo(type, val);
        }

        public void UpdateMine(CorpsMemberModel model)
        {
            if (_mine == null || model == null)
                return;

            // The difference is taken before any field of _mine is overwritten, so it compares the
            // old total with the new one; only a rise is recorded, and a drop leaves the
            // accumulator alone.
            float val = model.totalAttack - _mine.totalAttack;
            if (val > 0)
                _changedAttribute.AddInfo(AttributeType.Attack, val);
            _mine.childAttack = model.childAttack;
            _mine.lead = model.lead;
            _mine.leaderAttack = model.leaderAttack;
            _mine.member = model.member;
            _mine.command = model.command;
            _mine.fighters = model.fighters;
            _mine.race = model.race;
            _mine.attribute.Dispose();
            _mine.attribute.AddInfos(model.attribute.collection.ToArray());
        }

        /// <summary>
        /// Adds the attack of fighting members of the given race, then a fifth of the player's own
        /// attack whatever the race. Example: fighters of that race with 100 and 50 attack and an
        /// own attack of 200 give 150 + 40 = 190.
        /// </summary>
        public float GetFightersAttack(ActorRaceType race)
        {
            float total = 0;
            for (int i = 0; i < _activeMembers.Count; i++)
            {
                if (_activeMembers[i].isFight && _activeMembers[i].race == race)
                    total += _activeMembers[i].attack;
            }
            total += _mine.attack * 0.2f;
            return total;
        }

        public CorpsMemberModel GetWeakFighter()
        {
            CorpsMemberModel weak = null;
            for (int i = 0; i < _activeMembers.Count; i++)
            {
                CorpsMemberModel model = _activeMembers[i];
                if (model.isFight)
                {
                    if (weak == null)
                        weak = model;
                    else
                    {
                        // The comparison is strict, so among fighters tied for the lowest attack
                        // the first in list order is kept; null comes back when no member has
                        // isFight set.
                        if (weak.attack > model.attack)
                            weak = model;
                    }
                }
            }
            return weak;
        }

        public int GetWeakFighterAttack()
        {
            CorpsMemberModel model = GetWeakFighter();
            // No fighter gives 0 rather than null.
            if (model == null) return 0;
            return model.attack;
        }

        public CorpsMemberModel GetMember(string leader)
        {
            for (int i = 0; i < _activeMembers.Count; i++)
            {
                if (leader == _activeMembers[i].UID)
                    return _activeMembers[i];
            }
            // Falls back to reserves.GetItem when no fighting member has this UID.
            return reserves.GetItem(leader);
        }

        public CorpsMemberModel GetMember(long leader)
        {
            for (int i = 0; i < _activeMembers.Count; i++)
            {
                if (leader == _activeMembers[i].ID)
                    return _activeMembers[i];
            }
            return reserves.GetItem(leader);
        }

        /// <summary>
        /// 清除出战的位置信息
        /// </summary>
        public void ClearFighters()
        {
            // Members keep their place in the fighting list and only slotIndex and isFight are
            // reset. Methods that filter on isFight then skip them, while IsFighter and
            // GetActiveMembers, which look at the list only, still include them.
            for (int i = 0; i < _activeMembers.Count; i++)
            {
                _activeMembers[i].slotIndex = 0;
                _activeMembers[i].isFight = false;
            }
        }

        /// <summary>
        /// 判断是否是出战的ID
        /// </summary>
        /// <param name="id">id</param>
        /// <returns></returns>
        public bool IsFighter(long id)
        {
            // Checks list membership by ID, not the isFight flag.
            for (int i = 0; i < _activeMembers.Count; i++)
            {
                if (_activeMembers[i].ID == id)
                    return true;
            }

            return false;
        }

        /// <summary>
        /// 查找出阵的数据
        /// </summary>
        /// <param name="race"></param>
        /// <returns></returns>
        public List<CorpsMemberModel> GetActiveMembers(ActorRaceType race)
        {
            List<CorpsMemberModel> models = new List<CorpsMemberModel>();
            for (int i = 0; i < _activeMembers.Count; i++)
            {
                if (_activeMembers[i].race == race)
                    models.Add(_activeMembers[i]);
            }
            return models;
        }

        /// <summary>
        /// 查找候补的数据
        /// </summary>
        public List<CorpsMemberModel> GetReserveMembers(ActorRaceType race)
        {
            List<CorpsMemberModel> models = new List<CorpsMemberModel>();
            for (int i = 0; i < reserves.collections.Count; i++)
            {
                // Reads the reserve group's whole collection, not a single page.
                if (reserves.collections[i].race == race)
                    models.Add(reserves.collections[i]);
            }
            return models;
        }

        /// <summary>
        /// 获得成员总数
        /// </summary>
        /// <param name="robot">是否是机器人</param>
        /// <returns></returns>
        public int GetMembersCount(bool robot)
        {
            // Counts across both the fighting list and the reserve group's collection, matching
            // isRobot to the argument; passing false counts the members that are not robots.
            int count = 0;
            for (int i = 0; i < _activeMembers.Count; i++)
            {
                if (robot == _activeMembers[i].isRobot)
                    count += 1;
            }
            for (int i = 0; i < reserves.collections.Count; i++)
            {
                if (robot == reserves.collections[i].isRobot)
                    count += 1;
            }
            return count;
        }

        /// <summary>
        /// 获得出战的总数量
        /// </summary>
        /// <param name="robot">是否是机器人</param>
        /// <returns></returns>
        public int GetFightersCount(bool robot)
        {
            // Counts every entry in the fighting list regardless of isFight.
            int count = 0;
            for (int i = 0; i < _activeMembers.Count; i++)
            {
                if (robot == _activeMembers[i].isRobot)
                    count += 1;
            }
            return count;
        }

        /// <summary>
        /// 获得出战的总攻击力
        /// </summary>
        /// <returns></returns>
        public int GetFightersAttack()
        {
            int all = 0;
            for (int i = 0; i < _activeMembers.Count; i++)
            {
                if (_activeMembers[i].isFight)
                {
                    all += _activeMembers[i].attack;
                }
            }
            return all;
        }

        public List<int> GetFighterSlots()
        {
            List<int> slots = new List<int>();
            for (int i = 0; i < _activeMembers.Count; i++)
            {
                // Slot indexes come from fighting members only, in list order, so members reset by
                // ClearFighters drop out.
                if (_activeMembers[i].isFight)
                    slots.Add(_activeMembers[i].slotIndex);
            }
            return slots;
        }

        /// <summary>
        /// 排序
        /// </summary>
        /// <param name="type"></param>
        public void SortByType(SortType type)
        {
            // Each comparer orders ascending, so the lowest values come first; Pay and any other
            // value leave the list unsorted.
            if (type == SortType.Combat)
                _activeMembers.Sort(CompareByCombat);
            else if (type == SortType.Fighter)
                _activeMembers.Sort(CompareByFighter);
            else if (type == SortType.Member)
                _activeMembers.Sort(CompareByMember);
        }

        public DataSimpleInfo GetRaceAmount(ActorRaceType race)
        {
            DataSimpleInfo info = new DataSimpleInfo();
            int num = 0;
            // The rate divides by the whole fighting list, including members with isFight off, and
            // total is a float so the division is not integer. Example: four listed members with
            // one fighting of the race give number 1 and rate 0.25; an empty list gives rate 0.
            float total = _activeMembers.Count;
            for (int i = 0; i < _activeMembers.Count; i++)
            {
                if (_activeMembers[i].isFight
                    && _activeMembers[i].race == race)
                    num++;
            }
            info.number = num;
            info.rate = total > 0 ? num / total : 0;
            return info;
        }

        private static int CompareByGrade(CorpsMemberModel x, CorpsMemberModel y)
        {
            // Null on either side counts as equal; otherwise the result is 1, 0 or -1 by upGrade,
            // giving ascending order, and the comparers below follow the same pattern.
            if (x == null || y == null)
                return 0;
            else if (x.upGrade > y.upGrade)
                return 1;
            else if (x.upGrade == y.upGrade)
                return 0;
            return -1;
        }

        private static int CompareByCombat(CorpsMemberModel x, CorpsMemberModel y)
        {
            if (x == null || y == null)
                return 0;
            else if (x.attack > y.attack)
                return 1;
            else if (x.attack == y.attack)
                return 0;
            return -1;
        }

        private static int CompareByFighter(CorpsMemberModel x, CorpsMemberModel y)
        {
            if (x == null || y == null)
                return 0;
            else if (x.fighters > y.fighters)
                return 1;
            else if (x.fighters == y.fighters)
                return 0;
            return -1;
        }

        private static int CompareByMember(CorpsMemberModel x, CorpsMemberModel y)
        {
            if (x == null || y == null)
                return 0;
            else if (x.member > y.member)
                return 1;
            else if (x.member == y.member)
                return 0;
            return -1;
        }

        public Vector2 gradeRange
        {
            get
            {
                // The first member sets both bounds and later ones widen them; both are then
                // raised to at least 1. Example: upGrades 0, 3 and 5 give (1, 5), and an empty
                // list gives (1, 1).
                int min = 0, max = 0;
                for (int i = 0; i < _activeMembers.Count; i++)
                {
                    CorpsMemberModel model = _activeMembers[i];
                    if (i == 0)
                    {
                        min = model.upGrade;
                        max = model.upGrade;
                    }
                    else
                    {
                        if (model.upGrade < min)
                            min = model.upGrade;
                        if (model.upGrade > max)
                            max = model.upGrade;
                    }
                }
                if (min < 1)
                    min = 1;
                if (max < 1)
                    max = 1;
                return new Vector2(min, max);
            }
        }

        /// <summary>
        /// 当前页数
        /// </summary>
        /// <param name="number"></param>
        /// <returns></returns>
        public int GetMaxPage(int number)
        {
            // Paging goes straight to the reserve group; fighting members take no part in it.
            return reserves.GetMaxPage(number);
        }

        /// <summary>
        /// 数量总共有多少页
        /// </summary>
        /// <param name="number">每页多少个</param>
        /// <returns></returns>
        public int GetNowTotalPage(int number)
        {
            return reserves.GetNowTotalPage(number);
        }

        /// <summary>
        /// 是否有下一页数据
        /// </summary>
        /// <param name="page"></param>
        /// <param name="number"></param>
        /// <returns></returns>
        public bool HasNextPage(int page, int number)
        {
            return reserves.HasNextPage(page, number);
        }

        /// <summary>
        /// 获取数据
        /// </summary>
        /// <param name="page"></param>
        /// <param name="number"></param>
        /// <returns></returns>
        public List<CorpsMemberModel> GetReserveMembers(int page, int number)
        {
            return reserves.GetItems(page, number);
        }

        /// <summary>
        /// Collects attribute gains from UpdateMine and SetMineAttribute until changedAttribute is
        /// read.
        /// </summary>
        private AttributeModel _changedAttribute;

        public AttributeModel changedAttribute
        {
            get
            {
                // Reading copies the collected entries into a new model and then calls Dispose on
                // the accumulator, so the getter is not a plain read and should be called once,
                // where the change is used.
                AttributeModel model = new AttributeModel();
                model.AddInfos(_changedAttribute.collection.ToArray());
                _changedAttribute.Dispose();
                return model;
            }
        }

        public enum SortType
        {
            Combat,
            Fighter,
            Member,
            Pay
        }
    }
}
