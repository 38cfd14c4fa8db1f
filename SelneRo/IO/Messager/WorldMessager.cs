/*
 * Sends world and territory requests to the JAVA HTTP server and applies the replies to the
 * account's owner model. Each public request method checks the network, turns on the loading
 * indicator, builds a post form from ModuleCode.World and a WorldCode, and loads it under a key
 * joining module and code with an underscore. Init registers LoadedComplete as the listener for
 * that server type. LoadedComplete dispatches each successful reply on its code to a Do*Complete
 * handler or an inline branch. These handlers parse the body dictionary, update gem, gcoin, power,
 * territory and pack state, then raise IONotifyManager notifications. CreateNode is the shared
 * parser for zone dictionaries.
 */
using System;
using System.Collections.Generic;
using ZStart.Core.Controller;
using ZStart.Core.Enum;
using ZStart.Core.Model;
using ZStart.Core.Util;
using SelneRo.IO.Enum;
using SelneRo.IO.Manager;
using SelneRo.IO.Model;
using UnityEngine;

namespace SelneRo.IO.Messager
{
    public class WorldMessager : BaseMessager
    {
        /// <summary>
        /// The account model goes to BaseMessager; every handler below reads and writes it through
        /// account.owner.
        /// </summary>
        public WorldMessager(AccountModel model) : base(model)
        {
        }

        protected override void Init()
        {
            // All replies from the JAVA server type arrive in LoadedComplete, whichever request
            // method sent them.
            ZWWWController.AddListener((int) HttpServerType.JAVA, LoadedComplete);
        }

        /// <summary>
        /// Non-success HTTP states are forwarded unchanged as OnHttpState. On success, CheckResult
        /// yields the parsed body and the request code. A failing result is reported as
        /// OnOptionException with its state cast to int. A code that matches none of the branches
        /// below is dropped without any notification.
        /// </summary>
        protected void LoadedComplete(HttpStateType type, string mess)
        {
            if (type == HttpStateType.Success)
            {
                Dictionary<string, object> body;
                int conde = 0;
                int code = 0;
                ExceptionState result = CheckResult(mess, out body, out conde, out code);
                if (result == ExceptionState.Success)
                {
                    // Refresh_Props only relays the server's Diamond value and leaves the account
                    // untouched.
                    if (code == (int) WorldCode.Refresh_Props)
                    {
                        int diamond = int.Parse(body["Diamond"].ToString());
                        IONotifyManager.SendNotify(IONotifyType.OnWorldUpdateProps, diamond);
                    }
                    else if (code == (int) WorldCode.Draw_Prop)
                    {
                        int collect = int.Parse(body["TotalDiamond"].ToString());
                        // The increment is the new total minus the old basic, so it must be taken
                        // before basic is overwritten. For example, basic 120 and TotalDiamond 100
                        // give add −20 and basic 100.
                        int add = collect - (int) account.owner.gem.basic;
                        account.owner.gem.basic = collect;
                        account.owner.gem.increment = add;
                        IONotifyManager.SendNotify(IONotifyType.OnWorldCollect, 0);
                    }
                    else if (code == (int) WorldCode.Battle_Result)
                    {
                        DoBattleOverComplete(body);
                    }
                    else if (code == (int) WorldCode.Attack_Node)
                    {
                        DoAttackNodeComplete(body);
                    }
                    else if (code == (int) WorldCode.UpdateWorld)
                    {
                        DoWorldUpdateComplete(body);
                    }
                    else if (code == (int) WorldCode.InitWorld)
                    {
                        DoWorldInitComplete(body);
                    }
                    else if (code == (int) WorldCode.CheckInvade || code == (int) WorldCode.ImmediatilyInvade)
                    {
                        DoInvadeComplete(body);
                    }
                    else if (code == (int) WorldCode.Open_Nodes)
                    {
                        DoOpenNodeComplete(body);
                    }
                    else if (code == (int) WorldCode.Update_Node)
                    {
                        // A missing or empty Zone makes CreateNode return null, and the branch
                        // then does nothing.
                        Dictionary<string, object> nodeDic = body["Zone"] as Dictionary<string, object>;
                        WorldNodeModel node = CreateNode(nodeDic);
                        if (node != null)
                        {
                            // The node is replaced by removing its ID and then adding it. Node
                            // states are recomputed only after listeners have received the new
                            // node.
                            account.owner.territory.RemoveNode(node.ID);
                            account.owner.territory.AddNode(node);
                            IONotifyManager.SendNotify(IONotifyType.OnWorldNodeUpdate, node);
                            account.owner.territory.UpdateNodesState();
                        }
                    }
                    else if (code == (int) WorldCode.GetFBAward)
                    {
                        // This reply's body is not read; listeners are only told to refresh.
                        IONotifyManager.SendNotify(IONotifyType.OnRoleRefresh, null);
                        IONotifyManager.SendNotify(IONotifyType.OnWorldFBAwards, null);
                    }
                    else if (code == (int) WorldCode.CollectResource)
                    {
                        int allcollect = int.Parse(body["TotalCollection"].ToString());
                        int lastgcoin = int.Parse(body["LastCoin"].ToString());
                        // Coin basic takes the server's LastCoin. The coin increment and the
                        // territory's pending collect are both cleared. The notification carries
                        // TotalCollection instead.
                        account.owner.gcoin.basic = lastgcoin;
                        account.owner.gcoin.increment = 0;
                        account.owner.territory.collect = 0;
                        IONotifyManager.SendNotify(IONotifyType.OnWorldCollect, allcollect);
                    }
                    else if (code == (int) WorldCode.CheckResource)
                    {
                        int all = int.Parse(body["Total"].ToString());
                        // Total is stored even when it is zero, which clears collect without
                        // notifying anyone.
                        account.owner.territory.collect = all;
                        if (all > 0)
                            IONotifyManager.SendNotify(IONotifyType.OnWorldCheckResource, all);
                    }
                }
                else
                {
                    IONotifyManager.SendNotify(IONotifyType.OnOptionException, (int) result);
                }
            }
            else
            {
                IONotifyManager.SendNotify(IONotifyType.OnHttpState, type);
            }
        }

        /// <summary>
        /// Applies a battle result. It clears conquerIsland, which DoAttackNodeComplete set. Gem,
        /// coin and energy basics take server totals, with the Add* and Star values as increments.
        /// Honor is the one value summed locally. The method then builds a BattleAwardDetail, marks
        /// a won node owned, merges the awarded props into the pack, and hands the award to the
        /// territory.
        /// </summary>
        private void DoBattleOverComplete(Dictionary<string, object> bodyDic)
        {
            TerritoryModel territory = account.owner.territory;
            territory.conquerIsland = 0;
            BattleAwardDetail award = new BattleAwardDetail();
            int node = int.Parse(bodyDic["Zoneid"].ToString());
            int addGem = int.Parse(bodyDic["AddDiamond"].ToString());
            account.owner.gem.basic = int.Parse(bodyDic["LastDiamond"].ToString());
            account.owner.gem.increment = addGem;
            int addCoin = int.Parse(bodyDic["AddCoin"].ToString());
            account.owner.gcoin.basic = int.Parse(bodyDic["LastCoin"].ToString());
            account.owner.gcoin.increment = addCoin;
            int addBot = int.Parse(bodyDic["AddBot"].ToString());
            int addExp = int.Parse(bodyDic["AddExp"].ToString());
            int addMerit = int.Parse(bodyDic["AddMedal"].ToString());
            account.owner.honor.increment = addMerit;
            account.owner.honor.basic += addMerit;
            int star = int.Parse(bodyDic["Star"].ToString());
            account.owner.energy.basic = int.Parse(bodyDic["LastTotalStar"].ToString());
            account.owner.energy.increment = star;
            int grade = int.Parse(bodyDic["MapLv"].ToString());
            // On a map level-up, UpdateAllNodes sends an UpdateWorld request, and
            // DoWorldUpdateComplete later rebuilds the node list. The rest of this method still
            // works on the current nodes.
            if (territory.grade < grade)
            {
                territory.grade = grade;
                territory.isUpgrade = true;
                UpdateAllNodes();
            }
            territory.pveWinCount = int.Parse(bodyDic["PveWinCount"].ToString());
            territory.pvpWinCount = int.Parse(bodyDic["PvpWinCount"].ToString());
            territory.pveFailedCount = int.Parse(bodyDic["PveFailedCount"].ToString());
            territory.pvpFailedCount = int.Parse(bodyDic["PvpFailedCount"].ToString());
            // Only values above 1 count as true, so 0 and 1 both give false.
            bool hasAllIntrusion = int.Parse(bodyDic["AllIntrusionHitBack"].ToString()) > 1 ? true : false;
            // Only positive amounts are listed in the award.
            if (addGem > 0)
                award.attribute.AddInfo(AttributeType.Diamond, addGem);
            if (addExp > 0)
                award.attribute.AddInfo(AttributeType.EmpireExp, addExp);
            if (addCoin > 0)
                award.attribute.AddInfo(AttributeType.Coin, addCoin);
            if (addMerit > 0)
                award.attribute.AddInfo(AttributeType.Modal, addMerit);
            // Win is decided by the returned star count, not by the flag sent in TryBattleOver.
            award.win = star > 0 ? true : false;
            award.star = star;
            award.node = node;
            // Any non-zero bot change, negative included, marks the corps as new and is listed.
            if (addBot != 0)
            {
                account.owner.corps.isNew = true;
                award.attribute.AddInfo(AttributeType.ShipBasic, addBot);
            }
            WorldNodeModel nodeModel = territory.GetNode(node);
            if (star > 0)
            {
                // A win on a node not held locally changes no node state.
                if (nodeModel != null)
                {
                    nodeModel.isOwn = true;
                    nodeModel.isLock = false;
                    nodeModel.pveWin = true;
                    nodeModel.star = star;
                    // lastOccupant is read before any node refresh, so it keeps the defeated
                    // zone's NPC id even though the zone is now owned. If the zone is unknown
                    // locally, or has no occupant (a dungeon level fought again), the previous
                    // lastOccupant is kept.
                    if (nodeModel.occupant != null)
                        territory.lastOccupant = nodeModel.occupant.npc;
                    territory.UpdateNodesState();
                    // The node's buffer attribute, when present, is copied into the corps' mine
                    // attribute by type.
                    AttributeInfo attribute = nodeModel.GetBufferAttribute();
                    if (attribute != null)
                        account.owner.corps.SetMineAttribute(attribute.type, attribute.basic);
                }
            }
            else
            {
                // After a loss, the defeated zone's occupant becomes lastOccupant, so award.npc
                // below names it.
                if (nodeModel != null && nodeModel.occupant != null)
                {
                    territory.lastOccupant = nodeModel.occupant.npc;
                }
            }
            award.npc = territory.lastOccupant;
            // AddProps may be missing; the as-cast then yields null and the block is skipped.
            List<object> propList = bodyDic["AddProps"] as List<object>;
            if (propList != null && propList.Count > 0)
            {
                for (int i = 0; i < propList.Count; i++)
                {
                    Dictionary<string, object> prop = propList[i] as Dictionary<string, object>;
                    GiftInfo giFor = new GiftInfo();
                    giFor.id = long.Parse(prop["Id"].ToString());
                    giFor.number = int.Parse(prop["Num"].ToString());
                    award.AddProp(giFor);
                    // The pack is looked up by the id's string form, matching the UID given to new
                    // entries.
                    PropBaseModel add = account.owner.pack.GetProp(giFor.id.ToString());
                    if (add == null)
                    {
                        add = new PropBaseModel();
                        add.ID = giFor.id;
                        add.UID = giFor.id.ToString();
                        add.number = giFor.number;
                        account.owner.pack.AddProp(add);
                    }
                    else
                    {
                        // An existing entry's number is overwritten with Num, not added to it.
                        add.number = giFor.number;
                    }
                }
                // Props listeners are notified only when at least one prop came back.
                IONotifyManager.SendNotify(IONotifyType.OnPropsUpdate, null);
            }
            if (addExp > 0)
                IONotifyManager.SendNotify(IONotifyType.OnRoleRefresh, null);
            // The battle count is incremented locally here. DoAttackNodeComplete instead
            // overwrites it with the server's TotalBattleCount.
            territory.battleCount += 1;
            // SetAward runs before OnWorldBattle, so listeners see the territory already holding
            // this award.
            territory.SetAward(award, hasAllIntrusion);
            IONotifyManager.SendNotify(IONotifyType.OnWorldBattle, award);
        }

        /// <summary>
        /// Handles the start of an attack. Battle count and power come from the server, and
        /// LastCollected goes into power.up. The prop counts are synced, and the attacked zone is
        /// recorded until DoBattleOverComplete clears conquerIsland.
        /// </summary>
        private void DoAttackNodeComplete(Dictionary<string, object> bodyDic)
        {
            TerritoryModel territory = account.owner.territory;
            Dictionary<string, object> nodeDic = bodyDic["Zone"] as Dictionary<string, object>;
            WorldNodeModel node = CreateNode(nodeDic);
            territory.battleCount = int.Parse(bodyDic["TotalBattleCount"].ToString());
            account.owner.power.basic = int.Parse(bodyDic["LastPower"].ToString());
            account.owner.power.up = int.Parse(bodyDic["LastCollected"].ToString());
            List<object> propList = bodyDic["UsedProp"] as List<object>;
            if (propList != null && propList.Count > 0)
            {
                for (int i = 0; i < propList.Count; i++)
                {
                    Dictionary<string, object> prop = propList[i] as Dictionary<string, object>;
                    long propID = long.Parse(prop["Id"].ToString());
                    int propNum = int.Parse(prop["Num"].ToString());
                    // Props not already in the pack are ignored. A returned Num of zero or less
                    // removes the prop; any other value replaces its count.
                    PropBaseModel hasProp = account.owner.pack.GetProp(propID);
                    if (hasProp != null)
                    {
                        if (propNum > 0)
                            hasProp.number = propNum;
                        else
                            account.owner.pack.RemoveProp(propID);
                    }
                }
            }
            // Without a returned zone, conquerIsland and lastAttackNode stay as they were and no
            // attack notification is sent.
            if (node != null)
            {
                territory.conquerIsland = node.ID;
                territory.lastAttackNode = node.ID;
                IONotifyManager.SendNotify(IONotifyType.OnWorldNodeAttack, node.ID);
            }
        }

        /// <summary>
        /// Rebuilds the whole territory from an InitWorld reply. Dispose runs first, then the
        /// intrusion count, remaining seconds, per-zone losses and node list are filled in.
        /// </summary>
        private void DoWorldInitComplete(Dictionary<string, object> bodyDic)
        {
            TerritoryModel territory = account.owner.territory;
            territory.Dispose();
            territory.lostNodeCount = int.Parse(bodyDic["IntrusionCount"].ToString());
            territory.surplusTime = int.Parse(bodyDic["NeedSec"].ToString());
            List<object> lostList = bodyDic["ZoneLosts"] as List<object>;
            // Loss map keyed by zone ID. A repeated ZoneId makes Dictionary.Add throw.
            Dictionary<int, int> loss = new Dictionary<int, int>();
            if (lostList != null)
            {
                int allLost = 0;
                for (int i = 0; i < lostList.Count; i++)
                {
                    Dictionary<string, object> lostDic = lostList[i] as Dictionary<string, object>;
                    int id = int.Parse(lostDic["ZoneId"].ToString());
                    int lost = int.Parse(lostDic["Lost"].ToString());
                    // For example, losses {3: 50} and {7: 20} give lostGCoin 70, and zone 3 then
                    // gets lost 50.
                    allLost += lost;
                    loss.Add(id, lost);
                }
                territory.lostGCoin = allLost;
            }
            else
            {
                // With no ZoneLosts, the total loss is reset to 0, unlike DoInvadeComplete, which
                // keeps the old total.
                territory.lostGCoin = 0;
            }
            List<object> nodeList = bodyDic["Zones"] as List<object>;
            List<WorldNodeModel> nodes = new List<WorldNodeModel>();
            // Zones must be present, and each entry must be a non-empty dictionary, because node
            // is used without a null check.
            for (int i = 0; i < nodeList.Count; i++)
            {
                Dictionary<string, object> nodeDic = nodeList[i] as Dictionary<string, object>;
                WorldNodeModel node = CreateNode(nodeDic);
                if (loss.ContainsKey((int) node.ID))
                    node.lost = loss[(int) node.ID];
                territory.AddNode(node);
                nodes.Add(node);
            }
            // Listeners receive the new node list before UpdateNodesState recomputes node states.
            IONotifyManager.SendNotify(IONotifyType.OnWorldInit, nodes);
            territory.UpdateNodesState();
        }

        /// <summary>
        /// Applies an invade check without clearing the territory. Each invaded zone is parsed,
        /// forced to WorldNodeType.Freedom, given its loss and merged through territory.UpdateNode.
        /// OnWorldInvade carries whether IntrusionZones was present at all.
        /// </summary>
        private void DoInvadeComplete(Dictionary<string, object> bodyDic)
        {
            TerritoryModel territory = account.owner.territory;
            territory.surplusTime = int.Parse(bodyDic["NeedSec"].ToString());
            List<object> lostList = bodyDic["ZoneLosts"] as List<object>;
            Dictionary<int, int> loss = new Dictionary<int, int>();
            if (lostList != null)
            {
                int allLost = 0;
                for (int i = 0; i < lostList.Count; i++)
                {
                    Dictionary<string, object> lostDic = lostList[i] as Dictionary<string, object>;
                    int id = int.Parse(lostDic["ZoneId"].ToString());
                    int lost = int.Parse(lostDic["Lost"].ToString());
                    allLost += lost;
                    loss.Add(id, lost);
                }
                // lostGCoin changes only when ZoneLosts is returned; otherwise the earlier total
                // stays.
                territory.lostGCoin = allLost;
            }
            List<object> nodeList = bodyDic["IntrusionZones"] as List<object>;
            if (nodeList != null)
            {
                // The lost-node count is the number of invaded zones in this reply, so an empty
                // list sets it to 0 but still notifies true.
                territory.lostNodeCount = nodeList.Count;
                for (int i = 0; i < nodeList.Count; i++)
                {
                    Dictionary<string, object> nodeDic = nodeList[i] as Dictionary<string, object>;
                    WorldNodeModel node = CreateNode(nodeDic);
                    node.type = WorldNodeType.Freedom;
                    if (loss.ContainsKey((int) node.ID))
                        node.lost = loss[(int) node.ID];
                    territory.UpdateNode(node);
                }
                IONotifyManager.SendNotify(IONotifyType.OnWorldInvade, true);
                territory.UpdateNodesState();
            }
            else
                IONotifyManager.SendNotify(IONotifyType.OnWorldInvade, false);
        }

        /// <summary>
        /// Same rebuild as DoWorldInitComplete but without losses, intrusion count or timer, so
        /// those fields keep their values.
        /// </summary>
        private void DoWorldUpdateComplete(Dictionary<string, object> bodyDic)
        {
            List<object> nodeList = bodyDic["Zones"] as List<object>;
            TerritoryModel territory = account.owner.territory;
            territory.Dispose();
            List<WorldNodeModel> nodes = new List<WorldNodeModel>();
            for (int i = 0; i < nodeList.Count; i++)
            {
                Dictionary<string, object> nodeDic = nodeList[i] as Dictionary<string, object>;
                WorldNodeModel node = CreateNode(nodeDic);
                territory.AddNode(node);
                nodes.Add(node);
            }
            IONotifyManager.SendNotify(IONotifyType.OnWorldUpdate, nodes);
            territory.UpdateNodesState();
        }

        /// <summary>
        /// Handles opening a zone. Here Zones is a single dictionary, not a list. The reward gem is
        /// added locally, the map level can rise, and the new node is added without removing an
        /// existing one with the same ID.
        /// </summary>
        private void DoOpenNodeComplete(Dictionary<string, object> bodyDic)
        {
            Dictionary<string, object> node = bodyDic["Zones"] as Dictionary<string, object>;
            int gem = int.Parse(bodyDic["RewardDiamond"].ToString());
            account.owner.gem.basic += gem;
            account.owner.gem.increment = gem;
            int grade = int.Parse(bodyDic["MapLv"].ToString());
            // Unlike a battle level-up, this level-up does not request a world refresh.
            if (account.owner.territory.grade < grade)
            {
                account.owner.territory.grade = grade;
                account.owner.territory.isUpgrade = true;
            }
            int power = int.Parse(bodyDic["LastPower"].ToString());
            // The increment is the old basic minus the new value, so spent power shows as a
            // positive number. For example, basic 50 and LastPower 35 give increment 15 and basic
            // 35. It must run before basic is overwritten.
            account.owner.power.increment = account.owner.power.basic - power;
            account.owner.power.basic = power;
            WorldNodeModel nodeModel = CreateNode(node);
            if (nodeModel != null)
            {
                account.owner.territory.AddNode(nodeModel);
                IONotifyManager.SendNotify(IONotifyType.OnWorldNodeOpen, nodeModel);
                IONotifyManager.SendNotify(IONotifyType.OnRoleRefresh, null);
                account.owner.territory.UpdateNodesState();
            }
        }

        /// <summary>
        /// Returns null for a null or empty dictionary. A missing or empty BattleEnemy means the
        /// zone is owned. Otherwise one occupant is attached and the zone counts as not owned.
        /// </summary>
        private WorldNodeModel CreateNode(Dictionary<string, object> nodeDic)
        {
            if (nodeDic == null || nodeDic.Count < 1)
                return null;
            WorldNodeModel model = new WorldNodeModel();
            model.ID = int.Parse(nodeDic["ZoneID"].ToString());
            model.star = int.Parse(nodeDic["Star"].ToString());
            model.pveWin = bool.Parse(nodeDic["PveWin"].ToString());
            Dictionary<string, object> enemyDic = nodeDic["BattleEnemy"] as Dictionary<string, object>;
            if (enemyDic == null || enemyDic.Count < 1)
            {
                model.isOwn = true;
            }
            else
            {
                model.isOwn = false;
                OccupantModel occupant = new OccupantModel();
                occupant.ID = long.Parse(enemyDic["Id"].ToString());
                // EnemyType values below 2 mark a non-NPC occupant; 2 and above mark an NPC.
                occupant.isNPC = int.Parse(enemyDic["EnemyType"].ToString()) < 2 ? false : true;
                occupant.name = enemyDic["ShowName"].ToString();
                occupant.npc = long.Parse(enemyDic["NpcId"].ToString());
                occupant.sex = int.Parse(enemyDic["Sex"].ToString());
                occupant.grade = int.Parse(enemyDic["Lv"].ToString());
                // An occupant ID below 1 takes its UID from the NPC id and has its sex forced to
                // 3. Otherwise the UID is the numeric ID as a string.
                if (occupant.ID < 1)
                {
                    occupant.UID = occupant.npc.ToString();
                    occupant.sex = 3;
                }
                else
                    occupant.UID = occupant.ID + string.Empty;
                int merit = int.Parse(enemyDic["Medal"].ToString());
                // The occupant's Medal value is stored as its Modal attribute.
                occupant.attribute.AddInfo(AttributeType.Modal, merit);
                model.AddOccupant(occupant);
            }
            return model;
        }

        /// <summary>
        /// Reports a finished battle; the reply is handled by DoBattleOverComplete. The direction
        /// field is 0 when the territory faces left and 1 otherwise.
        /// </summary>
        public void TryBattleOver(bool win, long island, bool fb, int star, int score)
        {
            if (!CheckNetwork()) return;
            ZLoadingController.Instance.loading = true;
            Dictionary<string, object> body = new Dictionary<string, object>();
            body.Add("Zoneid", island);
            body.Add("Star", star);
            body.Add("IsWin", win ? 1 : 0);
            body.Add("FbFlag", fb ? 1 : 0);
            body.Add("Score", score);
            body.Add("Direciton", account.owner.territory.leftDirection ? 0 : 1);
            WWWForm form = CreatePostForm(ModuleCode.World, (int) WorldCode.Battle_Result, body);
            string key = ModuleCode.World + "_" + WorldCode.Battle_Result;
            ZWWWController.Load(key, (int) HttpServerType.JAVA, IOContext.HTTP_SERVER_OPTION, form);
        }

        public void TryAttackIsland(long id, Dictionary<long, int> props)
        {
            if (!CheckNetwork()) return;
            ZLoadingController.Instance.loading = true;
            Dictionary<string, object> body = new Dictionary<string, object>();
            body.Add("Zoneid", id);
            // The prop map is turned by JsonUtil.FormatJson into entries with Id and Num keys.
            object prop = ZStart.Core.Util.JsonUtil.FormatJson<long, int>("Id", "Num", props);
            body.Add("UsedProps", prop);
            WWWForm form = CreatePostForm(ModuleCode.World, (int) WorldCode.Attack_Node, body);
            string key = ModuleCode.World + "_" + WorldCode.Attack_Node;
            ZWWWController.Load(key, (int) HttpServerType.JAVA, IOContext.HTTP_SERVER_OPTION, form);
        }

        /// <summary>
        /// The reply goes to DoOpenNodeComplete. The direction field uses the same 0/1 rule as in
        /// TryBattleOver.
        /// </summary>
        public void TryOpenIsland(long id)
        {
            if (!CheckNetwork()) return;
            ZLoadingController.Instance.loading = true;
            Dictionary<string, object> body = new Dictionary<string, object>();
            body.Add("Zoneid", id);
            body.Add("Dirction", account.owner.territory.leftDirection ? 0 : 1);
            WWWForm form = CreatePostForm(ModuleCode.World, (int) WorldCode.Open_Nodes, body);
            string key = ModuleCode.World + "_" + WorldCode.Open_Nodes;
            ZWWWController.Load(key, (int) HttpServerType.JAVA, IOContext.HTTP_SERVER_OPTION, form);
        }

        /// <summary>
        /// A node that is owned or already spied is answered at once from local state with
        /// OnWorldNodeSpy.
        /// </summary>
        public void TrySpy(int island)
        {
            WorldNodeModel node = account.owner.territory.GetNode(island);
            if (node != null && (node.isOwn || node.isSpy))
            {
                IONotifyManager.SendNotify(IONotifyType.OnWorldNodeSpy, node);
            }
            else
            {
                if (!CheckNetwork()) return;
                ZLoadingController.Instance.loading = true;
            }
        }

        /// <summary>
        /// Public, and also called by DoBattleOverComplete after a map level-up. The reply rebuilds
        /// every node in DoWorldUpdateComplete.
        /// </summary>
        public void UpdateAllNodes()
        {
            if (!CheckNetwork()) return;
            ZLoadingController.Instance.loading = true;
            WWWForm form = CreatePostForm(ModuleCode.World, (int) WorldCode.UpdateWorld, null);
            string key = ModuleCode.World + "_" + WorldCode.UpdateWorld;
            ZWWWController.Load(key, (int) HttpServerType.JAVA, IOContext.HTTP_SERVER_OPTION, form);
        }

        /// <summary>
        /// The reply is handled by DoWorldInitComplete, which clears the territory before refilling
        /// it.
        /// </summary>
        public void InitWorldNodes()
        {
            if (!CheckNetwork()) return;
            ZLoadingController.Instance.loading = true;
            WWWForm form = CreatePostForm(ModuleCode.World, (int) WorldCode.InitWorld, null);
            string key = ModuleCode.World + "_" + WorldCode.InitWorld;
            ZWWWController.Load(key, (int) HttpServerType.JAVA, IOContext.HTTP_SERVER_OPTION, form);
        }

        /// <summary>
        /// Chooses between the immediate and regular invade codes; both replies go to
        /// DoInvadeComplete.
        /// </summary>
        public void CheckInvadedNodes(bool immediately)
        {
            if (!CheckNetwork()) return;
            ZLoadingController.Instance.loading = true;
            string key = "";
            WWWForm form = null;
            if (immediately)
            {
                form = CreatePostForm(ModuleCode.World, (int) WorldCode.ImmediatilyInvade, null);
                key = ModuleCode.World + "_" + WorldCode.ImmediatilyInvade;
            }
            else
            {
                form = CreatePostForm(ModuleCode.World, (int) WorldCode.CheckInvade, null);
                key = ModuleCode.World + "_" + WorldCode.CheckInvade;
            }
            ZWWWController.Load(key, (int) HttpServerType.JAVA, IOContext.HTTP_SERVER_OPTION, form);
        }

        /// <summary>
        /// The reply replaces this one node in the territory through the Update_Node branch of
        /// LoadedComplete.
        /// </summary>
        public void UpdateNode(int id)
        {
            if (!CheckNetwork()) return;
            ZLoadingController.Instance.loading = true;
            Dictionary<string, object> body = new Dictionary<string, object>();
            body.Add("Zoneid", id);
            WWWForm form = CreatePostForm(ModuleCode.World, (int) WorldCode.Update_Node, body);
            string key = ModuleCode.World + "_" + WorldCode.Update_Node;
            ZWWWController.Load(key, (int) HttpServerType.JAVA, IOContext.HTTP_SERVER_OPTION, form);
        }

        /// <summary>
        /// Sends the same CheckInvade request as CheckInvadedNodes(false).
        /// </summary>
        public void GetReportEvents()
        {
            if (!CheckNetwork()) return;
            ZLoadingController.Instance.loading = true;
            WWWForm form = CreatePostForm(ModuleCode.World, (int) WorldCode.CheckInvade, null);
            string key = ModuleCode.World + "_" + WorldCode.CheckInvade;
            ZWWWController.Load(key, (int) HttpServerType.JAVA, IOContext.HTTP_SERVER_OPTION, form);
        }

        /// <summary>
        /// The map level and star count are sent; the reply only triggers refresh notifications.
        /// </summary>
        public void GetFBAwards(int grade, int star)
        {
            if (!CheckNetwork()) return;
            ZLoadingController.Instance.loading = true;
            Dictionary<string, object> body = new Dictionary<string, object>();
            body.Add("MapLv", grade);
            body.Add("Star", star);
            WWWForm form = CreatePostForm(ModuleCode.World, (int) WorldCode.GetFBAward, body);
            string key = ModuleCode.World + "_" + WorldCode.GetFBAward;
            ZWWWController.Load(key, (int) HttpServerType.JAVA, IOContext.HTTP_SERVER_OPTION, form);
        }

        /// <summary>
        /// The reply's Diamond value is relayed as OnWorldUpdateProps.
        /// </summary>
        public void RefreshProps()
        {
            if (!CheckNetwork()) return;
            ZLoadingController.Instance.loading = true;
            WWWForm form = CreatePostForm(ModuleCode.World, (int) WorldCode.Refresh_Props, null);
            string key = ModuleCode.World + "_" + WorldCode.Refresh_Props;
            ZWWWController.Load(key, (int) HttpServerType.JAVA, IOContext.HTTP_SERVER_OPTION, form);
        }

        /// <summary>
        /// The reply's TotalDiamond becomes the new gem basic, with the change as its increment.
        /// </summary>
        public void TryUpdateProp(int num)
        {
            if (!CheckNetwork()) return;
            ZLoadingController.Instance.loading = true;
            Dictionary<string, object> body = new Dictionary<string, object>();
            body.Add("Diamond", num);
            WWWForm form = CreatePostForm(ModuleCode.World, (int) WorldCode.Draw_Prop, body);
            string key = ModuleCode.World + "_" + WorldCode.Draw_Prop;
            ZWWWController.Load(key, (int) HttpServerType.JAVA, IOContext.HTTP_SERVER_OPTION, form);
        }

        /// <summary>
        /// The reply resets local coin increment and pending collect, and reports the total
        /// collected.
        /// </summary>
        public void TryCollectResource()
        {
            if (!CheckNetwork()) return;
            ZLoadingController.Instance.loading = true;
            WWWForm form = CreatePostForm(ModuleCode.World, (int) WorldCode.CollectResource, null);
            string key = ModuleCode.World + "_" + WorldCode.CollectResource;
            ZWWWController.Load(key, (int) HttpServerType.JAVA, IOContext.HTTP_SERVER_OPTION, form);
        }

        /// <summary>
        /// The reply's Total becomes territory.collect, and it is notified only when positive.
        /// </summary>
        public void CheckResource()
        {
            if (!CheckNetwork()) return;
            ZLoadingController.Instance.loading = true;
            WWWForm form = CreatePostForm(ModuleCode.World, (int) WorldCode.CheckResource, null);
            string key = ModuleCode.World + "_" + WorldCode.CheckResource;
            ZWWWController.Load(key, (int) HttpServerType.JAVA, IOContext.HTTP_SERVER_OPTION, form);
        }

    }
}
