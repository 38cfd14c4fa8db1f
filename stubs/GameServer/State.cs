// Stand-in for the game's HTTP server: a plain stand-in that lets the client's jobs run; the real
// server is not rebuilt. This file holds the in-memory state (accounts, sessions, roles, zones,
// props, corps members, mails) and the records that replies carry (shared/protocol.md §3).
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
    internal class Account
    {
        public string Phone, Pass = "", PendingInvite = "";
        public Role Role;
        public int Money;
        public bool Paid;
    }

    internal class Zone { public int Id, Star, Npc, Lost; public bool PveWin, Owned, Invaded; }

    /// <summary>A corps member: an invited role (Role set) or a recruit won in battle (Role null).</summary>
    internal class Member { public long Id; public Role Role; public string Name; public int Sex, Legion; public bool Fighting; }

    internal class Mail { public long Id, From; public bool System; public DateTime Time; public int Num, AttrId, AttrType; public string Title, Content; }

    /// <summary>A share of a child's (or grandchild's) real-money payment.</summary>
    internal class Dividend { public DateTime Time; public int Amount, Paid; public long Child; public bool Grandson; }

    internal class Role
    {
        public long Id, ParentId, PowerAt;
        public Account Account;
        public string Name, Code;
        public int Sex, Lv = 1, Exp, Diamond, Coin, Medal, Power, Vip;
        public DateTime VipStart, VipEnd, LastCollect, NextInvade, GiftDay;
        public List<int> Menus = new List<int>(), Guides = new List<int>(), Missions = new List<int>();
        public int TotalInvite, WillReward, TotalReward;
        // Every battle is PvE: zones are held by the role or by NPCs, so the PvP counts stay 0.
        public int Battles, PveWin, PveFail, HitBacks, Score, MapLv, LastNode, LastDir, PendingAttack;
        /// <summary>The props bought in the pending battle when its time or soldiers ran out.</summary>
        public int BattleBuys;
        public SortedDictionary<int, List<int>> FbAwards = new SortedDictionary<int, List<int>>();
        public List<long> Gifted = new List<long>();
        public SortedDictionary<int, Zone> Zones = new SortedDictionary<int, Zone>();
        public SortedDictionary<long, int> Props = new SortedDictionary<long, int>();
        public SortedDictionary<long, Member> Members = new SortedDictionary<long, Member>();
        public List<Mail> Mails = new List<Mail>();
        public HashSet<string> GiftCodes = new HashSet<string>();
        public List<Dividend> Dividends = new List<Dividend>();
    }

    /// <summary>AttributeType values (ZStart/Core/Enum/AttributeType.cs) that mails carry as numbers.</summary>
    internal static class Attr
    {
        public const int Diamond = 58, Power = 130, GCoin = 69;
    }

    internal partial class Game
    {
        public const int PowerRegenSec = 300, AttackPower = 5, InvadeSec = 900, InvadeMinuteCost = 1;

        /// <summary>Gift codes (longer than 5 characters, as InviteBindWindow tells them from invite codes) and their gems.</summary>
        public static readonly Dictionary<string, int> GiftCodeGems = new Dictionary<string, int>
        {
            { "WELCOME2024", 50 }, { "SELNERO666", 100 }, { "LUCKYSTAR", 30 }
        };

        private readonly Config cfg;
        private readonly Random rnd = new Random();
        private readonly Dictionary<string, Account> byDevice = new Dictionary<string, Account>();
        private readonly Dictionary<string, Account> byPhone = new Dictionary<string, Account>();
        private readonly Dictionary<string, Account> byThird = new Dictionary<string, Account>();
        private readonly Dictionary<string, Account> sessions = new Dictionary<string, Account>();
        private readonly Dictionary<long, Role> roles = new Dictionary<long, Role>();
        private readonly Dictionary<string, string> phoneCodes = new Dictionary<string, string>();
        private long nextRoleId = 10001, nextBotId = 1000001, nextMailId = 1;

        public Game(Config config) { cfg = config; }

        /// <summary>The host's time: the real clock, or the game's clock that the host hands in.</summary>
        public Func<DateTime> Clock = () => DateTime.Now;
        private DateTime Now { get { return Clock(); } }
        private static long Unix(DateTime t) { return new DateTimeOffset(t).ToUnixTimeSeconds(); }
        private static string Time(DateTime t) { return t.ToString("yyyy-MM-dd HH:mm:ss"); }
        private static Dictionary<string, object> Body() { return new Dictionary<string, object>(); }

        public string PhoneCode(string phone) { string c; return phoneCodes.TryGetValue(phone ?? "", out c) ? c : null; }

        public Account FindAccount(string key)
        {
            Account a;
            if (key == null) return null;
            if (byPhone.TryGetValue(key, out a) || byDevice.TryGetValue(key, out a) || byThird.TryGetValue(key, out a)) return a;
            return null;
        }

        /// <summary>Routes a request; every module but Login and the heartbeat needs a known session.</summary>
        public Dictionary<string, object> Handle(Request r)
        {
            if (r.Module == 999) return Body();
            if (r.Module == 2) return Login(r);
            Account acc;
            if (!sessions.TryGetValue(r.Cookies ?? "", out acc)) throw new OpError(Err.Cookies);
            if (r.Module == 3 && r.Opt == 3) return new Dictionary<string, object> { { "Role", RoleRecord(CreateRole(acc, r.Str("ShowName").Trim(), r.Int("Sex"))) } };
            Role role = acc.Role;
            if (role == null) throw new OpError(Err.NeedCreate);
            Regen(role);
            switch (r.Module)
            {
                case 3: return RoleOp(role, r);
                case 4: return World(role, r);
                case 5: return Corps(role, r);
                case 6: return Store(role, r);
                case 7: return MailOp(role, r);
                case 8: return Mission(role, r);
                case 9: return Prop(role, r);
            }
            throw new OpError(Err.System);
        }

        // ---- role helpers ----

        /// <summary>Power comes back one point every PowerRegenSec seconds, up to PowerMax.</summary>
        private void Regen(Role r)
        {
            long now = Unix(Now);
            if (r.Power >= cfg.PowerMax) { r.PowerAt = now; return; }
            long gained = (now - r.PowerAt) / PowerRegenSec;
            if (gained <= 0) return;
            r.Power = (int)Math.Min(cfg.PowerMax, r.Power + gained);
            r.PowerAt += gained * PowerRegenSec;
        }

        /// <summary>Experience within the level; the home city row of the next level holds what it takes.</summary>
        private void AddExp(Role r, int exp)
        {
            r.Exp += exp;
            while (true)
            {
                HomeCfg next = cfg.Home.FirstOrDefault(h => h.Grade == r.Lv + 1);
                if (next == null || r.Exp < next.Exp) break;
                r.Exp -= next.Exp;
                r.Lv++;
            }
        }

        private int TotalStar(Role r) { return r.Zones.Values.Sum(z => z.Star); }

        private int Capacity(Role r)
        {
            VipCfg v = r.Vip > 0 ? cfg.Vip(r.Vip) : null;
            return cfg.HomeAt(r.Lv).Slot + (v == null ? 0 : v.Slot);
        }

        private int LeadAtt(Role r) { return cfg.HomeAt(r.Lv).Attack; }

        private int MemberAtt(Member m) { CorpsUpCfg up = cfg.Up(m.Legion); return up == null ? 10 : up.Attack; }

        private int TotalAtt(Role r) { return LeadAtt(r) + r.Members.Values.Where(m => m.Fighting).Sum(m => MemberAtt(m)); }

        /// <summary>Adds (or takes) props; returns how many are left.</summary>
        private int GiveProp(Role r, long id, int n)
        {
            int have;
            r.Props.TryGetValue(id, out have);
            if (have + n > 0) r.Props[id] = have + n; else r.Props.Remove(id);
            return Math.Max(0, have + n);
        }

        private Mail AddMail(Role to, bool system, long from, int type, int num, int attrId, string title, string content)
        {
            Mail m = new Mail { Id = nextMailId++, System = system, From = from, Time = Now, AttrType = type, Num = num, AttrId = attrId, Title = title, Content = content };
            to.Mails.Add(m);
            return m;
        }

        private Member AddBot(Role r)
        {
            Member m = new Member { Id = nextBotId++, Name = "Recruit " + (r.Members.Count + 1), Sex = rnd.Next(0, 2) };
            r.Members[m.Id] = m;
            return m;
        }

        /// <summary>Joins a role to its parent: the parent's invite counts and corps reserve, the child's gems.</summary>
        private void BindParent(Role child, Role parent)
        {
            child.ParentId = parent.Id;
            child.Diamond += cfg.CodeAward;
            parent.TotalInvite++;
            parent.WillReward++;
            parent.Members[child.Id] = new Member { Id = child.Id, Role = child, Name = child.Name, Sex = child.Sex };
        }

        private Role FindByCode(string code)
        {
            return roles.Values.FirstOrDefault(x => string.Equals(x.Code, (code ?? "").Trim(), StringComparison.OrdinalIgnoreCase));
        }

        private Role Parent(Role r) { Role p; return r.ParentId > 0 && roles.TryGetValue(r.ParentId, out p) ? p : null; }

        // ---- records that replies carry ----

        private Dictionary<string, object> RoleRecord(Role r)
        {
            return new Dictionary<string, object>
            {
                { "Id", r.Id }, { "ShowName", r.Name }, { "Code", r.Code }, { "Sex", r.Sex },
                { "OpenButtons", r.Menus.ToList() }, { "CompleteGuides", r.Guides.ToList() },
                { "RangeInfo", r.FbAwards.Select(kv => (object)new Dictionary<string, object> { { "MapLv", kv.Key }, { "RecivedAward", kv.Value.ToList() } }).ToList() },
                { "Diamond", r.Diamond }, { "Coin", r.Coin }, { "Lv", r.Lv }, { "Medal", r.Medal }, { "Exp", r.Exp },
                { "ParentId", r.ParentId }, { "TotalInvition", r.TotalInvite }, { "WillRewardInvition", r.WillReward },
                { "TotalRewardInvition", r.TotalReward }, { "TotalBattleCount", r.Battles }, { "PveWinCount", r.PveWin },
                { "PvpWinCount", 0 }, { "PveFailedCount", r.PveFail }, { "PvpFailedCount", 0 },
                { "TotalStar", TotalStar(r) }, { "EnergyValue", r.Power }, { "LastEnergyCollect", r.PowerAt },
                { "TotalScore", r.Score }, { "MapLv", r.MapLv }, { "LastAttackNode", r.LastNode },
                { "LastAttackDirection", r.LastDir }, { "GiftMember", GiftedToday(r) }
            };
        }

        /// <summary>The records of a page of a list: the request's Start and Count.</summary>
        private static List<object> Page<T>(List<T> list, Request r, Func<T, object> record)
        {
            return list.Skip(Math.Max(0, r.Int("Start"))).Take(Math.Max(0, r.Int("Count"))).Select(record).ToList();
        }

        private List<long> GiftedToday(Role r)
        {
            if (r.GiftDay != Now.Date) { r.Gifted.Clear(); r.GiftDay = Now.Date; }
            return r.Gifted.ToList();
        }

        /// <summary>
        /// Z: an owned zone has no BattleEnemy; an NPC-held one names its NPC (Id 0, EnemyType 2). A dungeon
        /// level has none either: it is open to its player, who fights its configured NPC (the client's
        /// defaultNPC) there for stars.
        /// </summary>
        private Dictionary<string, object> ZoneRecord(Zone z)
        {
            object enemy = null;
            if (!z.Owned && !Config.IsFbLevel(cfg.Node(z.Id)))
            {
                NpcCfg npc = cfg.Npc(z.Npc);
                enemy = new Dictionary<string, object>
                {
                    { "Id", 0 }, { "EnemyType", 2 }, { "ShowName", npc == null ? "NPC" : npc.Name }, { "NpcId", z.Npc },
                    { "Sex", 3 }, { "Lv", npc == null ? 1 : npc.Age }, { "Medal", npc == null ? 0 : npc.Age * 10 }
                };
            }
            return new Dictionary<string, object> { { "ZoneID", z.Id }, { "Star", z.Star }, { "PveWin", z.PveWin }, { "BattleEnemy", enemy } };
        }

        /// <summary>W = {MemberInfo: M, Lead}.</summary>
        private Dictionary<string, object> MemberRecord(Member m)
        {
            Role mr = m.Role;
            int att = MemberAtt(m);
            Dictionary<string, object> info = new Dictionary<string, object>
            {
                { "Id", m.Id }, { "Sex", mr == null ? m.Sex : mr.Sex }, { "Lv", mr == null ? 1 : mr.Lv },
                { "ShowName", mr == null ? m.Name : mr.Name }, { "LeginLv", m.Legion },
                { "TotalCount", mr == null ? 0 : mr.Members.Count }, { "BattleCount", mr == null ? 0 : mr.Members.Values.Count(x => x.Fighting) },
                { "Command", 1 + m.Legion }, { "LeadAtt", att }, { "TotalAtt", att }, { "BattleState", m.Fighting ? 1 : 0 }
            };
            return new Dictionary<string, object> { { "MemberInfo", info }, { "Lead", att } };
        }

        private Dictionary<string, object> MailRecord(Mail m)
        {
            return new Dictionary<string, object>
            {
                { "MailId", m.Id }, { "From", m.From }, { "SendTime", Time(m.Time) }, { "Num", m.Num },
                { "AttrID", m.AttrId }, { "AttrType", m.AttrType }, { "Title", m.Title }, { "Content", m.Content }
            };
        }
    }
}
