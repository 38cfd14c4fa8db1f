// Stand-in for the game's HTTP server: a plain stand-in that lets the client's jobs run; the real
// server is not rebuilt. This file reads the same Data/Config/*.xml files that the client parses
// (SelneRo/XMLParserUtil.cs), taking from each only what the server side needs.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace GameServer
{
    internal class NodeCfg
    {
        public int Id, Type, Npc, Grade, Row, Column, StarCost, PowerCost, CoinCost;
        public bool Tile;

        /// <summary>Whether the other node stands on one of this node's four diagonal neighbours.</summary>
        public bool Diagonal(NodeCfg o) { return Math.Abs(o.Row - Row) == 1 && Math.Abs(o.Column - Column) == 1; }
    }
    internal class NpcCfg { public int Id, Age, Exp, Coin; public string Name; }
    internal class PropCfg { public int Id, Diamond, Power, Coin; }
    internal class StoreCfg { public int Id, Price, Gain, Prop, PriceType; }
    internal class CorpsUpCfg { public int Grade, BuildGrade, Coin, Attack; }
    internal class MissionCfg { public int Id, Pre, Coin, Diamond, Power, Exp; public Dictionary<int, int> Conditions = new Dictionary<int, int>(), Props = new Dictionary<int, int>(); }
    internal class VipCfg { public int Grade, Gem, Slot, CostMoney; public double ActiveSon, ActiveGrandson; }
    internal class HomeCfg { public int Grade, Exp, Slot, Attack, Hp, Defence, Income; }

    /// <summary>The world, NPCs, props, prices, corps-up costs, missions, VIP levels and home city levels.</summary>
    internal class Config
    {
        /// <summary>WorldNodeType values (003 Enum.cs) that the server tells apart.</summary>
        public const int Freedom = 6, FB = 8;

        public List<NodeCfg> Nodes = new List<NodeCfg>();
        public List<NpcCfg> Npcs = new List<NpcCfg>();
        public List<PropCfg> Props = new List<PropCfg>();
        public List<StoreCfg> Store = new List<StoreCfg>();
        public List<CorpsUpCfg> CorpsUp = new List<CorpsUpCfg>();
        public List<MissionCfg> Missions = new List<MissionCfg>();
        public List<VipCfg> Vips = new List<VipCfg>();
        public List<HomeCfg> Home = new List<HomeCfg>();
        /// <summary>GameConfig.xml: the most power a role holds, and the gems one point of it costs.</summary>
        public int PowerMax;
        public double PowerGem;
        /// <summary>GameConfig.xml: the gems for binding an inviter's code, and for each invitee (as InviteBindWindow shows them).</summary>
        public int CodeAward, InviteAward;
        /// <summary>MapFB.xml: a dungeon's star rewards, by "grade/star": the props and their numbers.</summary>
        public Dictionary<string, Dictionary<long, int>> FbAwards = new Dictionary<string, Dictionary<long, int>>();

        public Config(string dataDir)
        {
            string dir = Path.Combine(dataDir ?? "Data", "Config");
            XElement world = Load(dir, "World");
            if (world != null)
                foreach (XElement block in world.Elements("block"))
                    foreach (XElement n in block.Elements("node"))
                    {
                        XElement rely = n.Element("rely");
                        // A slot such as "E5": the column's letters (as PropUtil.StringToSlot counts them), then the row;
                        // "0" (a dungeon level) has no place on the map.
                        string slot = ((string)n.Attribute("slot") ?? "0").ToUpperInvariant();
                        int letters = slot.TakeWhile(char.IsLetter).Count();
                        Nodes.Add(new NodeCfg { Row = int.Parse(slot.Substring(letters)), Column = letters == 0 ? 0 : (letters - 1) * 26 + slot[letters - 1] - 'A' + 1, Id = I(n, "id"), Type = I(n, "type"), Npc = I(n, "npc"), Grade = I(block, "grade"), Tile = rely != null, StarCost = I(rely, "cp"), PowerCost = I(rely, "proficient"), CoinCost = I(rely, "gcoin") });
                    }
            XElement npc = Load(dir, "NPC");
            if (npc != null)
                foreach (XElement n in npc.Elements("npc"))
                    foreach (XElement up in n.Elements("up"))
                    {
                        XElement b = up.Element("base");
                        Npcs.Add(new NpcCfg { Id = I(up, "id"), Age = I(up, "age"), Name = (string)n.Attribute("name") ?? "", Exp = I(b, "exp"), Coin = I(b, "gcoin") });
                    }
            XElement prop = Load(dir, "Prop");
            if (prop != null)
                foreach (XElement a in prop.Elements("advanced"))
                    Props.Add(new PropCfg { Id = I(a, "id"), Diamond = I(a, "diamond"), Power = I(a, "power"), Coin = I(a, "gcoin") });
            XElement store = Load(dir, "Store");
            if (store != null)
                foreach (XElement s in store.Elements("item"))
                    Store.Add(new StoreCfg { Id = I(s, "id"), Price = I(s, "price_now"), Gain = I(s, "gain_count"), Prop = I(s, "prop"), PriceType = I(s, "price_type") });
            XElement corps = Load(dir, "CorpsUp");
            if (corps != null)
                foreach (XElement c in corps.Elements("item"))
                    CorpsUp.Add(new CorpsUpCfg { Grade = I(c, "grade"), BuildGrade = I(c, "build_grade"), Coin = I(c.Element("rely"), "gcoin"), Attack = I(c.Element("effect"), "attacka") });
            XElement mission = Load(dir, "Mission");
            if (mission != null)
                foreach (XElement m in mission.Elements("mission"))
                {
                    XElement aw = m.Element("awards");
                    MissionCfg cfg = new MissionCfg { Id = I(m, "id"), Pre = I(m, "pre"), Coin = I(aw, "fanscoin"), Diamond = I(aw, "diamond"), Power = I(aw, "power"), Exp = I(aw, "exp") };
                    XElement conds = m.Element("conditions");
                    if (conds != null) foreach (XElement c in conds.Elements("condition")) cfg.Conditions[I(c, "type")] = I(c, "value");
                    if (aw != null) foreach (XElement p in aw.Elements("prop")) cfg.Props[I(p, "id")] = I(p, "number");
                    Missions.Add(cfg);
                }
            XElement vip = Load(dir, "VIP");
            if (vip != null)
                foreach (XElement v in vip.Elements("vip"))
                    Vips.Add(new VipCfg { Grade = I(v, "grade"), Gem = I(v, "gain_gem"), Slot = I(v, "gain_slot"), CostMoney = I(v, "cost_money"), ActiveSon = D(v, "active_son"), ActiveGrandson = D(v, "active_grandson") });
            XElement game = Load(dir, "GameConfig");
            if (game != null)
                foreach (XElement item in game.Elements("item"))
                {
                    if ((string)item.Attribute("type") == "Power_Max") PowerMax = I(item, "value");
                    else if ((string)item.Attribute("type") == "Power_Gem") PowerGem = D(item, "value");
                    else if ((string)item.Attribute("type") == "Corps_Code_Award") CodeAward = I(item, "value");
                    else if ((string)item.Attribute("type") == "Corps_Commission_Player") InviteAward = I(item, "value");
                }
            XElement fb = Load(dir, "MapFB");
            if (fb != null)
                foreach (XElement map in fb.Elements("map"))
                    foreach (XElement award in map.Elements("award"))
                        FbAwards[I(map, "grade") + "/" + I(award, "star")] = ((string)award.Attribute("props") ?? "").Split(';', StringSplitOptions.RemoveEmptyEntries)
                            .Select(pair => pair.Split(',')).ToDictionary(pair => long.Parse(pair[0]), pair => int.Parse(pair[1]));
            XElement home = Load(dir, "HomeCity");
            if (home != null)
                foreach (XElement u in home.Elements("up"))
                    Home.Add(new HomeCfg { Grade = I(u, "grade"), Exp = I(u, "exp"), Slot = I(u, "slot"), Attack = I(u, "attack"), Hp = I(u, "hp"), Defence = I(u, "defence"), Income = I(u, "territory_gcoin") });
        }

        private static XElement Load(string dir, string name)
        {
            string path = Path.Combine(dir, name + ".xml");
            if (File.Exists(path)) return XDocument.Load(path).Root;
            Console.WriteLine("GameServer: config file missing: " + path);
            return null;
        }

        private static int I(XElement e, string name)
        {
            string s = e == null ? null : (string)e.Attribute(name);
            return string.IsNullOrEmpty(s) ? 0 : (int)double.Parse(s, CultureInfo.InvariantCulture);
        }

        private static double D(XElement e, string name)
        {
            string s = (string)e.Attribute(name);
            return string.IsNullOrEmpty(s) ? 0 : double.Parse(s, CultureInfo.InvariantCulture);
        }

        public NodeCfg Node(int id) { return Nodes.FirstOrDefault(n => n.Id == id); }
        public NpcCfg Npc(int id) { return Npcs.FirstOrDefault(n => n.Id == id); }
        public PropCfg Prop(long id) { return Props.FirstOrDefault(p => p.Id == id); }
        public StoreCfg StoreItem(long id) { return Store.FirstOrDefault(s => s.Id == id); }
        public CorpsUpCfg Up(int grade) { return CorpsUp.FirstOrDefault(c => c.Grade == grade); }
        public MissionCfg Mission(int id) { return Missions.FirstOrDefault(m => m.Id == id); }
        public VipCfg Vip(int grade) { return Vips.FirstOrDefault(v => v.Grade == grade); }

        /// <summary>The home city row of a role level; past the last row, the last row.</summary>
        public HomeCfg HomeAt(int grade)
        {
            HomeCfg best = null;
            foreach (HomeCfg h in Home) if (h.Grade <= grade && (best == null || h.Grade > best.Grade)) best = h;
            return best ?? new HomeCfg { Grade = grade, Slot = 1, Attack = 10 };
        }

        /// <summary>A node that a role holds from the start: npc 0 (home city, corps reserve, dungeon gate).</summary>
        public static bool OwnedAtStart(NodeCfg n) { return n.Npc <= 0; }

        /// <summary>A dungeon level: an FB node held by an NPC; it may be fought again for more stars.</summary>
        public static bool IsFbLevel(NodeCfg n) { return n.Type == FB && n.Npc > 0; }

        /// <summary>Map levels are the blocks that hold ordinary (Freedom) nodes.</summary>
        public bool HasMapLevel(int grade) { return Nodes.Any(n => n.Grade == grade && n.Type == Freedom); }
    }
}
