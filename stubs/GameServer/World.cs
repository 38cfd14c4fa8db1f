// Stand-in for the game's HTTP server: a plain stand-in that lets the client's jobs run; the real
// server is not rebuilt. World (module 4: WorldMessager): zones, attacks and battle results, tiles,
// dungeon star awards, invasions and territory income.
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
    internal partial class Game
    {
        private Dictionary<string, object> World(Role role, Request r)
        {
            switch (r.Opt)
            {
                case 7: // InitWorld
                {
                    Dictionary<string, object> b = InvadeState(role);
                    b["IntrusionCount"] = role.Zones.Values.Count(z => z.Invaded);
                    b["Zones"] = Zones(role);
                    return b;
                }
                case 1: // UpdateWorld
                    return new Dictionary<string, object> { { "Zones", Zones(role) } };
                case 2: // Update_Node
                    return new Dictionary<string, object> { { "Zone", ZoneRecord(ZoneOf(role, r.Int("Zoneid"))) } };
                case 3: return OpenNode(role, r.Int("Zoneid"), r.Int("Dirction"));
                case 6: return Attack(role, r);
                case 4: return BattleOver(role, r);
                case 8: // CheckInvade
                case 13: // ImmediatilyInvade: gems for the whole minutes left (as MenuTopGroup prices it) bring the invasion on now
                {
                    if (r.Opt == 13)
                    {
                        int cost = InvadeMinuteCost * (int)Math.Floor(Math.Max(0, (role.NextInvade - Now).TotalSeconds) / 60);
                        if (role.Diamond < cost) throw new OpError(Err.Gem);
                        role.Diamond -= cost;
                        role.NextInvade = Now;
                    }
                    List<object> lost = Invade(role);
                    Dictionary<string, object> b = InvadeState(role);
                    b["IntrusionZones"] = lost.Count > 0 ? lost : null;
                    return b;
                }
                case 9: // Refresh_Props
                    return new Dictionary<string, object> { { "Diamond", role.Diamond } };
                case 11: // Draw_Prop: the gems offered buy one prop drawn from the prop config
                {
                    int cost = r.Int("Diamond");
                    if (cost < 0) throw new OpError(Err.Required);
                    if (role.Diamond < cost) throw new OpError(Err.Gem);
                    role.Diamond -= cost;
                    if (cfg.Props.Count > 0) GiveProp(role, cfg.Props[rnd.Next(cfg.Props.Count)].Id, 1);
                    return new Dictionary<string, object> { { "TotalDiamond", role.Diamond } };
                }
                case 12: // GetFBAward: a star reward of a dungeon (MapFB.xml), once
                {
                    int grade = r.Int("MapLv"), star = r.Int("Star");
                    List<Zone> levels = role.Zones.Values.Where(z => { NodeCfg n = cfg.Node(z.Id); return n != null && Config.IsFbLevel(n) && n.Grade == grade; }).ToList();
                    Dictionary<long, int> props;
                    if (levels.Count == 0 || !cfg.FbAwards.TryGetValue(grade + "/" + star, out props)) throw new OpError(Err.IdError);
                    if (levels.Sum(z => z.Star) < star) throw new OpError(Err.Star);
                    List<int> got;
                    if (!role.FbAwards.TryGetValue(grade, out got)) role.FbAwards[grade] = got = new List<int>();
                    if (got.Contains(star)) throw new OpError(Err.Opened);
                    got.Add(star);
                    foreach (KeyValuePair<long, int> p in props) GiveProp(role, p.Key, p.Value);
                    return Body();
                }
                case 14: // CollectResource
                {
                    int total = Accrued(role);
                    role.Coin += total;
                    role.LastCollect = Now;
                    return new Dictionary<string, object> { { "TotalCollection", total }, { "LastCoin", role.Coin } };
                }
                case 15: // CheckResource
                    return new Dictionary<string, object> { { "Total", Accrued(role) } };
            }
            throw new OpError(Err.System);
        }

        private List<object> Zones(Role role) { return role.Zones.Values.Select(z => (object)ZoneRecord(z)).ToList(); }

        private Zone ZoneOf(Role role, int id)
        {
            Zone z;
            if (cfg.Node(id) == null) throw new OpError(Err.IdError);
            if (!role.Zones.TryGetValue(id, out z)) throw new OpError(Err.NotExist);
            return z;
        }

        /// <summary>
        /// Opens a map tile (a node with a rely cost) next to the role's land (a diagonal neighbour,
        /// as the client's TerritoryModel.IsEmptyAround sees it): the stars it needs, and the power
        /// and coins it costs.
        /// </summary>
        private Dictionary<string, object> OpenNode(Role role, int id, int dir)
        {
            NodeCfg n = cfg.Node(id);
            if (n == null) throw new OpError(Err.IdError);
            if (role.Zones.ContainsKey(id)) throw new OpError(Err.Opened);
            if (!n.Tile) throw new OpError(Err.Required);
            if (n.Grade > role.MapLv || !role.Zones.Keys.Any(z => cfg.Node(z).Diagonal(n))) throw new OpError(Err.NodeNotOpen);
            if (TotalStar(role) < n.StarCost) throw new OpError(Err.Star);
            if (role.Power < n.PowerCost) throw new OpError(Err.Power);
            if (role.Coin < n.CoinCost) throw new OpError(Err.Required);
            role.Power -= n.PowerCost;
            role.Coin -= n.CoinCost;
            const int reward = 5;
            role.Diamond += reward;
            role.LastDir = dir;
            Zone z = new Zone { Id = id, Npc = n.Npc, Owned = Config.OwnedAtStart(n) };
            role.Zones[id] = z;
            return new Dictionary<string, object> { { "Zones", ZoneRecord(z) }, { "RewardDiamond", reward }, { "MapLv", role.MapLv }, { "LastPower", role.Power } };
        }

        private Dictionary<string, object> Attack(Role role, Request r)
        {
            int id = r.Int("Zoneid");
            Zone z = ZoneOf(role, id);
            NodeCfg n = cfg.Node(id);
            if (Config.IsFbLevel(n))
            {
                if (!role.Menus.Contains(12)) throw new OpError(Err.NodeNotOpen); // MenuFunctionType.FB
            }
            else if (z.Owned) throw new OpError(Err.Opened);
            else if (n.Type == Config.Freedom && !z.PveWin)
            {
                // As TerritoryModel.UpdateNodesState: of the ordinary nodes not yet won, only the lowest id is open.
                int next = role.Zones.Values.Where(x => !x.PveWin && cfg.Node(x.Id).Type == Config.Freedom).Min(x => x.Id);
                if (next != id) throw new OpError(Err.NodeNotOpen);
            }
            List<KeyValuePair<long, int>> used = new List<KeyValuePair<long, int>>();
            foreach (System.Text.Json.JsonElement p in r.Objects("UsedProps"))
            {
                long pid = Request.Field(p, "Id");
                int num = (int)Request.Field(p, "Num"), have;
                if (num <= 0) continue;
                if (!role.Props.TryGetValue(pid, out have) || have < num) throw new OpError(Err.NotExist);
                used.Add(new KeyValuePair<long, int>(pid, num));
            }
            if (role.Power < AttackPower) throw new OpError(Err.Power);
            role.Power -= AttackPower;
            List<object> usedRecords = new List<object>();
            foreach (KeyValuePair<long, int> u in used)
            {
                usedRecords.Add(new Dictionary<string, object> { { "Id", u.Key }, { "Num", GiveProp(role, u.Key, -u.Value) } });
            }
            role.Battles++;
            role.PendingAttack = id;
            role.BattleBuys = 0;
            if (!Config.IsFbLevel(n)) role.LastNode = id; // the horse stands beside it on the world map
            return new Dictionary<string, object>
            {
                { "Zone", ZoneRecord(z) }, { "TotalBattleCount", role.Battles }, { "LastPower", role.Power },
                { "LastCollected", role.PowerAt }, { "UsedProp", usedRecords.Count > 0 ? usedRecords : null }
            };
        }

        private Dictionary<string, object> BattleOver(Role role, Request r)
        {
            int id = r.Int("Zoneid");
            if (role.PendingAttack == 0) throw new OpError(Err.Required);
            if (role.PendingAttack != id) throw new OpError(Err.OtherZone);
            Zone z = ZoneOf(role, id);
            NodeCfg n = cfg.Node(id);
            role.PendingAttack = 0;
            role.LastDir = r.Int("Direciton");
            role.Score += Math.Max(0, r.Int("Score"));
            int star = Math.Max(0, Math.Min(3, r.Int("Star")));
            bool win = r.Int("IsWin") == 1 && star > 0;
            int addGem = 0, addCoin = 0, addExp = 0, addBot = 0, hitBack = 0;
            if (win)
            {
                bool first = !z.PveWin, wasInvaded = z.Invaded;
                NpcCfg npc = cfg.Npc(z.Npc);
                z.Owned = true;
                z.PveWin = true;
                z.Invaded = false;
                z.Lost = 0;
                z.Star = Math.Max(z.Star, star);
                role.PveWin++;
                addCoin = npc == null ? 10 : npc.Coin;
                addExp = npc == null ? 10 : npc.Exp;
                if (first) addGem = 5;
                if (first && n.Type == Config.Freedom) addBot = (int)AddBot(role).Id; // AddBot: the new recruit, whom the result panel looks up
                if (wasInvaded && !role.Zones.Values.Any(x => x.Invaded)) { hitBack = 2; addGem += 10; role.HitBacks++; }
                bool blockDone = cfg.Nodes.Where(c => c.Type == Config.Freedom && c.Grade == role.MapLv).All(c => role.Zones.TryGetValue(c.Id, out Zone x) && x.PveWin);
                if (n.Type == Config.Freedom && blockDone && cfg.HasMapLevel(role.MapLv + 1))
                {
                    role.MapLv++;
                    AddMapZones(role, role.MapLv);
                }
            }
            else role.PveFail++;
            role.Diamond += addGem;
            role.Coin += addCoin;
            role.Medal += win ? star : 0;
            AddExp(role, addExp);
            return new Dictionary<string, object>
            {
                { "Zoneid", id }, { "AddDiamond", addGem }, { "LastDiamond", role.Diamond }, { "AddCoin", addCoin }, { "LastCoin", role.Coin },
                { "AddBot", addBot }, { "AddExp", addExp }, { "AddMedal", win ? star : 0 }, { "Star", win ? star : 0 },
                { "LastTotalStar", TotalStar(role) }, { "MapLv", role.MapLv }, { "PveWinCount", role.PveWin }, { "PvpWinCount", 0 },
                { "PveFailedCount", role.PveFail }, { "PvpFailedCount", 0 }, { "AllIntrusionHitBack", hitBack }, { "AddProps", null }
            };
        }

        /// <summary>NeedSec and ZoneLosts (the zones held by invaders and the coins each cost).</summary>
        private Dictionary<string, object> InvadeState(Role role)
        {
            List<object> losts = role.Zones.Values.Where(z => z.Invaded).Select(z => (object)new Dictionary<string, object> { { "ZoneId", z.Id }, { "Lost", z.Lost } }).ToList();
            return new Dictionary<string, object> { { "NeedSec", (int)Math.Max(0, Math.Ceiling((role.NextInvade - Now).TotalSeconds)) }, { "ZoneLosts", losts } };
        }

        /// <summary>When the invasion time has come, invaders take the newest won ordinary zone and the coins it yields.</summary>
        private List<object> Invade(Role role)
        {
            List<object> lost = new List<object>();
            if (Now < role.NextInvade) return lost;
            role.NextInvade = Now.AddSeconds(InvadeSec);
            Zone z = role.Zones.Values.Where(x => x.Owned && x.PveWin && cfg.Node(x.Id).Type == Config.Freedom).OrderByDescending(x => x.Id).FirstOrDefault();
            if (z == null) return lost;
            z.Owned = false;
            z.Invaded = true;
            z.Lost = Math.Min(role.Coin, 10 * Math.Max(1, z.Star));
            role.Coin -= z.Lost;
            lost.Add(ZoneRecord(z));
            return lost;
        }

        /// <summary>Territory income: the home city's coins a minute for each owned zone, since the last collection.</summary>
        private int Accrued(Role role)
        {
            int rate = cfg.HomeAt(role.Lv).Income * role.Zones.Values.Count(z => z.Owned);
            return (int)Math.Floor(Math.Max(0, (Now - role.LastCollect).TotalMinutes) * rate);
        }
    }
}
