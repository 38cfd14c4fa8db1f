/*
 * Fetches friend and system mail and claims mail attachments, updating the owner's mail store and
 * attributes from the replies. GetFriendMails, GetSystemMails and AcceptGift post Mail-module
 * requests, and LoadedComplete, which Init registers, parses each reply and switches on its MsgId.
 * Each stored mail is keyed by a uid made of "Friend_" or "System_" plus its numeric id.
 * CreateMailInfo builds that key and DoAcceptMailComplete rebuilds it to remove claimed mail, so
 * both must use the same prefixes.
 */
using UnityEngine; 
using System; 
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
	/// Mail messager.
	/// </summary>
	public class MailMessager : BaseMessager 
	{ 
		/// <summary>
		/// Initializes a new instance of the MailMessager class.
		/// </summary>
		/// <param name="model">Model.</param>
		public MailMessager (AccountModel model) : base (model) 
		{ 
		} 
		/// <summary>
		/// Init this instance.
		/// </summary>
		protected override void Init () 
		{ 
			ZWWWController.AddListener ((int)ModuleCode.Mail, LoadedComplete); 
		} 
		/// <summary>
		/// Loadeds the complete.
		/// </summary>
		/// <param name="type">Type.</param>
		/// <param name="mess">Messager.</param>
		private void LoadedComplete (HttpStateType type, string mess) 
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
					switch ((MailCode)opt) 
					{ 
					case MailCode.GetFriendMails: 
						List<object> lst = bodyDic ["Mails"] as List<object>; 
                            // The server's total is stored before the list is checked; if Mails is
                            // absent, nothing is added and no OnMailsUpdate is sent.
                            account.owner.mail.friendTotal = int.Parse (bodyDic["Total"].ToString());
						if (lst != null) 
						{ 
							for (int i = 0; i < lst.Count; i++) 
							{ 
								Dictionary<string, object> dic = lst [i] as Dictionary<string, object>; 
								// false marks friend mail, so a mail with id 42 gets the uid
								// "Friend_42".
								MailInfo info = CreateMailInfo (dic, false); 
								account.owner.mail.AddMail (info); 
							} 
							IONotifyManager.SendNotify (IONotifyType.OnMailsUpdate, null); 
						} 
						break; 
					case MailCode.GetSystemMails: 
						List<object> slst = bodyDic ["SysMails"] as List<object>;
						if(slst != null){
							for(int i = 0;i < slst.Count; i++){
								Dictionary<string, object> dic = slst [i] as Dictionary<string, object>; 
								// true marks system mail, so a mail with id 42 gets the uid
								// "System_42" and does not collide with friend mail 42.
								MailInfo info = CreateMailInfo (dic, true); 
								account.owner.mail.AddMail (info); 
							} 
							IONotifyManager.SendNotify (IONotifyType.OnMailsUpdate, null); 
						} 
						break; 
					case MailCode.ReceiveGift:
						DoAcceptMailComplete (bodyDic);
						break;
					} 
				} 
				else 
				{ 
                    IONotifyManager.SendNotify(IONotifyType.OnOptionException, (int)state);
                } 
			} 
		} 
		/// <summary>
		/// Dos the accept mail complete.
		/// </summary>
		/// <param name="bodyDic">Body dic.</param>
		private void DoAcceptMailComplete(Dictionary<string, object> bodyDic)
		{
			List<object> awards = bodyDic ["RecivedGifts"] as List<object>;
			List<GiftInfo> gifts = new List<GiftInfo>();
			int addPower = 0;
			int addGem = 0;
			// Each gift is recorded, with Diamond amounts summed into addGem and Power into
			// addPower: gifts Diamond 10, Power 5 and Diamond 3 give addGem 13 and addPower 5.
			for (int i = 0; i < awards.Count; i++) 
			{
				Dictionary<string,object> dic = awards[i] as Dictionary<string,object>;
				GiftInfo gift = new GiftInfo();
				// The parsed type number is cut to a byte before the enum cast.
				gift.type = (AttributeType)(byte)int.Parse(dic["Type"].ToString());
				gift.number = int.Parse(dic["Num"].ToString());
				if(gift.type == AttributeType.Diamond) addGem += gift.number;
				else if(gift.type == AttributeType.Power) addPower += gift.number;
				gifts.Add(gift);
			}
			//加体力与钻石的处理
			AttributeInfo gem = account.owner.gem;
			// The gem's basic value rises by addGem and its increment is replaced by addGem, while
			// power's increment is raised by addPower on top of its previous value.
			gem.basic = gem.basic + addGem;
			account.owner.gem.increment = addGem;
			AttributeInfo pow = account.owner.power;
			pow.basic = pow.basic + addPower;
			pow = account.owner.power;
			pow.increment = pow.increment + addPower;
			//加体力与钻石的处理 end
			List<object> reciveds = bodyDic["RecivedMails"] as List<object>;
			if(reciveds != null){
				for(int i = 0; i < reciveds.Count; i++){
                    // Claimed friend and system IDs are turned back into prefixed uids so the
                    // entries CreateMailInfo made are the ones removed.
                    string uid = "Friend_" + reciveds[i].ToString();
                    account.owner.mail.RemoveMail (uid);
				}
			}
			List<object> sreceiveds = bodyDic["RecivedSysMails"] as List<object>;
			if(sreceiveds != null){
				for(int i = 0; i < sreceiveds.Count; i++){
                    string uid = "System_" + sreceiveds[i].ToString();
					account.owner.mail.RemoveMail (uid);
				}
			}
			// The gift list is sent with OnMailAccept whether or not any mail was removed.
			IONotifyManager.SendNotify (IONotifyType.OnMailAccept, gifts);
        }
		/// <summary>
		/// Creates the mail info.
		/// </summary>
		/// <returns>The mail info.</returns>
		/// <param name="dic">Dic.</param>
		/// <param name="system">If set to <c>true</c> system.</param>
		private MailInfo CreateMailInfo(Dictionary<string,object> dic,bool system)
		{
			// A null or empty entry yields a default MailInfo instead of throwing.
			if (dic == null || dic.Count < 1) return new MailInfo ();
			MailInfo info;
			info = new MailInfo ();
			info.id = long.Parse (dic ["MailId"].ToString ());
			info.isSystem = system;
            info.uid = "Friend_" + info.id;
            if (system)
                info.uid = "System_" + info.id;
            info.from = long.Parse (dic ["From"].ToString ());
			info.time = dic ["SendTime"].ToString ();
			info.number = int.Parse (dic ["Num"].ToString ());
			info.prop = int.Parse (dic ["AttrID"].ToString ());
			info.type = (AttributeType)(byte)int.Parse (dic ["AttrType"].ToString ());
			info.title = dic ["Title"].ToString ();
			info.content = dic ["Content"].ToString ();
			return info;
        }
		/// <summary>
		/// 获取好友邮件.
		/// </summary>
		/// <param name="num">需要的数量.</param>
		public void GetFriendMails (int num) 
		{ 
			if (!CheckNetwork()) return; 
			ZLoadingController.Instance.loading = true; 
			Dictionary<string, object> dic = new Dictionary<string, object> (); 
			// Start comes from the friendMailCount now held and Count is num, so if that count
			// tracks the friend mail already stored, each call asks for the next num entries.
			dic.Add ("Start",account.owner.mail.friendMailCount);
			dic.Add ("Count",num);
			WWWForm post = CreatePostForm (ModuleCode.Mail, (int)MailCode.GetFriendMails, dic); 
			string key = ModuleCode.Mail + "_" + MailCode.GetFriendMails; 
			ZWWWController.Load (key, (int)ModuleCode.Mail, IOContext.HTTP_SERVER_OPTION, post); 
		} 
		/// <summary>
		/// 获取系统邮件.
		/// </summary>
		public void GetSystemMails () 
		{ 
			if (!CheckNetwork()) return; 
			ZLoadingController.Instance.loading = true; 
			WWWForm post = CreatePostForm (ModuleCode.Mail, (int)MailCode.GetSystemMails, null); 
			string key = ModuleCode.Mail + "_" + MailCode.GetSystemMails; 
			ZWWWController.Load (key, (int)ModuleCode.Mail, IOContext.HTTP_SERVER_OPTION, post); 
		} 
		/// <summary>
		/// 接受邮件的奖励.
		/// </summary>
		/// <param name="uid">邮件Id.</param>
        public void AcceptGift (string uid) 
		{ 
			if (!CheckNetwork()) return; 
			ZLoadingController.Instance.loading = true; 
			// The uid must name a stored mail, and its isSystem flag decides which array carries
			// the id.
			MailInfo info = account.owner.mail.GetMail (uid);
			Dictionary<string, object> dic = new Dictionary<string, object> ();
			// Both arrays are always sent, with the id in the one that matches the mail's kind:
			// system mail 7 sends ReciveSysMails [7] and ReciveMails [].
			if(info.isSystem){
				dic.Add ("ReciveSysMails",new long[]{info.id}); 
				dic.Add ("ReciveMails",new long[0]); 
			}
			else{
				dic.Add ("ReciveSysMails",new long[0]); 
				dic.Add ("ReciveMails",new long[]{info.id}); 
			}
			WWWForm post = CreatePostForm (ModuleCode.Mail, (int)MailCode.ReceiveGift, dic); 
			string key = ModuleCode.Mail + "_" + MailCode.ReceiveGift; 
			ZWWWController.Load (key, (int)ModuleCode.Mail, IOContext.HTTP_SERVER_OPTION, post); 
		} 
	} 
} 
