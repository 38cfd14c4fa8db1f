/*
 * Requests the player's completed-mission list and mission rewards for the Mission module, keeping
 * account.owner.endMissions in step with the replies. GetAllMissions and GetAward post the
 * requests, and LoadedComplete, which Init registers, switches on the reply's MsgId and sends the
 * matching notifications.
 */
using UnityEngine; 
using System.Collections.Generic; 
using ZStart.Core; 
using ZStart.Core.Enum; 
using ZStart.Core.Util; 
using ZStart.Core.Common; 
using ZStart.Core.Model; 
using ZStart.Core.Controller; 
using SelneRo.IO.Enum; 
using SelneRo.IO.Manager; 
using SelneRo.IO.Model; 
 
namespace SelneRo.IO.Messager
{
	/// <summary>
	/// Mission messager.
	/// </summary>
	public class MissionMessager : BaseMessager 
	{ 
		public MissionMessager (AccountModel model) : base (model) 
		{ 
		} 
		/// <summary>
		/// Init this instance.
		/// </summary>
		protected override void Init () 
		{ 
			ZWWWController.AddListener ((int)ModuleCode.Mission, LoadedComplete); 
		} 
		/// <summary>
		/// Loadeds the complete.
		/// </summary>
		/// <param name="type">Http type.</param>
		/// <param name="mess">Messager.</param>
		protected void LoadedComplete (HttpStateType type, string mess) 
		{ 
			if (type != HttpStateType.Success) 
			{ 
				IONotifyManager.SendNotify (IONotifyType.OnHttpState, type); 
			} 
			else 
			{ 
				int mod = 0; 
				int opt = 0; 
				Dictionary<string, object> bodyDic; 
				ExceptionState state = CheckResult (mess, out bodyDic, out mod, out opt); 
				if (state == ExceptionState.Success) 
				{ 
					RoleModel role = account.owner; 
					switch ((MissionCode)opt) 
					{ 
					case MissionCode.GetCompletedMissions: 
						// The list is cleared first and rebuilt from MissionComplete, so a missing
						// list leaves it empty and OnMissionsUpdate is still sent.
						role.endMissions.Clear (); 
						List<object> lst = bodyDic ["MissionComplete"] as List<object>; 
						if (lst != null) 
						{ 
							for (int i = 0; i < lst.Count; i++) 
							{ 
								role.endMissions.Add (int.Parse (lst [i].ToString ())); 
							} 
						} 
						IONotifyManager.SendNotify (IONotifyType.OnMissionsUpdate, null); 
						break; 
					case MissionCode.GetRewardMission:
						// The MissionID from the reply is appended to endMissions, OnMissionAward
						// then carries that ID, and OnRoleRefresh follows.
						int missionId = int.Parse (bodyDic ["MissionID"].ToString ()); 
						role.endMissions.Add (missionId); 
						IONotifyManager.SendNotify (IONotifyType.OnMissionAward, missionId);
						IONotifyManager.SendNotify (IONotifyType.OnRoleRefresh, null);
						break; 
					} 
				} 
				else 
				{ 
					IONotifyManager.SendNotify (IONotifyType.OnOptionException, (int)state);
				} 
			} 
		} 
		/// <summary>
		/// Gets all missions.
		/// </summary>
		public void GetAllMissions () 
		{ 
			if (!CheckNetwork()) return; 
			ZLoadingController.Instance.loading = true; 
			// Sends the GetCompletedMissions code, whose reply rebuilds endMissions.
			WWWForm post = CreatePostForm (ModuleCode.Mission, (int)MissionCode.GetCompletedMissions, null); 
			string key = ModuleCode.Mission + "_" + MissionCode.GetCompletedMissions; 
			ZWWWController.Load (key, (int)ModuleCode.Mission, IOContext.HTTP_SERVER_OPTION, post); 
		} 
		/// <summary>
		/// Gets the award.
		/// </summary>
		/// <param name="mission">Mission.</param>
		public void GetAward (int mission) 
		{ 
			if (!CheckNetwork()) return; 
			ZLoadingController.Instance.loading = true; 
			Dictionary<string, object> dic = new Dictionary<string, object> (); 
			// The mission is sent as MissionID; the ID recorded is the one in the reply, not this
			// argument.
			dic.Add ("MissionID", mission); 
			WWWForm post = CreatePostForm (ModuleCode.Mission, (int)MissionCode.GetRewardMission, dic); 
			string key = ModuleCode.Mission + "_" + MissionCode.GetRewardMission; 
			ZWWWController.Load (key, (int)ModuleCode.Mission, IOContext.HTTP_SERVER_OPTION, post); 
		} 
	} 
}
