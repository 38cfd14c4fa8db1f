// Stand-in for the game's HTTP server: a plain stand-in that lets the client's jobs run; the real
// server is not rebuilt. Store (module 6), Mail (7), Mission (8) and Prop (9).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace GameServer
{
    internal partial class Game
    {
        /// <summary>What one SetPaid(account, true) credits to the account's money balance (in cents, as Store.xml prices).</summary>
        public const int PaidCredit = 100000;

        /// <summary>The test-only payment switch: only this credits real money.</summary>
        public void SetPaid(string account, bool paid)
        {
            Account acc = FindAccount(account);
            if (acc == null) byDevice[account] = acc = new Account();
            acc.Paid = paid;
            if (paid) acc.Money += PaidCredit;
        }

        /// <summary>A real-money payment from the balance; unpaid gives 54. The inviters get their dividends.</summary>
        private void Pay(Role role, int price)
        {
            Account acc = role.Account;
            if (!acc.Paid || acc.Money < price) throw new OpError(Err.Unpaid);
            acc.Money -= price;
            Role parent = Parent(role);
            if (parent == null) return;
            VipCfg pv = cfg.Vip(parent.Vip) ?? cfg.Vip(0);
            if (pv != null) parent.Dividends.Add(new Dividend { Time = Now, Paid = price, Amount = (int)(price * pv.ActiveSon), Child = role.Id });
            Role grand = Parent(parent);
            VipCfg gv = grand == null ? null : cfg.Vip(grand.Vip) ?? cfg.Vip(0);
            if (gv != null) grand.Dividends.Add(new Dividend { Time = Now, Paid = price, Amount = (int)(price * gv.ActiveGrandson), Child = parent.Id, Grandson = true });
        }

        private void SetVip(Role role, VipCfg v)
        {
            role.Vip = v.Grade;
            role.VipStart = Now;
            role.VipEnd = Now.AddDays(30);
            role.Diamond += v.Gem;
        }

        private Dictionary<string, object> Store(Role role, Request r)
        {
            Account acc = role.Account;
            switch (r.Opt)
            {
                case 1: // GetBill
                    return new Dictionary<string, object>
                    {
                        { "Id", role.Id }, { "Money", acc.Money }, { "Dividends", role.Dividends.Where(d => d.Time.Date == Now.Date).Sum(d => d.Amount) },
                        { "TotalDividends", role.Dividends.Sum(d => d.Amount) }, { "LastDividendTime", (long)(Now.Date.AddDays(1) - Now).TotalSeconds },
                        { "VipLv", role.Vip }, { "VipStart", role.Vip > 0 ? Time(role.VipStart) : "" }, { "VipEnd", role.Vip > 0 ? Time(role.VipEnd) : "" }
                    };
                case 2: // BuyVip: real money
                case 5: // BuyDiscountVip: real money, half the VIP price
                {
                    int lv = r.Int("VipLv");
                    VipCfg v = cfg.Vip(lv);
                    if (lv < 1 || v == null) throw new OpError(Err.NotExist);
                    if (lv <= role.Vip) throw new OpError(Err.Opened);
                    Pay(role, r.Opt == 2 ? v.CostMoney : v.CostMoney / 2);
                    SetVip(role, v);
                    if (r.Opt == 5) return Body();
                    return new Dictionary<string, object>
                    {
                        { "Id", role.Id }, { "VipLv", role.Vip }, { "Start", Time(role.VipStart) }, { "End", Time(role.VipEnd) },
                        { "LastMoney", acc.Money }, { "LastDiamond", role.Diamond }
                    };
                }
                case 3: // BuyGem: real money
                {
                    StoreCfg item = cfg.StoreItem(r.Long("Itemid"));
                    if (item == null) throw new OpError(Err.NotExist);
                    Pay(role, item.Price);
                    role.Diamond += item.Gain;
                    return new Dictionary<string, object> { { "LastMoney", acc.Money }, { "LastDiamond", role.Diamond }, { "AddDiamond", item.Gain } };
                }
                case 4: // BuyPower: fills the power up to the most, Power_Gem gems a point (as PowerBuyWindow shows)
                {
                    int need = cfg.PowerMax - role.Power, cost = (int)Math.Floor(cfg.PowerGem * need);
                    if (need <= 0) throw new OpError(Err.Required);
                    if (role.Diamond < cost) throw new OpError(Err.Gem);
                    role.Diamond -= cost;
                    role.Power = cfg.PowerMax;
                    return Body();
                }
                case 6: // BuyPropsByGem
                case 7: // BuyPropsByCoin
                {
                    List<KeyValuePair<StoreCfg, int>> buys = new List<KeyValuePair<StoreCfg, int>>();
                    foreach (JsonElement e in r.Objects("Items"))
                    {
                        StoreCfg item = cfg.StoreItem(Request.Field(e, "Id"));
                        int num = (int)Request.Field(e, "Num");
                        if (item == null) throw new OpError(Err.NotExist);
                        if (num > 0) buys.Add(new KeyValuePair<StoreCfg, int>(item, num));
                    }
                    if (buys.Count == 0) throw new OpError(Err.Required);
                    int cost = buys.Sum(b => b.Key.Price * b.Value);
                    if ((r.Opt == 6 ? role.Diamond : role.Coin) < cost) throw new OpError(r.Opt == 6 ? Err.Gem : Err.Required);
                    if (r.Opt == 6) role.Diamond -= cost; else role.Coin -= cost;
                    List<object> items = new List<object>();
                    foreach (KeyValuePair<StoreCfg, int> b in buys)
                    {
                        long prop = b.Key.Prop > 0 ? b.Key.Prop : b.Key.Id;
                        items.Add(new Dictionary<string, object> { { "Id", prop }, { "LastNum", GiveProp(role, prop, Math.Max(1, b.Key.Gain) * b.Value) } });
                    }
                    Dictionary<string, object> body = new Dictionary<string, object> { { "Cost", cost }, { "Items", items } };
                    if (r.Opt == 6) body["LastDiamond"] = role.Diamond; else body["LastCoin"] = role.Coin;
                    return body;
                }
            }
            throw new OpError(Err.System);
        }

        private Dictionary<string, object> MailOp(Role role, Request r)
        {
            switch (r.Opt)
            {
                case 10: // GetFriendMails: a page
                {
                    List<Mail> friend = role.Mails.Where(m => !m.System).ToList();
                    return new Dictionary<string, object> { { "Total", friend.Count }, { "Mails", Page(friend, r, MailRecord) } };
                }
                case 20: // GetSystemMails
                    return new Dictionary<string, object> { { "SysMails", role.Mails.Where(m => m.System).Select(m => (object)MailRecord(m)).ToList() } };
                case 30: // ReceiveGift: each mail's gift is added once, then the mail is gone (a mail no longer held was accepted)
                {
                    List<object> gifts = new List<object>(), friend = new List<object>(), system = new List<object>();
                    foreach (bool sys in new[] { true, false })
                        foreach (long id in r.Longs(sys ? "ReciveSysMails" : "ReciveMails"))
                        {
                            Mail m = role.Mails.FirstOrDefault(x => x.Id == id && x.System == sys);
                            if (m == null) throw new OpError(Err.Opened);
                            role.Mails.Remove(m);
                            if (m.AttrType == Attr.Diamond) role.Diamond += m.Num;
                            else if (m.AttrType == Attr.Power) role.Power += m.Num;
                            else if (m.AttrType == Attr.GCoin) role.Coin += m.Num;
                            if (m.AttrId > 0) GiveProp(role, m.AttrId, m.Num);
                            gifts.Add(new Dictionary<string, object> { { "Type", m.AttrType }, { "Num", m.Num } });
                            (sys ? system : friend).Add(m.Id);
                        }
                    return new Dictionary<string, object> { { "RecivedGifts", gifts }, { "RecivedMails", friend }, { "RecivedSysMails", system } };
                }
            }
            throw new OpError(Err.System);
        }

        private Dictionary<string, object> Mission(Role role, Request r)
        {
            switch (r.Opt)
            {
                case 10: // GetCompletedMissions: the missions whose awards were claimed
                    return new Dictionary<string, object> { { "MissionComplete", role.Missions.ToList() } };
                case 20: // GetRewardMission: once, when its conditions hold
                {
                    MissionCfg m = cfg.Mission(r.Int("MissionID"));
                    if (m == null) throw new OpError(Err.NotExist);
                    if (role.Missions.Contains(m.Id)) throw new OpError(Err.Opened);
                    if ((m.Pre > 0 && !role.Missions.Contains(m.Pre)) || m.Conditions.Any(c => Progress(role, c.Key) < c.Value)) throw new OpError(Err.Required);
                    role.Missions.Add(m.Id);
                    role.Coin += m.Coin;
                    role.Diamond += m.Diamond;
                    role.Power += m.Power;
                    AddExp(role, m.Exp);
                    foreach (KeyValuePair<int, int> p in m.Props) GiveProp(role, p.Key, p.Value);
                    return new Dictionary<string, object> { { "MissionID", m.Id } };
                }
            }
            throw new OpError(Err.System);
        }

        /// <summary>A role's count for a ConditionTypeEnum value (001 ConditionTypeEnum.cs).</summary>
        private int Progress(Role role, int condition)
        {
            switch (condition)
            {
                case 1: return role.Lv;                                   // HomeCity
                case 2: return role.Battles;                              // BattleCount
                case 3: return role.PveWin;                               // Battle_Win
                case 4: return role.PveFail;                              // Battle_Failed
                case 5: return role.Zones.Values.Count(z => z.PveWin && cfg.Node(z.Id).Type == Config.Freedom); // OwnNode_PVE
                case 6: return role.HitBacks;                             // Strike_Back
                case 7: return role.TotalInvite;                          // Player_Invited
                case 8: return role.Vip;                                  // VIP
                default: return 0;
            }
        }

        private Dictionary<string, object> Prop(Role role, Request r)
        {
            switch (r.Opt)
            {
                case 1: // GetAllProps
                    return new Dictionary<string, object>
                    {
                        { "Props", role.Props.Where(p => p.Value > 0).Select(p => (object)new Dictionary<string, object> { { "PropId", p.Key }, { "Num", p.Value } }).ToList() }
                    };
                case 2: // UseProp
                {
                    long id = r.Long("PropID");
                    if (role.PendingAttack != 0 && !role.Props.ContainsKey(id)) BuyInBattle(role, id);
                    UseProps(role, new[] { new KeyValuePair<long, int>(id, 1) });
                    int left;
                    role.Props.TryGetValue(id, out left);
                    return new Dictionary<string, object> { { "PropId", id }, { "LastNum", left } };
                }
                case 3: // AutoUse
                    UseProps(role, r.Objects("UseProps").Select(e => new KeyValuePair<long, int>(Request.Field(e, "PropID"), (int)Request.Field(e, "UseNum"))).Where(u => u.Value > 0).ToList());
                    return Body();
            }
            throw new OpError(Err.System);
        }

        /// <summary>
        /// A prop used in a battle (the time or soldiers PopBuyWindow sells) that the pack lacks is bought
        /// for gems: its store price once more for each one bought in the battle, as StoreItemInfo.GetPrice.
        /// </summary>
        private void BuyInBattle(Role role, long id)
        {
            StoreCfg item = cfg.Store.FirstOrDefault(s => s.Prop == id && s.PriceType == 71); // AttributeType.Gem
            if (item == null) throw new OpError(Err.NotExist);
            int cost = item.Price * (role.BattleBuys + 1);
            if (role.Diamond < cost) throw new OpError(Err.Gem);
            role.Diamond -= cost;
            role.BattleBuys++;
            GiveProp(role, id, 1);
        }

        /// <summary>Takes props from the pack (all or none) and adds the gems, power and coins they hold.</summary>
        private void UseProps(Role role, IList<KeyValuePair<long, int>> uses)
        {
            foreach (IGrouping<long, KeyValuePair<long, int>> g in uses.GroupBy(u => u.Key))
            {
                int have;
                if (!role.Props.TryGetValue(g.Key, out have) || have < g.Sum(u => u.Value)) throw new OpError(Err.NotExist);
            }
            foreach (KeyValuePair<long, int> u in uses)
            {
                GiveProp(role, u.Key, -u.Value);
                PropCfg p = cfg.Prop(u.Key);
                if (p == null) continue;
                role.Diamond += p.Diamond * u.Value;
                role.Power += p.Power * u.Value;
                role.Coin += p.Coin * u.Value;
            }
        }
    }
}
