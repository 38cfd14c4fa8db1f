/*
 * Sends the corps-module requests to the HTTP server and turns their responses into changes on the
 * account's role model. Each public request method checks the network, usually raises the shared
 * loading flag, builds a form through CreatePostForm from ModuleCode.Corps plus one CorpsCode, and
 * calls ZWWWController.Load. Responses come back to LoadedComplete through the listener registered
 * in Init. It parses the body with CheckResult and branches on the returned cmd, either inline or
 * through a private Do*Complete helper. Those helpers update the corps, society, gem and VIP data
 * and send IONotifyManager notifications. Several handlers fire follow-up requests, so one call
 * can start a chain: the active-duty response requests reserves and grandsons, and fighter changes
 * request GetMyCorps again.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using ZStart.Core.Controller;
using ZStart.Core.Enum;
using ZStart.Core.Manager;
using ZStart.Core.Model;
using SelneRo.IO.Enum;
using SelneRo.IO.Manager;
using SelneRo.IO.Model;

/// <summary>
/// 我的军团状态信息
/// </summary>
namespace SelneRo.IO.Messager
{
	public class CorpsMessager : BaseMessager
	{
		public CorpsMessager(AccountModel model) : base(model)
		{
		}
		
		protected override void Init()
		{
			// Every Load call in this class passes (int)ModuleCode.Corps as its module, so all
			// their responses come back through this one callback, and only the cmd in the parsed
			// body tells them apart.
			ZWWWController.AddListener((int)ModuleCode.Corps, new UnityAction<HttpStateType, string>(LoadedComplete));
		}
		
		protected void LoadedComplete(HttpStateType type, string mess)
		{
			// On a failed transfer the body is not parsed; listeners only receive the HTTP state
			// through OnHttpState.
			if (type != HttpStateType.Success)
			{
				IONotifyManager.SendNotify(IONotifyType.OnHttpState, type);
				return;
			}
			Dictionary<string, object> bodyDic;
			int cmd;
			int seq;
			// CheckResult splits the raw message into the body dictionary, the sequence number and
			// the command code; all branches below read their fields from bodyDic.
			ExceptionState state = CheckResult(mess, out bodyDic, out seq, out cmd);
			if (state == ExceptionState.Success)
			{
				// Both rank commands share one code path; only the parent flag decides which page
				// group and which request list receive the rows.
				if (cmd == (int)CorpsCode.GetChildRanks || cmd == (int)CorpsCode.GetParentRanks)
				{
					//(GetParentRanks) 读取我的上级家族排名列表
					//(GetChildRanks) 读取我的下级家族排名列表
					SocityModel socity = account.owner.socity;
					bool parent = false;
					
					if (cmd == (int)CorpsCode.GetParentRanks)
						parent = true;
					else if (cmd == (int)CorpsCode.GetChildRanks)
						parent = false;
					
					PageGroupModel<RankInfo> panel;
					if (parent)
						panel = socity.parentPages;
					else
						panel = socity.childPages;
					// The server's total replaces the stored one on every page, while the rows
					// below are added to what is already loaded.
					panel.total = int.Parse(bodyDic["Total"].ToString());

					List<object> nodeArr = bodyDic["Info"] as List<object>;
					
					if (nodeArr != null)
					{
						for (int i = 0; i < nodeArr.Count; ++ i)
						{
							Dictionary<string, object> nodeDic = nodeArr[i] as Dictionary<string, object>;
							
							RankInfo info = new RankInfo();
							info.id = long.Parse(nodeDic["ID"].ToString());
							info.uid = info.id.ToString();
							info.score = int.Parse(nodeDic["SCORE"].ToString());
							// The rank is not sent by the server; it is the position after the
							// rows panel.collections already holds, so with 20 rows present the
							// first new row gets rank 21. Whether later rows in the same batch get
							// 22, 23 depends on AddRankInfo adding into panel.collections.
							info.rank = panel.collections.Count + 1;
							// The fight flag comes from the locally held corps state, not from the
							// rank response.
							info.fight = account.owner.corps.IsFighter(info.id);
							
							// The second argument is the inverse of parent, so it is true for the
							// child list and false for the parent list.
							socity.AddRankInfo(info, !parent);
						}
					}
					// The notification carries the parent flag so listeners know which of the two
					// lists changed.
					IONotifyManager.SendNotify(IONotifyType.OnCorpsRanksUpdate, parent);
				}
				else if (cmd == (int)CorpsCode.StrongMe)
				{
					//军团长提升战力 若未满级 返回模拟结果
					DoStrongerComplete(bodyDic);
				}
				else if (cmd == (int)CorpsCode.GetStrongestCost)
				{
					//获得战力最强需要的钻石
					int cost = int.Parse(bodyDic["Cost"].ToString());
					// The same cached value is also overwritten by DoStrongerComplete from its
					// MaxNeed field.
					account.owner.corps.strongestCost = cost;
					IONotifyManager.SendNotify(IONotifyType.OnRoleStrongest, cost);
				}
				else if (cmd == (int)CorpsCode.GetCommissionRank)
				{
					//读取分红排行
					DoCommissionTopComplete(bodyDic);
				}
				else if (cmd == (int)CorpsCode.GetWeekCommission)
				{
					//读取玩家和他的直属玩家的周月分红统计
					DoWeeksCommissionComplete(bodyDic);
				}
				else if (cmd == (int)CorpsCode.GetGrandSons)
				{
					//军团长读取战斗成员和未战斗成员人数
					CorpsModel corps = account.owner.corps;
					// The three counts replace the stored values outright; no running totals are
					// kept.
					corps.fightGrandsons = int.Parse(bodyDic["BattleGrandSonCount"].ToString());
					corps.reserves.total = int.Parse(bodyDic["UnBattleChilidrenCount"].ToString());
					corps.reserves.grandsons = int.Parse(bodyDic["UnBattleGrandSonCount"].ToString());
				}
				else if (cmd == (int)CorpsCode.GetMyRank)
				{
					//读取我的排名
					RoleModel role = account.owner;
					long uid = long.Parse(bodyDic["Id"].ToString());
					
					// The rank is stored only when the response Id matches the owner's ID;
					// otherwise the response is ignored and no notification is sent.
					if (account.owner.ID == uid)
						account.owner.corps.rank = int.Parse(bodyDic["Rank"].ToString());
				}
				else if (cmd == (int)CorpsCode.GiftMember)
				{
					//军团长送礼给指定成员
					IONotifyManager.SendNotify(IONotifyType.OnRoleGifted, null);
				}
				else if (cmd == (int)CorpsCode.UpgradeMember)
				{
					//玩家升级
					DoUpgradeMemberComplete(bodyDic);
				}
				else if (cmd == (int)CorpsCode.SetFightMemeber)
				{
					//替换玩家战斗人员
					DoUpdateFightersComplete(bodyDic);
				}
				else if (cmd == (int)CorpsCode.SetMemberUnBattle)
				{
					//替换玩家战斗人员
					DoUpdateFighterComplete(bodyDic);
				}
				else if (cmd == (int)CorpsCode.GetInviteAward)
				{
					//获得邀请码奖励
					int award = int.Parse(bodyDic["RewardCount"].ToString());
					// RewardDiamond is added to the gem base value and also stored as the last
					// increment, while RewardCount is only passed on in the notification.
					int incre = int.Parse(bodyDic["RewardDiamond"].ToString());
					AttributeInfo attr = account.owner.gem;
					attr.basic += incre;
					account.owner.gem.increment = incre;
					IONotifyManager.SendNotify(IONotifyType.OnCorpsInviteAward, award);
					IONotifyManager.SendNotify(IONotifyType.OnRoleRefresh, null);
				}
				else if (cmd == (int)CorpsCode.BindCode)
				{
					//绑定上级邀请码
					account.owner.parent = long.Parse(bodyDic["ParentID"].ToString());
					// Binding a parent code rewards AddDiamond gems, applied in the same
					// basic-plus-increment way as the invite award.
					int incre = int.Parse(bodyDic["AddDiamond"].ToString());
					AttributeInfo attr = account.owner.gem;
					attr.basic += incre;
					account.owner.gem.increment = incre;
					IONotifyManager.SendNotify(IONotifyType.OnBindAward, true);
				}
				else if (cmd == (int)CorpsCode.GetMember)
				{
					//替换指定成员属性
					DoUpdateMemberComplete(bodyDic);
				}
				else if (cmd == (int)CorpsCode.GetMyBattleInfo)
				{
					//读取我的属性
					DoMyCorpsComplete(bodyDic);
				}
				else if (cmd == (int)CorpsCode.GetFightMemebers)
				{
					//读取战斗使用玩家列表
					DoActiveDutyComplete(bodyDic);
				}
				else if (cmd == (int)CorpsCode.GetUnFighterMemebers)
				{
					//读取未战斗使用玩家列表
					DoReserveDutyComplete(bodyDic);
				}
				else if (cmd == (int)CorpsCode.GetMemberDividends)
				{
					//通知客户端某个下级家族金币、钻石分红
					long uid = long.Parse(bodyDic["Id"].ToString());
					// The dividends are keyed by ChildrenID, the member whose figures are shown;
					// ChildrenTotal goes to that member's own offer and GrandsonTotal to its sons'
					// offer, both as Gold.
					long mid = long.Parse(bodyDic["ChildrenID"].ToString());
					int child = int.Parse(bodyDic["ChildrenTotal"].ToString());
					int grandson = int.Parse(bodyDic["GrandsonTotal"].ToString());
					CorpsMemberModel member = account.owner.corps.GetMember(mid);
					member.selfOffer.AddInfo(AttributeType.Gold, child);
					member.sonOffer.AddInfo(AttributeType.Gold, grandson);
					IONotifyManager.SendNotify(IONotifyType.OnMemberCommission, member);
				}
				else if (cmd == (int)CorpsCode.GetVIPDividends)
				{
					//读取vip分红
					long uid = long.Parse(bodyDic["Id"].ToString());
					
					// A VIP dividend answer for another ID is dropped without any notification.
					if (account.owner.ID != uid)
						return;
					VIPCommissionInfo task = new VIPCommissionInfo();
					task.grade = int.Parse(bodyDic["VipLv"].ToString());
					task.historyMoney = int.Parse(bodyDic["DividendToAccount"].ToString());
					task.nowMoney = int.Parse(bodyDic["YesterdayDividens"].ToString());
					task.predictMoney = int.Parse(bodyDic["WillDividends"].ToString());
					// Each answer is appended to account.vipCommissions before listeners are told.
					account.vipCommissions.Add(task);
					IONotifyManager.SendNotify(IONotifyType.OnVIPCommissionUpdate, task);
				}
				else if (cmd == (int)CorpsCode.GetGift)
				{
					//领取礼包码奖励
					int gem = int.Parse(bodyDic["AddDiamond"].ToString());
					// Gift-code gems go through the same basic-plus-increment update, and the gem
					// count travels in the notification.
					AttributeInfo attr = account.owner.gem;
					attr.basic += gem;
					account.owner.gem.increment = gem;
					IONotifyManager.SendNotify(IONotifyType.OnGiftAward, gem);
				}
			}
			else if (state == ExceptionState.Role_Exisited)
			{
				// The role-exists state gets its own notification instead of the generic exception
				// path.
				IONotifyManager.SendNotify(IONotifyType.OnRoleExited, null);
			}
			else
			{
				// Any other failure state reaches listeners as its integer value.
				IONotifyManager.SendNotify(IONotifyType.OnOptionException, (int)state);
			}
		}
		
		/// <summary>
		/// Builds one StrongerModel from two lists: SetBattle holds member IDs that the upgrade
		/// moved into battle, and Events holds per-member level-ups with their diamond cost. The
		/// SetBattle entries are added first, so they come before the level-up events in the
		/// model's event order.
		/// </summary>
		private void DoStrongerComplete(Dictionary<string, object> bodyDic)
		{
			CorpsModel corps = account.owner.corps;
			StrongerModel model = new StrongerModel();
			List<object> setBattle = bodyDic["SetBattle"] as List<object>;
			
			if (setBattle != null)
			{
				for (int i = 0; i < setBattle.Count; ++ i)
				{
					// SetBattle entries are turned into strings and looked up through the string
					// overload of GetMember.
					string uid = setBattle[i].ToString();
					CorpsMemberModel member = corps.GetMember(uid);
					StrongEventInfo info = new StrongEventInfo();
					
					// An unknown ID still adds an event, just without id or user name; a known
					// member is also marked as fighting here.
					if (member != null)
					{
						info.id = member.ID;
						member.isFight = true;
						info.user = member.name;
					}
					model.AddEvent(info);
				}
			}
			List<object> events = bodyDic["Events"] as List<object>;
			
			if (events != null)
			{
				for (int i = 0; i < events.Count; ++ i)
				{
					Dictionary<string, object> nodeDic = events[i] as Dictionary<string, object>;
					long uid = long.Parse(nodeDic["Id"].ToString());
					StrongEventInfo info = new StrongEventInfo();
					info.cost = int.Parse(nodeDic["CostDiamond"].ToString());
					info.grade = int.Parse(nodeDic["Level"].ToString());
					info.id = uid;
					CorpsMemberModel member = corps.GetMember(uid);
					
					if (member != null)
						info.user = member.name;
					model.AddEvent(info);
				}
			}
			// StopReason is a numeric ExceptionState telling why the upgrade run ended.
			model.reason = (ExceptionState)int.Parse(bodyDic["StopReason"].ToString());
			corps.strongestCost = int.Parse(bodyDic["MaxNeed"].ToString());
			model.needToMax = corps.strongestCost;
			model.leaderAttack = int.Parse(bodyDic["LeadAtt"].ToString());
			// TotalAtt includes the leader, so the members' share is the difference, for example
			// TotalAtt 1500 and LeadAtt 300 give childAttack 1200.
			model.childAttack = int.Parse(bodyDic["TotalAtt"].ToString()) - model.leaderAttack;
			// The active list is re-requested before OnRoleStronger is sent, but its response
			// arrives later, so listeners first see the old member list.
			GetActiveDutyMembers();
			IONotifyManager.SendNotify(IONotifyType.OnRoleStronger, model);
			IONotifyManager.SendNotify(IONotifyType.OnRoleRefresh, null);
		}
		
		/// <summary>
		/// Unlike the parent and child rank pages, these rows carry their rank from the server;
		/// OnCommissionRanks is sent only when a Ranks list is present.
		/// </summary>
		private void DoCommissionTopComplete(Dictionary<string, object> bodyDic)
		{
			SocityModel socity = account.owner.socity;
			List<object> nodeArr = bodyDic["Ranks"] as List<object>;
			
			if (nodeArr != null)
			{
				for (int i = 0; i < nodeArr.Count; ++ i)
				{
					Dictionary<string, object> nodeDic = nodeArr[i] as Dictionary<string, object>;
					RankInfo info = new RankInfo();
					info.id = long.Parse(nodeDic["Id"].ToString());
					info.uid = info.id.ToString();
					info.score = int.Parse(nodeDic["TotalMoney"].ToString());
					info.rank = int.Parse(nodeDic["Rank"].ToString());
					socity.AddTopRank(info);
				}
				IONotifyManager.SendNotify(IONotifyType.OnCommissionRanks, null);
			}
		}
		
		private void DoWeeksCommissionComplete(Dictionary<string, object> bodyDic)
		{
			// A new object replaces any earlier weekly summary. Week1 to Week5 are added in that
			// order, so the fifth week is always the last entry.
			CommissionWeekInfo model = new CommissionWeekInfo();
			model.id = long.Parse(bodyDic["Id"].ToString());
			model.nowWeek = int.Parse(bodyDic["WeekMonth"].ToString());
			model.AddCommission(int.Parse(bodyDic["Week1"].ToString()));
			model.AddCommission(int.Parse(bodyDic["Week2"].ToString()));
			model.AddCommission(int.Parse(bodyDic["Week3"].ToString()));
			model.AddCommission(int.Parse(bodyDic["Week4"].ToString()));
			model.AddCommission(int.Parse(bodyDic["Week5"].ToString()));
			account.owner.socity.commissionWeek = model;
			IONotifyManager.SendNotify(IONotifyType.OnCommissionWeeks, null);
		}
		
		/// <summary>
		/// Builds the owner's own corps entry from the response; the attack split is the same
		/// TotalAtt minus LeadAtt as elsewhere.
		/// </summary>
		private void DoMyCorpsComplete(Dictionary<string, object> bodyDic)
		{
			RoleModel role = account.owner;
			CorpsMemberModel model = new CorpsMemberModel();
			model.ID = long.Parse(bodyDic["Id"].ToString());
			model.UID = model.ID.ToString();
			model.command = int.Parse(bodyDic["Command"].ToString());
			model.leaderAttack = int.Parse(bodyDic["LeadAtt"].ToString());
			model.childAttack = int.Parse(bodyDic["TotalAtt"].ToString()) - model.leaderAttack;
			
			// An ID below 1 means no own entry is set yet, so the first response creates it with
			// the role name; later responses only go through UpdateMine.
			if (role.corps.mine.ID < 1)
			{
				role.corps.SetMine(model, role.name);
			}
			
			// Each Attrs row is a Type code and a float Value added to the model's attributes
			// before UpdateMine applies the model.
			List<object> nodeArr = bodyDic["Attrs"] as List<object>;
			
			if (nodeArr != null)
			{
				for (int i = 0; i < nodeArr.Count; ++ i)
				{
					Dictionary<string, object> nodeDic = nodeArr[i] as Dictionary<string, object>;
					int type = int.Parse(nodeDic["Type"].ToString());
					float value = float.Parse(nodeDic["Value"].ToString());
					model.attribute.AddInfo((AttributeType)type, value);
				}
			}
			role.corps.UpdateMine(model);
			
			// Clears the loading flag that GetMyCorps raised when it sent the request.
			ZLoadingController.Instance.loading = false;
			
			IONotifyManager.SendNotify(IONotifyType.OnCorpsUpdateMine, null);
		}
		
		private void DoUpdateMemberComplete(Dictionary<string, object> bodyDic)
		{
			RoleModel role = account.owner;
			Dictionary<string, object> nodeDic = bodyDic["MemberInfo"] as Dictionary<string, object>;
			int lead = int.Parse(bodyDic["Lead"].ToString());			
			// Lead sits beside MemberInfo in the body, not inside it, so it is passed to
			// CreateMember separately.
			CorpsMemberModel model = CreateMember(nodeDic, lead);
			CorpsMemberModel exist = role.corps.GetMember(model.ID);
			
			// The comparison runs before UpdateMember stores the new data, so a change in fight
			// state, or a new member who is already fighting, triggers a refresh of the owner's
			// corps totals.
			if (exist != null)
			{
				if (exist.isFight != model.isFight)
					GetMyCorps();
			}
			else if (model.isFight)
			{
				GetMyCorps();
			}
			role.corps.UpdateMember(model);
			
			ZLoadingController.Instance.loading = false;
			
			IONotifyManager.SendNotify(IONotifyType.OnCorpsUpdateMember, model);
		}
		
		/// <summary>
		/// The response Member field is a list of IDs that are now fighting; each known member is
		/// flagged and the reserve count shrinks to match.
		/// </summary>
		private void DoUpdateFightersComplete(Dictionary<string, object> bodyDic)
		{
			List<object> nodeArr = bodyDic["Member"] as List<object>;
			CorpsModel corps = account.owner.corps;
			
			if (nodeArr != null && nodeArr.Count > 0)
			{
				for (int i = 0; i < nodeArr.Count; ++ i)
				{
					// The direct (long) cast unboxes, so each element must already be a boxed
					// long; a boxed int here would throw InvalidCastException.
					CorpsMemberModel model = corps.GetMember((long)nodeArr[i]);
					
					if (model != null)
					{
						model.isFight = true;
						// The reserve count never goes below zero: from 1 it drops to 0, and from
						// 0 the decrement gives -1, which is clamped back to 0.
						corps.reserves.total--;
						if (corps.reserves.total < 1)
							corps.reserves.total = 0;
						corps.UpdateMember(model);
					}
				}
			}
			IONotifyManager.SendNotify(IONotifyType.OnCorpsUpdateFighters, null);
			// Fighters changed, so the owner's totals are re-requested after listeners are told.
			GetMyCorps();
		}
		
		/// <summary>
		/// The reverse move: the member leaves battle, loses its slot index and raises the reserve
		/// count by one, with no upper clamp.
		/// </summary>
		private void DoUpdateFighterComplete(Dictionary<string, object> bodyDic)
		{
			long id = long.Parse(bodyDic["Member"].ToString());
			CorpsMemberModel model = account.owner.corps.GetMember(id);
			
			if (model != null)
			{
				model.isFight = false;
				model.slotIndex = 0;
				account.owner.corps.reserves.total++;
				account.owner.corps.UpdateMember(model);
			}
			IONotifyManager.SendNotify(IONotifyType.OnCorpsUpdateFighters, null);
			GetMyCorps();
		}
		
		/// <summary>
		/// Each BatleMembers entry wraps a MemberInfo dictionary plus a Lead value, and each
		/// becomes a member through UpdateMember.
		/// </summary>
		private void DoActiveDutyComplete(Dictionary<string, object> bodyDic)
		{
			RoleModel role = account.owner;
			List<object> args = bodyDic["BatleMembers"] as List<object>;
			
			if (args != null)
			{
				for (int i = 0; i < args.Count; ++ i)
				{
					Dictionary<string, object> memberDict = args[i] as Dictionary<string, object>;
					Dictionary<string, object> member = memberDict["MemberInfo"] as Dictionary<string, object>;
					int lead = int.Parse(memberDict["Lead"].ToString());
					CorpsMemberModel item = CreateMember(member, lead);
					role.corps.UpdateMember(item);
				}
			}
			ZLoadingController.Instance.loading = false;
			
			IONotifyManager.SendNotify(IONotifyType.OnCorpsActiveDuty, null);
			// After the active list, the first reserve page of 60 is requested, then the grandson
			// counts; their responses arrive later through LoadedComplete.
			GetReserveDutyMembers(60);
			GetGrandSons();
		}
		
		private void DoReserveDutyComplete(Dictionary<string, object> bodyDic)
		{
			CorpsModel corps = account.owner.corps;
			// The server total replaces the stored reserve count, while the page rows are merged
			// through UpdateMember.
			corps.reserves.total = int.Parse(bodyDic["Total"].ToString());
			List<object> args = bodyDic["UnBatttleMembers"] as List<object>;
			int argsNum = 0;
			
			if (args != null)
			{
				argsNum = args.Count;
				for (int i = 0; i < argsNum; ++ i)
				{
					Dictionary<string, object> memberDict = args[i] as Dictionary<string, object>;
					Dictionary<string, object> member = memberDict["MemberInfo"] as Dictionary<string, object>;
					int lead = int.Parse(memberDict["Lead"].ToString());
					CorpsMemberModel item = CreateMember(member, lead);
					corps.UpdateMember(item);
				}
			}
			// The number of rows in this page, or 0 when the list is absent, goes to listeners so
			// they can tell whether more pages came back.
			IONotifyManager.SendNotify(IONotifyType.OnCorpsReserveDuty, argsNum);
		}
		
		private void DoUpgradeMemberComplete(Dictionary<string, object> bodyDic)
		{
			//获取下级账户的本阶级等级
			long uid = long.Parse(bodyDic["Member"].ToString());
			CorpsMemberModel member = account.owner.corps.GetMember(uid);
			
			if (member != null)
			{
				member.upGrade = int.Parse(bodyDic["Lv"].ToString());
			}
			//现在玩家等级
			int grade = int.Parse(bodyDic["RoleLv"].ToString());
			
			// The owner's grade only moves upward; an equal or lower RoleLv leaves it alone and
			// sends no upgrade notification.
			if (grade > account.owner.grade)
			{
				account.owner.grade = grade;
				account.owner.isUpgrade = true;
				IONotifyManager.SendNotify(IONotifyType.OnRoleUpgrade, grade);
			}
			IONotifyManager.SendNotify(IONotifyType.OnRoleRefresh, null);
			// Both the upgraded member and the owner's corps are re-requested so their derived
			// values come from the server.
			GetMember(uid);
			GetMyCorps();
		}
		
		/// <summary>
		/// Maps a MemberInfo dictionary into a new member, or returns null for a null or empty
		/// dictionary. The leader name copies ShowName, and any BattleState above zero counts as
		/// fighting.
		/// </summary>
		private CorpsMemberModel CreateMember(Dictionary<string, object> nodeDic, int lead)
		{
			if (nodeDic == null || nodeDic.Count < 1)
				return null;
			CorpsMemberModel model = new CorpsMemberModel();
			model.ID = long.Parse(nodeDic["Id"].ToString());
			model.sex = int.Parse(nodeDic["Sex"].ToString());
			model.UID = model.ID.ToString();
			model.grade = int.Parse(nodeDic["Lv"].ToString());
			model.name = nodeDic["ShowName"].ToString();
			model.leaderName = model.name;
			model.lead = lead;
			model.upGrade = int.Parse(nodeDic["LeginLv"].ToString());
			model.member = int.Parse(nodeDic["TotalCount"].ToString());
			model.fighters = int.Parse(nodeDic["BattleCount"].ToString());
			model.command = int.Parse(nodeDic["Command"].ToString());
			model.leaderAttack = int.Parse(nodeDic["LeadAtt"].ToString());
			// For example TotalAtt 800 and LeadAtt 200 give childAttack 600.
			model.childAttack = int.Parse(nodeDic["TotalAtt"].ToString()) - model.leaderAttack;
			model.isFight = int.Parse(nodeDic["BattleState"].ToString()) > 0;
			return model;
		}
		
		private RankInfo CreateRankMember(Dictionary<string, object> nodeDic)
		{
			return new RankInfo();
		}
		/// <summary>
		/// 尝试对下级账户进行升级
		/// </summary>
		public void TryUpgradeMember(string user)
		{
			if (!CheckNetwork())
				return;
			// CheckUID returning 0 means the user string gave no usable ID, so nothing is sent and
			// the loading flag is not raised.
			long id = CheckUID(user);
			
			if (id == 0)
				return;
			// Only some response handlers clear this flag again, such as DoMyCorpsComplete,
			// DoUpdateMemberComplete and DoActiveDutyComplete.
			ZLoadingController.Instance.loading = true;
			Dictionary<string, object> dict = new Dictionary<string, object> ();
			dict.Add("Member", id);
			WWWForm form = CreatePostForm(ModuleCode.Corps, (int)CorpsCode.UpgradeMember, dict);
			// The load key is the two enum names joined by an underscore.
			ZWWWController.Load(ModuleCode.Corps + "_" + CorpsCode.UpgradeMember, (int)ModuleCode.Corps, IOContext.HTTP_SERVER_OPTION, form);
		}
		/// <summary>
		/// 尝试设置军团多成员为战斗成员
		/// </summary>
		public void TryReservesToActives(PositionInfo[] list)
		{
			if (list == null || list.Length < 1)
				return;
			
			if (!CheckNetwork())
				return;
			ZLoadingController.Instance.loading = true;
			Dictionary<string, object> dict = new Dictionary<string, object> ();
			// The request carries the whole intended fighter list: the chosen reserves whose IDs
			// are valid, then every current active member. For example, 2 chosen plus 3 active
			// send 5 IDs.
			List<long> args = new List<long>();
			
			for (int i = 0; i < list.Length; ++ i)
			{
				long id = CheckUID(list[i].user);
				
				if (id != 0)
				{
					args.Add(id);
				}
			}
			//添加原有的战斗列表成员
			List<CorpsMemberModel> actives = account.owner.corps.activeMembers;
			
			for (int i = 0; i < actives.Count; ++ i)
			{
				args.Add(actives[i].ID);
			}
			// The IDs go as an array under Member; the response is handled by
			// DoUpdateFightersComplete.
			dict.Add("Member", args.ToArray());
			WWWForm form = CreatePostForm(ModuleCode.Corps, (int)CorpsCode.SetFightMemeber, dict);
			ZWWWController.Load(ModuleCode.Corps + "_" + CorpsCode.SetFightMemeber, (int)ModuleCode.Corps, IOContext.HTTP_SERVER_OPTION, form);
		}
		/// <summary>
		/// 尝试设置军团单成员为战斗成员
		/// </summary>
		public void TryReserveToActive(PositionInfo info)
		{
			// An empty user returns before the network check or loading flag.
			if (string.IsNullOrEmpty(info.user))
				return;
			
			if (!CheckNetwork())
				return;
			long id = CheckUID(info.user);
			
			if (id == 0)
				return;
			ZLoadingController.Instance.loading = true;
			Dictionary<string, object> parms = new Dictionary<string, object> ();
			parms.Add("Member", id);
			// This uses the same SetFightMemeber command as the multi-member call, but sends one
			// ID instead of an array.
			WWWForm form = CreatePostForm(ModuleCode.Corps, (int)CorpsCode.SetFightMemeber, parms);
			ZWWWController.Load(ModuleCode.Corps + "_" + CorpsCode.SetFightMemeber, (int)ModuleCode.Corps, IOContext.HTTP_SERVER_OPTION, form);
		}
		/// <summary>
		/// 尝试设置军团单成员为未战斗状态
		/// </summary>
		public void TryActiveToReserve(string user)
		{
			if (!CheckNetwork())
				return;
			long id = CheckUID(user);
			
			if (id == 0)
				return;
			ZLoadingController.Instance.loading = true;
			Dictionary<string, object> parms = new Dictionary<string, object> ();
			parms.Add("Member", id);
			// The response is handled by DoUpdateFighterComplete, which moves the member back to
			// the reserves.
			WWWForm form = CreatePostForm(ModuleCode.Corps, (int)CorpsCode.SetMemberUnBattle, parms);
			ZWWWController.Load(ModuleCode.Corps + "_" + CorpsCode.SetMemberUnBattle, (int)ModuleCode.Corps, IOContext.HTTP_SERVER_OPTION, form);
		}
		/// <summary>
		/// 尝试绑定上级邀请码
		/// </summary>
		public void TryBandCode(string code)
		{
			if (!CheckNetwork())
				return;
			ZLoadingController.Instance.loading = true;
			Dictionary<string, object> parms = new Dictionary<string, object> ();
			// The code is sent as given, without a local format check; the response adds the
			// parent ID and diamonds.
			parms.Add("Code", code);
			WWWForm form = CreatePostForm(ModuleCode.Corps, (int)CorpsCode.BindCode, parms);
			ZWWWController.Load(ModuleCode.Corps + "_" + CorpsCode.BindCode, (int)ModuleCode.Corps, IOContext.HTTP_SERVER_OPTION, form);
		}
		/// <summary>
		/// 获得礼包码的奖励
		/// </summary>
		public void GetGifts(string code)
		{
			if (!CheckNetwork())
				return;
			ZLoadingController.Instance.loading = true;
			Dictionary<string, object> parms = new Dictionary<string, object> ();
			// Gift codes go under GiftCode; the reward comes back as AddDiamond in the GetGift
			// branch.
			parms.Add("GiftCode", code);
			WWWForm form = CreatePostForm(ModuleCode.Corps, (int)CorpsCode.GetGift, parms);
			ZWWWController.Load(ModuleCode.Corps + "_" + CorpsCode.GetGift, (int)ModuleCode.Corps, IOContext.HTTP_SERVER_OPTION, form);
		}
		/// <summary>
		/// 领取邀请激活码累计的奖励
		/// </summary>
		public void GetInvitedReward()
		{
			if (!CheckNetwork())
				return;
			ZLoadingController.Instance.loading = true;
			// No parameters are needed; the server answers with RewardCount and RewardDiamond.
			WWWForm form = CreatePostForm(ModuleCode.Corps, (int)CorpsCode.GetInviteAward, null);
			ZWWWController.Load(ModuleCode.Corps + "_" + CorpsCode.GetInviteAward, (int)ModuleCode.Corps, IOContext.HTTP_SERVER_OPTION, form);
		}
		/// <summary>
		/// 尝试获得指定玩家信息
		/// </summary>
		public void GetMember(long id)
		{
			if (!CheckNetwork())
				return;
			ZLoadingController.Instance.loading = true;
			Dictionary<string, object> parms = new Dictionary<string, object> ();
			// The key is spelled Memberid as the server expects it here; the reply runs through
			// DoUpdateMemberComplete.
			parms.Add("Memberid", id);
			WWWForm form = CreatePostForm(ModuleCode.Corps, (int)CorpsCode.GetMember, parms);
			ZWWWController.Load(ModuleCode.Corps + "_" + CorpsCode.GetMember, (int)ModuleCode.Corps, IOContext.HTTP_SERVER_OPTION, form);
		}
		/// <summary>
		/// 尝试读取我的军团信息
		/// </summary>
		public void GetMyCorps()
		{
			if (!CheckNetwork())
				return;
			ZLoadingController.Instance.loading = true;
			// The reply goes to DoMyCorpsComplete, which rebuilds the owner's own corps entry.
			WWWForm form = CreatePostForm(ModuleCode.Corps, (int)CorpsCode.GetMyBattleInfo, null);
			ZWWWController.Load(ModuleCode.Corps + "_" + CorpsCode.GetMyBattleInfo, (int)ModuleCode.Corps, IOContext.HTTP_SERVER_OPTION, form);
		}
		/// <summary>
		/// 获取军团战斗成员列表
		/// </summary>
		public void GetActiveDutyMembers()
		{
			if (!CheckNetwork())
				return;
			ZLoadingController.Instance.loading = true;
			// The reply starts the chain in DoActiveDutyComplete, which goes on to request
			// reserves and grandson counts.
			WWWForm form = CreatePostForm(ModuleCode.Corps, (int)CorpsCode.GetFightMemebers, null);
			ZWWWController.Load(ModuleCode.Corps + "_" + CorpsCode.GetFightMemebers, (int)ModuleCode.Corps, IOContext.HTTP_SERVER_OPTION, form);
		}
		/// <summary>
		/// 获得军团未战斗成员列表
		/// </summary>
		public void GetReserveDutyMembers(int num)
		{
			if (!CheckNetwork())
				return;
			Dictionary<string, object> parms = new Dictionary<string, object> ();
			// Start is the number of reserves already loaded, so each call asks for the next page;
			// with 60 loaded, the next call sends Start 60 and Count num.
			parms.Add("Start", account.owner.corps.reserves.collections.Count);
			parms.Add("Count", num);
			ZLoadingController.Instance.loading = true;
			WWWForm form = CreatePostForm(ModuleCode.Corps, (int)CorpsCode.GetUnFighterMemebers, parms);
			ZWWWController.Load(ModuleCode.Corps + "_" + CorpsCode.GetUnFighterMemebers, (int)ModuleCode.Corps, IOContext.HTTP_SERVER_OPTION, form);
		}
		/// <summary>
		/// 读取我的军团和社团排名
		/// </summary>
		public void GetMyRank()
		{
			if (!CheckNetwork())
				return;
			ZLoadingController.Instance.loading = true;
			WWWForm form = CreatePostForm(ModuleCode.Corps, (int)CorpsCode.GetMyRank, null);
			ZWWWController.Load(ModuleCode.Corps + "_" + CorpsCode.GetMyRank, (int)ModuleCode.Corps, IOContext.HTTP_SERVER_OPTION, form);
		}
		/// <summary>
		/// 读取排名列表
		/// </summary>
		public void GetRankMembers(int num, bool parent)
		{
			if (!CheckNetwork())
				return;
			ZLoadingController.Instance.loading = true;
			Dictionary<string, object> parms = new Dictionary<string, object> ();
			// Count is shared, while Start and the command depend on which list is paged; Start is
			// that list's current row count.
			parms.Add("Count", num);
			
			if (parent)
			{
				parms.Add("Start", account.owner.socity.parentPages.collections.Count);
				WWWForm form = CreatePostForm(ModuleCode.Corps, (int)CorpsCode.GetParentRanks, parms);
				ZWWWController.Load(ModuleCode.Corps + "_" + CorpsCode.GetParentRanks, (int)ModuleCode.Corps, IOContext.HTTP_SERVER_OPTION, form);
			}
			else
			{
				parms.Add("Start", account.owner.socity.childPages.collections.Count);
				WWWForm form = CreatePostForm(ModuleCode.Corps, (int)CorpsCode.GetChildRanks, parms);
				ZWWWController.Load(ModuleCode.Corps + "_" + CorpsCode.GetChildRanks, (int)ModuleCode.Corps, IOContext.HTTP_SERVER_OPTION, form);
			}
		}
		/// <summary>
		/// 尝试给指定军团增加一次免费赠送资源
		/// </summary>
		public void TrySendGift(long id)
		{
			if (!CheckNetwork())
				return;
			ZLoadingController.Instance.loading = true;
			Dictionary<string, object> parms = new Dictionary<string, object> ();
			parms.Add("MemberID", id);
			// The ID is recorded in giftMembers before the request goes out, whatever the server
			// answers.
			account.owner.giftMembers.Add(id);
			WWWForm form = CreatePostForm(ModuleCode.Corps, (int)CorpsCode.GiftMember, parms);
			ZWWWController.Load(ModuleCode.Corps + "_" + CorpsCode.GiftMember, (int)ModuleCode.Corps, IOContext.HTTP_SERVER_OPTION, form);
		}
		/// <summary>
		/// 尝试提升军团士兵战力
		/// </summary>
		public void TryStronger()
		{
			if (!CheckNetwork())
				return;
			ZLoadingController.Instance.loading = true;
			// The result arrives in DoStrongerComplete as a StrongerModel plus a refreshed cost.
			WWWForm form = CreatePostForm(ModuleCode.Corps, (int)CorpsCode.StrongMe, null);
			ZWWWController.Load(ModuleCode.Corps + "_" + CorpsCode.StrongMe, (int)ModuleCode.Corps, IOContext.HTTP_SERVER_OPTION, form);
		}
		/// <summary>
		/// 获得战力最强需要的钻石
		/// </summary>
		public void GetStrongestCost()
		{
			if (!CheckNetwork())
				return;
			ZLoadingController.Instance.loading = true;
			// The reply only updates the cached strongestCost and sends it on.
			WWWForm form = CreatePostForm(ModuleCode.Corps, (int)CorpsCode.GetStrongestCost, null);
			ZWWWController.Load(ModuleCode.Corps + "_" + CorpsCode.GetStrongestCost, (int)ModuleCode.Corps, IOContext.HTTP_SERVER_OPTION, form);
		}
		/// <summary>
		/// 尝试获得分红排名
		/// </summary>
		public void GetCommissionRanks()
		{
			if (!CheckNetwork())
				return;
			ZLoadingController.Instance.loading = true;
			// Rows come back with their server-side rank and are added through AddTopRank.
			WWWForm form = CreatePostForm(ModuleCode.Corps, (int)CorpsCode.GetCommissionRank, null);
			ZWWWController.Load(ModuleCode.Corps + "_" + CorpsCode.GetCommissionRank, (int)ModuleCode.Corps, IOContext.HTTP_SERVER_OPTION, form);
		}
		/// <summary>
		/// 尝试获得周报和月报分红统计
		/// </summary>
		public void GetWeeksCommission()
		{
			if (!CheckNetwork())
				return;
			ZLoadingController.Instance.loading = true;
			// The reply fills a fresh weekly summary in DoWeeksCommissionComplete.
			WWWForm form = CreatePostForm(ModuleCode.Corps, (int)CorpsCode.GetWeekCommission, null);
			ZWWWController.Load(ModuleCode.Corps + "_" + CorpsCode.GetWeekCommission, (int)ModuleCode.Corps, IOContext.HTTP_SERVER_OPTION, form);
		}
		/// <summary>
		/// 获取战斗成员和未战斗成员人数
		/// </summary>
		public void GetGrandSons()
		{
			if (!CheckNetwork())
				return;
			ZLoadingController.Instance.loading = true;
			// The reply sets the fighting grandson count and the reserve totals.
			WWWForm form = CreatePostForm(ModuleCode.Corps, (int)CorpsCode.GetGrandSons, null);
			ZWWWController.Load(ModuleCode.Corps + "_" + CorpsCode.GetGrandSons, (int)ModuleCode.Corps, IOContext.HTTP_SERVER_OPTION, form);
		}
		/// <summary>
		/// 尝试获得VIP分红预测
		/// </summary>
		public void GetVIPCommission(int vip)
		{
			// A VIP level below 1 gets an empty VIPCommissionInfo at once, with no request.
			if (vip < 1)
			{
				IONotifyManager.SendNotify(IONotifyType.OnVIPCommissionUpdate, new VIPCommissionInfo());
				return;
			}
			VIPCommissionInfo info = account.GetVIPCommission(vip);
			
			// A grade above zero means the account already holds an answer for this level, so it
			// is sent without a request.
			if (info.grade > 0)
			{
				IONotifyManager.SendNotify(IONotifyType.OnVIPCommissionUpdate, info);
				return;
			}
			
			if (!CheckNetwork())
				return;
			ZLoadingController.Instance.loading = true;
			Dictionary<string, object> parms = new Dictionary<string, object> ();
			// The requested level goes under AddVipLv; the reply is stored only if its Id is the
			// owner's.
			parms.Add("AddVipLv", vip);
			WWWForm form = CreatePostForm(ModuleCode.Corps, (int)CorpsCode.GetVIPDividends, parms);
			ZWWWController.Load(ModuleCode.Corps + "_" + CorpsCode.GetVIPDividends, (int)ModuleCode.Corps, IOContext.HTTP_SERVER_OPTION, form);
		}
		/// <summary>
		/// 尝试获得下级分红预测
		/// </summary>
		public void GetMemberCommission(long member)
		{
			if (!CheckNetwork())
				return;
			ZLoadingController.Instance.loading = true;
			Dictionary<string, object> parms = new Dictionary<string, object> ();
			// The reply is handled in the GetMemberDividends branch, which adds gold figures to
			// that member's offers.
			parms.Add("Member", member);
			WWWForm form = CreatePostForm(ModuleCode.Corps, (int)CorpsCode.GetMemberDividends, parms);
			ZWWWController.Load(ModuleCode.Corps + "_" + CorpsCode.GetMemberDividends, (int)ModuleCode.Corps, IOContext.HTTP_SERVER_OPTION, form);
		}
	}
}
