// Stand-in for the game's HTTP server: a plain stand-in that lets the client's jobs run; the real
// server is not rebuilt. Corps (module 5: CorpsMessager): invite codes, members on duty and in
// reserve, upgrades, strengthening, gifts, gift codes, ranks and dividends.
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
    internal partial class Game
    {
        private Dictionary<string, object> Corps(Role role, Request r)
        {
            switch (r.Opt)
            {
                case 1: // BindCode: bind the inviter's code, once
                {
                    Role parent = FindByCode(r.Str("Code"));
                    if (parent == null) throw new OpError(Err.NotExist);
                    if (role.ParentId != 0) throw new OpError(Err.Opened);
                    for (Role p = parent; p != null; p = Parent(p)) if (p == role) throw new OpError(Err.Required);
                    BindParent(role, parent);
                    return new Dictionary<string, object> { { "ParentID", parent.Id }, { "AddDiamond", cfg.CodeAward } };
                }
                case 2: // GetMember
                    return MemberRecord(MemberOf(role, r.Long("Memberid")));
                case 3: // GetUnFighterMemebers: a page of the reserve
                {
                    List<Member> reserve = role.Members.Values.Where(m => !m.Fighting).ToList();
                    return new Dictionary<string, object> { { "Total", reserve.Count }, { "UnBatttleMembers", Page(reserve, r, MemberRecord) } };
                }
                case 4: // GetFightMemebers
                    return new Dictionary<string, object> { { "BatleMembers", role.Members.Values.Where(m => m.Fighting).Select(m => (object)MemberRecord(m)).ToList() } };
                case 5: // SetFightMemeber: Member is a list (the whole line-up) or one id
                {
                    List<long> ids = r.Longs("Member");
                    List<Member> picks = ids.Select(id => MemberOf(role, id)).ToList();
                    if (role.Members.Values.Count(m => m.Fighting || picks.Contains(m)) > Capacity(role)) throw new OpError(Err.Required);
                    foreach (Member m in picks) m.Fighting = true;
                    return new Dictionary<string, object> { { "Member", picks.Select(m => (object)m.Id).Distinct().ToList() } };
                }
                case 10: // SetMemberUnBattle
                {
                    Member m = MemberOf(role, r.Long("Member"));
                    m.Fighting = false;
                    return new Dictionary<string, object> { { "Member", m.Id } };
                }
                case 6: // UpgradeMember: coins from the corps-up config
                {
                    Member m = MemberOf(role, r.Long("Member"));
                    CorpsUpCfg up = cfg.Up(m.Legion + 1);
                    if (up == null) throw new OpError(Err.Strongest);
                    if (role.Lv < up.BuildGrade) throw new OpError(Err.Required);
                    if (role.Coin < up.Coin) throw new OpError(Err.Required);
                    role.Coin -= up.Coin;
                    m.Legion++;
                    AddExp(role, 10);
                    return new Dictionary<string, object> { { "Member", m.Id }, { "Lv", m.Legion }, { "RoleLv", role.Lv } };
                }
                case 7: // GetMyBattleInfo
                    return new Dictionary<string, object>
                    {
                        { "Id", role.Id }, { "Command", Capacity(role) }, { "LeadAtt", LeadAtt(role) }, { "TotalAtt", TotalAtt(role) }, { "Attrs", new List<object>() }
                    };
                case 8: // GetMemberDividends
                {
                    Member m = MemberOf(role, r.Long("Member"));
                    return new Dictionary<string, object>
                    {
                        { "Id", role.Id }, { "ChildrenID", m.Id },
                        { "ChildrenTotal", role.Dividends.Where(d => d.Child == m.Id && !d.Grandson).Sum(d => d.Amount) },
                        { "GrandsonTotal", role.Dividends.Where(d => d.Child == m.Id && d.Grandson).Sum(d => d.Amount) }
                    };
                }
                case 9: // GetVIPDividends: what the role has had, had yesterday, and would have had at that VIP level
                {
                    int lv = r.Int("AddVipLv");
                    VipCfg v = cfg.Vip(lv);
                    if (lv < 1 || v == null) throw new OpError(Err.NotExist);
                    List<Dividend> yesterday = role.Dividends.Where(d => d.Time.Date == Now.Date.AddDays(-1)).ToList();
                    return new Dictionary<string, object>
                    {
                        { "Id", role.Id }, { "VipLv", lv }, { "DividendToAccount", role.Dividends.Sum(d => d.Amount) },
                        { "YesterdayDividens", yesterday.Sum(d => d.Amount) },
                        { "WillDividends", (int)yesterday.Sum(d => d.Paid * (d.Grandson ? v.ActiveGrandson : v.ActiveSon)) }
                    };
                }
                case 11: // GetInviteAward: the gems of each invitee not yet rewarded
                {
                    int count = role.WillReward, gems = cfg.InviteAward * count;
                    role.WillReward = 0;
                    role.TotalReward += count;
                    role.Diamond += gems;
                    return new Dictionary<string, object> { { "RewardCount", count }, { "RewardDiamond", gems } };
                }
                case 13: // GiftMember: a free gift of power, once a day a role, sent as a friend mail
                {
                    long id = r.Long("MemberID");
                    Role to;
                    if (!roles.TryGetValue(id, out to) || to == role) throw new OpError(Err.RoleNotFound);
                    if (GiftedToday(role).Contains(id)) throw new OpError(Err.Opened);
                    role.Gifted.Add(id);
                    AddMail(to, false, role.Id, Attr.Power, 5, 0, "Gift", role.Name + " sent you a gift of power.");
                    return Body();
                }
                case 14: // GetMyRank
                    return new Dictionary<string, object> { { "Id", role.Id }, { "Rank", Ranked().IndexOf(role) + 1 } };
                case 15: // GetParentRanks: every role by score
                case 16: // GetChildRanks: the role's invitees by score
                {
                    List<Role> list = r.Opt == 15 ? Ranked() : Ranked().Where(x => x.ParentId == role.Id).ToList();
                    return new Dictionary<string, object>
                    {
                        { "Total", list.Count }, { "Info", Page(list, r, x => new Dictionary<string, object> { { "ID", x.Id }, { "SCORE", x.Score } }) }
                    };
                }
                case 17: return Stronger(role);
                case 18: // GetStrongestCost
                    return new Dictionary<string, object> { { "Cost", StrongestCost(role) } };
                case 19: // GetCommissionRank
                {
                    List<Role> list = roles.Values.OrderByDescending(x => x.Dividends.Sum(d => d.Amount)).ThenBy(x => x.Id).Take(20).ToList();
                    return new Dictionary<string, object>
                    {
                        { "Ranks", list.Select((x, i) => (object)new Dictionary<string, object> { { "Id", x.Id }, { "TotalMoney", x.Dividends.Sum(d => d.Amount) }, { "Rank", i + 1 } }).ToList() }
                    };
                }
                case 20: // GetWeekCommission: this month's dividends by week
                {
                    Dictionary<string, object> b = new Dictionary<string, object> { { "Id", role.Id }, { "WeekMonth", (Now.Day - 1) / 7 + 1 } };
                    for (int w = 1; w <= 5; w++)
                        b["Week" + w] = role.Dividends.Where(d => d.Time.Year == Now.Year && d.Time.Month == Now.Month && (d.Time.Day - 1) / 7 + 1 == w).Sum(d => d.Amount);
                    return b;
                }
                case 21: // GetGrandSons
                {
                    List<Role> children = role.Members.Values.Where(m => m.Role != null).Select(m => m.Role).ToList();
                    return new Dictionary<string, object>
                    {
                        { "BattleGrandSonCount", children.Sum(c => c.Members.Values.Count(m => m.Fighting)) },
                        { "UnBattleChilidrenCount", role.Members.Values.Count(m => !m.Fighting) },
                        { "UnBattleGrandSonCount", children.Sum(c => c.Members.Values.Count(m => !m.Fighting)) }
                    };
                }
                case 22: // GetGift: a gift code, once a role
                {
                    string code = r.Str("GiftCode").Trim().ToUpperInvariant();
                    int gems;
                    if (!GiftCodeGems.TryGetValue(code, out gems)) throw new OpError(Err.NotExist);
                    if (!role.GiftCodes.Add(code)) throw new OpError(Err.Opened);
                    role.Diamond += gems;
                    return new Dictionary<string, object> { { "AddDiamond", gems } };
                }
            }
            throw new OpError(Err.System);
        }

        private Member MemberOf(Role role, long id)
        {
            Member m;
            if (!role.Members.TryGetValue(id, out m)) throw new OpError(Err.RoleNotFound);
            return m;
        }

        private List<Role> Ranked() { return roles.Values.OrderByDescending(x => x.Score).ThenBy(x => x.Id).ToList(); }

        /// <summary>Gems for one strengthening step: a tenth of the coins that the corps-up level costs.</summary>
        private static int GemCost(CorpsUpCfg up) { return Math.Max(1, up.Coin / 10); }

        /// <summary>The reserves that free duty slots take, the highest level first.</summary>
        private List<Member> ReservesToFill(Role role)
        {
            int free = Math.Max(0, Capacity(role) - role.Members.Values.Count(x => x.Fighting));
            return role.Members.Values.Where(x => !x.Fighting).OrderByDescending(x => x.Legion).Take(free).ToList();
        }

        /// <summary>The corps-up level above this one, if the role's level allows it.</summary>
        private CorpsUpCfg NextUp(Role role, int legion)
        {
            CorpsUpCfg up = cfg.Up(legion + 1);
            return up != null && role.Lv >= up.BuildGrade ? up : null;
        }

        /// <summary>
        /// Gems to raise every member on duty, and the reserves StrongMe would put on duty, as far as the
        /// role's level allows; 1 when reserves would go on duty and nothing costs gems.
        /// </summary>
        private int StrongestCost(Role role)
        {
            int cost = 0;
            List<Member> reserves = ReservesToFill(role);
            foreach (Member m in role.Members.Values.Where(x => x.Fighting).Concat(reserves))
                for (CorpsUpCfg up = NextUp(role, m.Legion); up != null; up = NextUp(role, up.Grade)) cost += GemCost(up);
            return cost == 0 && reserves.Count > 0 ? 1 : cost;
        }

        /// <summary>
        /// StrongMe: fills free duty slots from the reserve, then raises members on duty one level at a
        /// time for gems until the gems run out (StopReason 51) or none can rise further (350).
        /// </summary>
        private Dictionary<string, object> Stronger(Role role)
        {
            List<object> setBattle = new List<object>(), events = new List<object>();
            foreach (Member m in ReservesToFill(role))
            {
                m.Fighting = true;
                setBattle.Add(m.Id);
            }
            int reason;
            while (true)
            {
                Member m = role.Members.Values.Where(x => x.Fighting && NextUp(role, x.Legion) != null).OrderBy(x => x.Legion).ThenBy(x => x.Id).FirstOrDefault();
                if (m == null) { reason = Err.Strongest; break; }
                int cost = GemCost(NextUp(role, m.Legion));
                if (role.Diamond < cost) { reason = Err.Gem; break; }
                role.Diamond -= cost;
                m.Legion++;
                events.Add(new Dictionary<string, object> { { "Id", m.Id }, { "CostDiamond", cost }, { "Level", m.Legion } });
            }
            if (setBattle.Count == 0 && events.Count == 0 && reason == Err.Strongest) throw new OpError(Err.Strongest);
            return new Dictionary<string, object>
            {
                { "SetBattle", setBattle }, { "Events", events }, { "StopReason", reason }, { "MaxNeed", StrongestCost(role) },
                { "LeadAtt", LeadAtt(role) }, { "TotalAtt", TotalAtt(role) }
            };
        }
    }
}
