/*
 * Sends role requests (fetch, create, guide and menu updates, lookups of other players) and
 * applies the replies to the account's own RoleModel. Each public method posts a form under
 * WWWType.Role. LoadedComplete, registered in Init, receives every reply, branches on the echoed
 * RoleCode and raises an IONotifyManager event. Fetch and create replies both pass through
 * UpdateRoleModel, which builds and registers the RoleModel on first use and then overwrites
 * resources, counters, menus, guides and territory state from the role dictionary. Replies about
 * other players go to ZIconController or to the owner's SocityModel rather than to the owner's own
 * fields.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using ZStart.Core.Controller;
using ZStart.Core.Enum;
using SelneRo.IO.Enum;
using SelneRo.IO.Model;
using SelneRo.IO.Manager;

namespace SelneRo.IO.Messager
{
    /// <summary>
    /// 角色相关通讯
    /// </summary>
    public class RoleMessager : BaseMessager
    {
        public RoleMessager(Model.AccountModel model)
            : base(model)
        {

        }

        /// <summary>
        /// One listener serves every WWWType.Role reply, whichever method sent the request.
        /// </summary>
        protected override void Init()
        {
            ZWWWController.AddListener(WWWType.Role, LoadedComplete);
        }
        private void LoadedComplete(HttpStateType type, string mess)
        {
            // A transport failure is forwarded with its HttpStateType, and no role data is
            // touched.
            if (type != HttpStateType.Success)
            {
                IONotifyManager.SendNotify(IONotifyType.OnHttpState, type);
                return;
            }

            Dictionary<string, object> bodyDic;
            int otype = 0;
            int body_type = 0;
            // bodyDic and body_type are only meaningful when CheckResult returns Success.
            ExceptionState ret = CheckResult(mess, out bodyDic, out otype, out body_type);
            if (ret == ExceptionState.Success)
            {
                // info can still be null on a first fetch or create; those two branches work
                // through UpdateRoleModel instead of info.
                Model.RoleModel info = account.owner;
                if (body_type == (int)RoleCode.GetRoleInfo)//进入游戏
                {
                    Dictionary<string, object> role = bodyDic["Role"] as Dictionary<string, object>;
                    // UpdateRoleModel returns true only when account.owner was null and a new role
                    // was created and selected. The first fetch therefore raises OnAccountInit,
                    // and later fetches raise OnRoleUpdate.
                    bool firstEnter = UpdateRoleModel(role);
                    if (firstEnter)
                    {
                        ActorModel master = account.owner.master;

                        IONotifyManager.SendNotify(IONotifyType.OnAccountInit, null);
                    }
                    else
                    {
                        IONotifyManager.SendNotify(IONotifyType.OnRoleUpdate, null);
                    }
                }
                else if (body_type == (int)RoleCode.CreateRole)//角色数据更新
                {
                    Dictionary<string, object> role = bodyDic["Role"] as Dictionary<string, object>;
                    // The creation reply always raises OnAccountInit, whatever UpdateRoleModel
                    // returns.
                    UpdateRoleModel(role);
                    IONotifyManager.SendNotify(IONotifyType.OnAccountInit, null);
                }
                else if (body_type == (int)RoleCode.UpdateGuide)//刷新引导数据
                {
                    // Guide progress is replaced wholesale by the server's list; an absent or
                    // empty list leaves it empty.
                    info.endGuides.Clear();
                    List<object> guides = bodyDic["CompelteGuides"] as List<object>;
                    if (guides != null && guides.Count > 0)
                    {
                        for (int i = 0; i < guides.Count; i++)
                        {
                            info.endGuides.Add(int.Parse(guides[i].ToString()));
                        }
                    }
                }
                else if (body_type == (int)RoleCode.GetOtherAccount)//玩家拓展数据
                {
                    DoOtherAccountComplete(bodyDic);
                }
                else if (body_type == (int)RoleCode.GetOtherRole)//角色拓展数据
                {
                    DoOtherRoleComplete(bodyDic);
                }
                else if (body_type == (int)RoleCode.UpdateMenus)//更新菜单状态
                {
                    List<object> datas = bodyDic["OpenButtons"] as List<object>;
                    // down collects only menus that were not already open. For example, with {1,2}
                    // open and a reply of [2,3], only 3 is added and the notification carries [3].
                    // Nothing is removed here, unlike in UpdateRoleModel, which rebuilds the list.
                    List<MenuFunctionType> down = new List<MenuFunctionType>();
                    if (datas != null && datas.Count > 0)
                    {
                        for (int i = 0; i < datas.Count; i++)
                        {
                            MenuFunctionType m_t = (MenuFunctionType)int.Parse(datas[i].ToString());
                            if (!info.funMenus.Contains(m_t))
                            {
                                info.funMenus.Add(m_t);
                                down.Add(m_t);
                            }
                        }
                    }
                    // Territory node state is refreshed on every menu reply, keyed on whether FB
                    // is open, even when nothing new was added.
                    info.territory.UpdateNodesState(info.funMenus.Contains(MenuFunctionType.FB));
                    if (down.Count > 0) IONotifyManager.SendNotify(IONotifyType.OnMenuUpdate, down);
                }
            }
            else
            {
                // The two role-existence errors get their own events so callers can route to
                // creation or report a duplicate; every other error is sent as its integer code.
                if (ret == ExceptionState.Role_Need_Create)
                    IONotifyManager.SendNotify(IONotifyType.OnRoleNotExit, null);
                else if (ret == ExceptionState.Role_Exisited)
                    IONotifyManager.SendNotify(IONotifyType.OnRoleExited, null);
                else
                    IONotifyManager.SendNotify(IONotifyType.OnOptionException, (int)ret);
            }
        }
        /// <summary>
        /// 处理玩家拓展信息数据
        /// </summary>
        private void DoOtherAccountComplete(Dictionary<string, object> bodyDic)
        {
            // Without an Info list nothing is stored and no event fires.
            List<object> array = bodyDic["Info"] as List<object>;
            if (array != null)
            {
                for (int i = 0; i < array.Count; i++)
                {
                    Dictionary<string, object> one = array[i] as Dictionary<string, object>;
                    string uid = one["ID"].ToString();
                    string nick = one["ShowName"].ToString();
                    // HeadPortrait is an optional list of numbers copied into a byte array;
                    // byte.Parse throws for any value outside 0 to 255, and a missing list passes
                    // null bytes on.
                    List<object> aone = one["HeadPortrait"] as List<object>;
                    byte[] bytes = null;
                    if (aone != null)
                    {
                        bytes = new byte[aone.Count];
                        for (int q = 0; q < aone.Count; q++)
                        {
                            bytes[q] = byte.Parse(aone[q].ToString());
                        }
                    }
                    ZIconController.Instance.AddOtherInfo(uid, nick, bytes);
                    // OnIconUpdate fires per player with the ID parsed as long, so IDs must be
                    // numeric; OnAccountsUpdate fires once after the whole list.
                    IONotifyManager.SendNotify(IONotifyType.OnIconUpdate, long.Parse(uid));
                }
                IONotifyManager.SendNotify(IONotifyType.OnAccountsUpdate, null);
            }
        }
        /// <summary>
        /// 处理角色拓展信息数据
        /// </summary>
        /// <param name="bodyDic"></param>
        private void DoOtherRoleComplete(Dictionary<string, object> bodyDic)
        {
            List<object> array = bodyDic["Info"] as List<object>;
            if (array != null)
            {
                // Requires account.owner to exist, since each parsed player is added to its
                // SocityModel.
                SocityModel s = account.owner.socity;
                for (int i = 0; i < array.Count; i++)
                {
                    PlayerModel action = new PlayerModel();
                    Dictionary<string, object> one = array[i] as Dictionary<string, object>;
                    action.ID = long.Parse(one["Id"].ToString());
                    action.UID = action.ID.ToString();
                    // An entry without a nested Info dictionary becomes a PlayerModel with only
                    // its ID set and isGame false. Otherwise every listed stat key must be present
                    // and integer, or parsing throws.
                    Dictionary<string, object> test = one["Info"] as Dictionary<string, object>;
                    if (test != null)
                    {
                        action.isGame = true;
                        action.grade = int.Parse(test["Lv"].ToString());
                        action.vip = int.Parse(test["VipLv"].ToString());

                        action.members = int.Parse(test["MemberCount"].ToString());
                        action.nodeNumber = int.Parse(test["ZoneCount"].ToString());
                        action.win = int.Parse(test["TotalWin"].ToString());
                        action.star = int.Parse(test["TotalStar"].ToString());
                        action.score = int.Parse(test["TotalScore"].ToString());

                        action.childAttack = int.Parse(test["LegionAttack"].ToString());
                        action.attack = int.Parse(test["Attack"].ToString());
                        action.AddAttribute(AttributeType.CEX_DFS, int.Parse(test["Def"].ToString()));
                        action.AddAttribute(AttributeType.CBS_HP, int.Parse(test["Hp"].ToString()));

                        List<object> nodes = test["Zone"] as List<object>;
                        if (nodes != null)
                        {
                            for (int e = 0; e < nodes.Count; e++)
                            {
                                // Each zone number in Zone is added as a node the player holds.
                                action.AddNode(int.Parse(nodes[e].ToString()));
                            }
                        }
                    }
                    else
                    {
                        action.isGame = false;
                    }
                    s.AddPlayer(action);
                }
                // OnRolesUpdate fires once, after every player has been added.
                IONotifyManager.SendNotify(IONotifyType.OnRolesUpdate, null);
            }
        }

        /// <summary>
        /// Copies a server role dictionary onto account.owner, creating it first when absent. It
        /// returns whether it created the role, which also suppresses the level-up and
        /// territory-upgrade flags on that first pass.
        /// </summary>
        private bool UpdateRoleModel(Dictionary<string, object> roleDic)
        {
            RoleModel role = account.owner;
            ActorModel master = null;
            bool createModel = false;
            // First call: builds the RoleModel and its master ActorModel from Id, ShowName, Code
            // and Sex, names the account "x-" plus the role ID, then adds and selects the role on
            // the account. Later calls reuse the existing master.
            if (role == null)
            {
                createModel = true;

                role = new RoleModel();

                master = new ActorModel();
                role.ID = long.Parse(roleDic["Id"].ToString());
                role.UID = role.ID.ToString();
                role.SetName(roleDic["ShowName"].ToString());

                master.roleType = RoleType.Role;
                master.name = roleDic["ShowName"].ToString();
                master.SetTemplate(null);

                role.myCode = roleDic["Code"].ToString();

                master.isBattlte = true;

                role.AddActor(master);

                role.sex = int.Parse(roleDic["Sex"].ToString());
                master.ID = role.ID; master.UID = role.UID;

                account.name = "x-" + role.ID;
                account.AddMineRole(role);
                account.SelectMineRole(role.UID);
            }
            else
            {
                master = role.master;
            }
            // The previous grade is saved before Lv overwrites it, so a level-up can be detected
            // further down.
            int grade = role.grade;

            //获取菜单
            role.funMenus.Clear();
            // Menus are rebuilt from scratch, but territory node state is refreshed only when the
            // reply lists at least one menu.
            List<object> menus = roleDic["OpenButtons"] as List<object>;
            if (menus != null && menus.Count > 0)
            {
                for (int i = 0; i < menus.Count; i++)
                {
                    MenuFunctionType m_t = (MenuFunctionType)int.Parse(menus[i].ToString());
                    role.funMenus.Add(m_t);
                }
                role.territory.UpdateNodesState(role.funMenus.Contains(MenuFunctionType.FB)); 
            }
            //获取引导
            role.endGuides.Clear();
            // Guides are read from CompleteGuides and replace any earlier list.
            List<object> guides = roleDic["CompleteGuides"] as List<object>;
            if (guides != null && guides.Count > 0)
            {
                for (int i = 0; i < guides.Count; i++)
                {
                    role.endGuides.Add(int.Parse(guides[i].ToString()));
                }
            }
            //获取领地奖励
            List<object> awards = roleDic["RangeInfo"] as List<object>;
            // Awards are keyed by MapLv, each holding the award IDs received at that level; areas
            // without a RecivedAward list are skipped.
            role.territory.receivedAwards.Clear();
            if (awards != null && awards.Count > 0)
            {
                for (int i = 0; i < awards.Count; i++)
                {
                    List<int> ids = new List<int>();
                    Dictionary<string, object> area = awards[i] as Dictionary<string, object>;
                    List<object> a_d = area["RecivedAward"] as List<object>;
                    if (a_d != null)
                    {
                        int m_k = int.Parse(area["MapLv"].ToString());
                        for (int j = 0; j < a_d.Count; j++)
                        {
                            ids.Add(int.Parse(a_d[j].ToString()));
                        }
                        role.territory.receivedAwards.Add(m_k, ids);
                    }
                }
            }
            //剩余资源数
            role.gem.basic = int.Parse(roleDic["Diamond"].ToString());
            // Every basic/increment pair here takes the server value as basic and resets increment
            // to 0, for gem, coin, honor, energy and power alike.
            role.gem.increment = 0;
            role.gcoin.basic = int.Parse(roleDic["Coin"].ToString());
            role.gcoin.increment = 0;

            role.grade = int.Parse(roleDic["Lv"].ToString());
            role.honor.basic = int.Parse(roleDic["Medal"].ToString());
            role.honor.increment = 0;

            master.exp = int.Parse(roleDic["Exp"].ToString());

            role.parent = int.Parse(roleDic["ParentId"].ToString());
            role.allInviters = int.Parse(roleDic["TotalInvition"].ToString());
            role.newInviters = int.Parse(roleDic["WillRewardInvition"].ToString());
            role.hadAward = int.Parse(roleDic["TotalRewardInvition"].ToString());


            role.territory.battleCount = int.Parse(roleDic["TotalBattleCount"].ToString());
            role.territory.pveWinCount = int.Parse(roleDic["PveWinCount"].ToString());
            role.territory.pvpWinCount = int.Parse(roleDic["PvpWinCount"].ToString());

            role.territory.pveFailedCount = int.Parse(roleDic["PveFailedCount"].ToString());
            role.territory.pvpFailedCount = int.Parse(roleDic["PvpFailedCount"].ToString());

            // energy is filled from TotalStar and power from EnergyValue, with LastEnergyCollect
            // stored in power.up.
            role.energy.basic = int.Parse(roleDic["TotalStar"].ToString());
            role.energy.increment = 0; 
            role.power.basic = int.Parse(roleDic["EnergyValue"].ToString());
            role.power.increment = 0;
            role.power.up = int.Parse(roleDic["LastEnergyCollect"].ToString());
            role.territory.totalScore = int.Parse(roleDic["TotalScore"].ToString());
            int mgrade = int.Parse(roleDic["MapLv"].ToString());
            // A rise in territory level sets isUpgrade only on an existing role. For example, a
            // stored 2 and a MapLv of 3 gives grade 3 with isUpgrade. On creation, or when MapLv
            // is equal or lower, the grade is simply assigned.
            if (role.territory.grade < mgrade && !createModel)
            {
                role.territory.grade = mgrade;
                role.territory.isUpgrade = true;
            }
            else role.territory.grade = mgrade;

            role.territory.lastAttackNode = int.Parse(roleDic["LastAttackNode"].ToString());
            // A positive LastAttackDirection makes leftDirection false; zero or a negative value
            // makes it true.
            role.territory.leftDirection = int.Parse(roleDic["LastAttackDirection"].ToString()) > 0 ? false : true;
            // A level-up is reported only for an existing role whose Lv rose. Going from 3 to 4
            // sets isUpgrade and sends OnRoleUpgrade with 4, while going from 0 to 1 sends the
            // event without setting isUpgrade.
            if (role.grade > grade && !createModel)
            {
                if (role.grade > 1) role.isUpgrade = true;
                IONotifyManager.SendNotify(IONotifyType.OnRoleUpgrade, role.grade);
            }
            // giftMembers is replaced only when GiftMember is present; otherwise the previous list
            // stays.
            List<object> gifts = roleDic["GiftMember"] as List<object>;
            if (gifts != null)
            {
                role.giftMembers.Clear();
                for (int i = 0; i < gifts.Count; i++)
                {
                    role.giftMembers.Add(long.Parse(gifts[i].ToString()));
                }
            }
            return createModel;
        }

        /// <summary>
        /// 获取角色数据
        /// </summary>
        public void GetRoleInfo()
        {
            if (!CheckNetwork())return;
            // Fetches and creations show the loading indicator until the reply arrives.
            ZLoadingController.Instance.loading = true;

            WWWForm form = CreatePostForm(ModuleCode.Role, (int)RoleCode.GetRoleInfo, null);
            // The URL joins the module code and the RoleCode member name with an underscore.
            string url = ModuleCode.Role + "_" + RoleCode.GetRoleInfo;
            ZWWWController.Load(url, WWWType.Role, IOContext.HTTP_SERVER_OPTION, form);
        }
        /// <summary>
        /// 刚创建角色
        /// </summary>
        public void CreateRole(string nick,int sex)
        {
            if (!CheckNetwork()) return;
            ZLoadingController.Instance.loading = true;

            Dictionary<string, object> dic = new Dictionary<string, object>();
            dic.Add("ShowName", nick);
            dic.Add("Sex", sex);
            WWWForm form = CreatePostForm(ModuleCode.Role, (int)RoleCode.CreateRole,dic);
            string url = ModuleCode.Role + "_" + RoleCode.CreateRole;
            ZWWWController.Load(url, WWWType.Role, IOContext.HTTP_SERVER_OPTION, form);
        }
        /// <summary>
        /// 完成引导
        /// </summary>
        public void UpdateGuide(int phase)
        {
            // The phase is recorded locally before the request goes out, so repeated calls for the
            // same phase return early. If the network check fails nothing is recorded, and the
            // call can be repeated.
            if (account.owner.endGuides.Contains(phase)) return;

            if (!CheckNetwork()) return;
            account.owner.endGuides.Add(phase);

            Dictionary<string, object> dic = new Dictionary<string, object>();
            dic.Add("GuideID", phase);

            WWWForm form = CreatePostForm(ModuleCode.Role, (int)RoleCode.UpdateGuide, dic);
            string url = ModuleCode.Role + "_" + RoleCode.UpdateGuide;
            ZWWWController.Load(url, WWWType.Role, IOContext.HTTP_SERVER_OPTION, form);
        }
        /// <summary>
        /// 更新菜单
        /// </summary>
        public void UpdateMenus(int[] menus)
        {
            if (!CheckNetwork()) return;

            Dictionary<string, object> dic = new Dictionary<string, object>();
            dic.Add("ButtonID", menus);
            // A non-empty menu list calls CloseAutoNext on the territory before sending; the reply
            // is handled by the UpdateMenus branch of LoadedComplete.
            if (menus != null && menus.Length != 0) account.owner.territory.CloseAutoNext();

            WWWForm form = CreatePostForm(ModuleCode.Role, (int)RoleCode.UpdateMenus, dic);
            string url = ModuleCode.Role + "_" + RoleCode.UpdateMenus;
            ZWWWController.Load(url, WWWType.Role, IOContext.HTTP_SERVER_OPTION, form);
        }
        /// <summary>
        /// 拉去拓展的其他玩家信息
        /// </summary>
        public void GetOtherAccount(long[] array)
        {
            if (!CheckNetwork()) return;
            ZLoadingController.Instance.loading = true;

            Dictionary<string, object> dic = new Dictionary<string, object>();
            // The ID array is sent under Id; the reply is routed to DoOtherAccountComplete.
            dic.Add("Id", array);
            WWWForm form = CreatePostForm(ModuleCode.Role, (int)RoleCode.GetOtherAccount, dic);
            string url = ModuleCode.Role + "_" + RoleCode.GetOtherAccount;
            ZWWWController.Load(url, WWWType.Role, IOContext.HTTP_SERVER_OPTION, form);
        }
        /// <summary>
        /// 拉去拓展的角色信息
        /// </summary>
        public void GetOtherRole(long[] array)
        {
            if (!CheckNetwork()) return;
            ZLoadingController.Instance.loading = true;

            Dictionary<string, object> dic = new Dictionary<string, object>();
            // Uses the same Id key as GetOtherAccount and differs only in RoleCode; the reply is
            // routed to DoOtherRoleComplete.
            dic.Add("Id", array);
            WWWForm form = CreatePostForm(ModuleCode.Role, (int)RoleCode.GetOtherRole, dic);
            string url = ModuleCode.Role + "_" + RoleCode.GetOtherRole;
            ZWWWController.Load(url, WWWType.Role, IOContext.HTTP_SERVER_OPTION, form);
        }

        /// <summary>
        /// 登录成功
        /// </summary>
        public void LoginReady()
        {
            if (!CheckNetwork()) return;
        }
    }
}
