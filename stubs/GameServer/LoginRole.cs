// Stand-in for the game's HTTP server: a plain stand-in that lets the client's jobs run; the real
// server is not rebuilt. Login (module 2: LoginMessager) and Role (module 3: RoleMessager).
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
    internal partial class Game
    {
        /// <summary>Where issued phone codes are told (the Server prints them).</summary>
        public Action<string> Log = s => { };

        private Dictionary<string, object> Login(Request r)
        {
            Account acc;
            switch (r.Opt)
            {
                case 2: // IdentifyLogin
                    return IdLogin(byDevice, r.Str("Deviceid"));
                case 3: // AccountLogin: Account = phone, Pass = MD5 hex as sent
                    if (!byPhone.TryGetValue(r.Str("Account"), out acc)) throw new OpError(Err.NoAccount);
                    if (acc.Pass != r.Str("Pass")) throw new OpError(Err.LoginFailed);
                    return NewSession(acc);
                case 10: // Platform
                    return IdLogin(byThird, r.Str("ThirdID"));
                case 5: // BindAccount: the device's account gets the phone and password
                {
                    string phone = r.Str("Account"), invite = r.Str("InviteCode").Trim();
                    if (byPhone.ContainsKey(phone)) throw new OpError(Err.PhoneExists);
                    if (PhoneCode(phone) != r.Str("PhoneCode").Trim()) throw new OpError(Err.PhoneCode);
                    Role parent = invite.Length > 0 ? FindByCode(invite) : null;
                    if (phone.Length == 0 || r.Str("Pass").Length == 0 || (invite.Length > 0 && parent == null)) throw new OpError(Err.BindFailed);
                    string device = r.Str("Deviceid");
                    if (device.Length == 0 || !byDevice.TryGetValue(device, out acc))
                    {
                        acc = new Account();
                        if (device.Length > 0) byDevice[device] = acc;
                    }
                    if (acc.Phone != null) throw new OpError(Err.BindFailed);
                    acc.Phone = phone;
                    acc.Pass = r.Str("Pass");
                    byPhone[phone] = acc;
                    phoneCodes.Remove(phone);
                    if (parent != null)
                    {
                        if (acc.Role == null) acc.PendingInvite = invite;
                        else if (acc.Role.ParentId == 0 && parent != acc.Role) BindParent(acc.Role, parent);
                    }
                    return Body();
                }
                case 6: // GetPhoneCode
                {
                    string phone = r.Str("Phone").Trim();
                    if (phone.Length < 5 || !phone.All(char.IsDigit)) throw new OpError(Err.PhoneError);
                    string code = rnd.Next(0, 1000000).ToString("D6");
                    phoneCodes[phone] = code;
                    Log("SMS to " + phone + ": " + code);
                    return Body();
                }
                case 7: // CheckPhone: success means the phone is registered
                    if (!byPhone.ContainsKey(r.Str("Phone"))) throw new OpError(Err.NoAccount);
                    return Body();
                case 8: // ChangePasswords
                    if (!byPhone.TryGetValue(r.Str("Phone"), out acc)) throw new OpError(Err.NoAccount);
                    if (acc.Pass != r.Str("OldPass")) throw new OpError(Err.ChangePsw);
                    acc.Pass = r.Str("NewPass");
                    return Body();
                case 9: // ResetPassswords
                {
                    string phone = r.Str("Phone");
                    if (!byPhone.TryGetValue(phone, out acc)) throw new OpError(Err.NoAccount);
                    if (PhoneCode(phone) != r.Str("PhoneCode").Trim()) throw new OpError(Err.ResetPsw);
                    acc.Pass = r.Str("NewPass");
                    phoneCodes.Remove(phone);
                    return Body();
                }
            }
            throw new OpError(Err.System);
        }

        /// <summary>A session for the account of a device or platform id, made at the id's first login.</summary>
        private Dictionary<string, object> IdLogin(Dictionary<string, Account> byId, string id)
        {
            Account acc;
            if (id.Length == 0) throw new OpError(Err.NoAccount);
            if (!byId.TryGetValue(id, out acc)) byId[id] = acc = new Account();
            return NewSession(acc);
        }

        /// <summary>A fresh session token; the account's older sessions end.</summary>
        private Dictionary<string, object> NewSession(Account acc)
        {
            foreach (string old in sessions.Where(kv => kv.Value == acc).Select(kv => kv.Key).ToList()) sessions.Remove(old);
            string token = Guid.NewGuid().ToString("N");
            sessions[token] = acc;
            return new Dictionary<string, object> { { "Cookies", token } };
        }

        private Dictionary<string, object> RoleOp(Role role, Request r)
        {
            switch (r.Opt)
            {
                case 1: // GetRoleInfo
                    return new Dictionary<string, object> { { "Role", RoleRecord(role) } };
                case 4: // UpdateGuide
                    if (!role.Guides.Contains(r.Int("GuideID"))) role.Guides.Add(r.Int("GuideID"));
                    return new Dictionary<string, object> { { "CompelteGuides", role.Guides.ToList() } };
                case 10: // UpdateMenus
                    foreach (long m in r.Longs("ButtonID")) if (!role.Menus.Contains((int)m)) role.Menus.Add((int)m);
                    return new Dictionary<string, object> { { "OpenButtons", role.Menus.ToList() } };
                case 6: // GetOtherAccount
                {
                    List<object> info = new List<object>();
                    foreach (long id in r.Longs("Id"))
                    {
                        Role o;
                        if (roles.TryGetValue(id, out o)) info.Add(new Dictionary<string, object> { { "ID", o.Id }, { "ShowName", o.Name }, { "HeadPortrait", null } });
                    }
                    return new Dictionary<string, object> { { "Info", info } };
                }
                case 9: // GetOtherRole: an id that is no role (a recruit) gets Info null
                {
                    List<object> info = new List<object>();
                    foreach (long id in r.Longs("Id"))
                    {
                        Role o;
                        object detail = null;
                        if (roles.TryGetValue(id, out o))
                        {
                            HomeCfg home = cfg.HomeAt(o.Lv);
                            detail = new Dictionary<string, object>
                            {
                                { "Lv", o.Lv }, { "VipLv", o.Vip }, { "MemberCount", o.Members.Count }, { "ZoneCount", o.Zones.Values.Count(z => z.Owned) },
                                { "TotalWin", o.PveWin }, { "TotalStar", TotalStar(o) }, { "TotalScore", o.Score },
                                { "LegionAttack", TotalAtt(o) - LeadAtt(o) }, { "Attack", TotalAtt(o) }, { "Def", home.Defence }, { "Hp", home.Hp },
                                { "Zone", o.Zones.Values.Where(z => z.Owned).Select(z => z.Id).ToList() }
                            };
                        }
                        info.Add(new Dictionary<string, object> { { "Id", id }, { "Info", detail } });
                    }
                    return new Dictionary<string, object> { { "Info", info } };
                }
            }
            throw new OpError(Err.System);
        }

        private Role CreateRole(Account acc, string name, int sex)
        {
            if (acc.Role != null) throw new OpError(Err.RoleExists);
            if (name.Length == 0) throw new OpError(Err.Required);
            if (roles.Values.Any(x => string.Equals(x.Name, name, StringComparison.OrdinalIgnoreCase))) throw new OpError(Err.RoleExists);
            DateTime now = Now;
            Role role = new Role
            {
                Id = nextRoleId++, Account = acc, Name = name, Sex = sex, Diamond = 50, Coin = 200, Power = cfg.PowerMax,
                PowerAt = Unix(now), LastCollect = now, NextInvade = now.AddSeconds(InvadeSec), GiftDay = now.Date
            };
            role.Code = InviteCode(role.Id);
            AddMapZones(role, 0);
            AddBot(role);
            AddBot(role);
            roles[role.Id] = role;
            acc.Role = role;
            AddMail(role, true, 0, Attr.Diamond, 50, 0, "Welcome", "Welcome, " + name + "! A gift of gems for your first steps.");
            Role parent = FindByCode(acc.PendingInvite);
            if (parent != null && parent != role) BindParent(role, parent);
            acc.PendingInvite = "";
            return role;
        }

        /// <summary>A 5-character code (InviteBindWindow sends codes of up to 5 characters as invite codes).</summary>
        private static string InviteCode(long id)
        {
            const string digits = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ";
            long v = id * 1103 % 60466176; // 36^5; 1103 is prime, so distinct ids give distinct codes
            char[] c = new char[5];
            for (int i = 4; i >= 0; i--) { c[i] = digits[(int)(v % 36)]; v /= 36; }
            return new string(c);
        }

        /// <summary>
        /// The zones a role sees at a map level: the block's nodes that need no opening (a rely cost),
        /// and, once, every dungeon node, its gate and its levels (locked by the client until the FB menu opens).
        /// </summary>
        private void AddMapZones(Role role, int grade)
        {
            foreach (NodeCfg n in cfg.Nodes)
                if (!role.Zones.ContainsKey(n.Id) && ((n.Grade == grade && !n.Tile && n.Type != Config.FB) || (grade == 0 && n.Type == Config.FB)))
                    role.Zones[n.Id] = new Zone { Id = n.Id, Npc = n.Npc, Owned = Config.OwnedAtStart(n) };
        }
    }
}
