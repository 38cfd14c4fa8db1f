using System;
using System.Collections.Generic;
using ZStart.Core;

namespace SelneRo.IO.Model
{
    /// <summary>
    /// The role's social data: the ranks of its parent's and its children's families (paged), the
    /// commission ranks and weeks, and the players it has visited.
    /// </summary>
    [Serializable]
    public class SocityModel : ZDataBase
    {
        public PageGroupModel<RankInfo> parentPages = new PageGroupModel<RankInfo>();
        public PageGroupModel<RankInfo> childPages = new PageGroupModel<RankInfo>();
        public List<RankInfo> incomeRanks = new List<RankInfo>();
        public CommissionWeekInfo commissionWeek;
        public bool isNew = false;
        private readonly List<PlayerModel> players = new List<PlayerModel>();

        private PageGroupModel<RankInfo> Pages(bool parent)
        {
            return parent ? parentPages : childPages;
        }

        /// <summary>
        /// Adds a rank to the children's list (child) or to the parent's.
        /// </summary>
        public void AddRankInfo(RankInfo info, bool child)
        {
            Pages(!child).AddItem(info);
        }

        public void AddTopRank(RankInfo info)
        {
            incomeRanks.Remove(info);
            incomeRanks.Add(info);
            incomeRanks.Sort((a, b) => a.rank.CompareTo(b.rank));
        }

        public int GetMaxPage(int number, bool parent)
        {
            return Pages(parent).GetMaxPage(number);
        }

        public int GetNowTotalPage(int number, bool parent)
        {
            return Pages(parent).GetNowTotalPage(number);
        }

        public bool HasNextPage(int page, int number, bool parent)
        {
            return Pages(parent).HasNextPage(page, number);
        }

        public List<RankInfo> GetRanks(int page, int number, bool parent)
        {
            return Pages(parent).GetItems(page, number);
        }

        /// <summary>
        /// Keeps the latest data of a player.
        /// </summary>
        public void AddPlayer(PlayerModel player)
        {
            if (player == null) return;
            players.RemoveAll(p => p.ID == player.ID);
            players.Add(player);
        }

        public PlayerModel GetPlayer(long id)
        {
            return players.Find(p => p.ID == id);
        }

        public override void Dispose()
        {
            parentPages.Dispose();
            childPages.Dispose();
            incomeRanks.Clear();
            commissionWeek = new CommissionWeekInfo();
            players.Clear();
        }
    }
}
