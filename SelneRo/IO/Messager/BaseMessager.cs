/*
 * Shared base for the HTTP message classes: it builds outgoing POST forms and unpacks server
 * replies. A subclass calls CreatePostForm, which wraps the module, message and body JSON from
 * CreateBodyJson together with the account session, and then queues the form itself. The reply
 * goes to CheckResult, which turns the ErrID field into an ExceptionState and pulls out the
 * MsgBody dictionary. The constructor stores the AccountModel before calling the virtual Init, so
 * subclass Init overrides already see the account and can register their response listeners there.
 */
using UnityEngine; 
using System.Collections.Generic; 
using System.Text; 
using ZStart.Core; 
using ZStart.Core.Common; 
using ZStart.Core.Util; 
using ZStart.Core.Controller; 
using ZStart.Core.Enum; 
using ZStart.Core.Model; 
using SelneRo.IO.Model; 
using SelneRo.IO.Manager; 
using SelneRo.IO.Enum; 
 
namespace SelneRo.IO.Messager 
{ 
	/// <summary>
	/// Holds the shared AccountModel; its session is read each time CreatePostForm runs, so
	/// whatever value it has at build time is sent as Cookies.
	/// </summary>
	public class BaseMessager 
	{ 
		/// <summary>
		/// Common data source.
		/// </summary>
		protected AccountModel account;

		/// <summary>
		/// Initializes a new instance of the BaseMessager class.
		/// </summary>
		/// <param name="model">数据源</param>
		public BaseMessager (AccountModel model) 
		{ 
			this.account = model; 
			// Init runs from the base constructor, before any subclass constructor body, so
			// overrides can rely on field initializers but not on anything a subclass constructor
			// assigns.
			this.Init(); 
		} 
		/// <summary>
		/// Init this instance.
		/// </summary>
		protected virtual void Init () 
		{ 
		} 
		/// <summary>
		/// 获取接口ID.
		/// </summary>
		/// <returns>The http ID.</returns>
		/// <param name="module">模块</param>
		/// <param name="opt">操作</param>
		protected int GetHttpID (int module, int opt) 
		{ 
			// Packs the module into the upper 16 bits and the operation into the lower 16: module
			// 3 and opt 5 give 3 << 16 = 196608, OR 5 = 196613. An opt of 65536 or more would
			// overlap the module bits.
			return (module << 16) | opt; 
		} 
		/// <summary>
		/// Is has a network.
		/// </summary>
		/// <returns><c>true</c>, 有网络, <c>false</c> 没有网.</returns>
		public bool HasNetwork () 
		{ 
			// Only reports reachability; unlike CheckNetwork it sends no notification, which suits
			// background calls such as the heartbeat.
			if (Application.internetReachability == NetworkReachability.NotReachable) 
			{ 
				return false; 
			} 
			return true; 
		} 
		/// <summary>
		/// Checks the network.
		/// </summary>
		/// <returns><c>true</c>, 有网络, <c>false</c>没有网.</returns>
		public bool CheckNetwork () 
		{ 
			if (Application.internetReachability == NetworkReachability.NotReachable) 
			{ 
				// Broadcasts OnHttpState with NotReachable; request methods that start with
				// CheckNetwork then return without sending anything.
				IONotifyManager.SendNotify (IONotifyType.OnHttpState, HttpStateType.NotReachable); 
				return false; 
			} 
			return true; 
		} 
		/// <summary>
		/// 检测账号信息.
		/// </summary>
		/// <returns>The UID.</returns>
		/// <param name="uid">需要检测的账号id.</param>
		protected long CheckUID (string uid) 
		{ 
			// Null or empty IDs and text that does not parse as a long both log a warning and
			// return 0, so 0 is also the failure value: "123" gives 123, "12a" gives 0.
			if (string.IsNullOrEmpty (uid)) 
			{ 
				ZLog.Warning ("Prop UID is not null!!!"); 
				return 0; 
			} 
			long result = 0; 
			if (!long.TryParse (uid, out result)) 
			{ 
				ZLog.Warning ("Prop UID is unverified!!! that id = " + uid + "!!!"); 
				return 0; 
			} 
			return result; 
		} 
		/// <summary>
		/// Checks the result.
		/// </summary>
		/// <returns>The result.</returns>
		/// <param name="message">数据源.</param>
		/// <param name="bodyDic">包体数据.</param>
		protected ExceptionState CheckResult (string message, out Dictionary<string, object> bodyDic) 
		{
            // Clears the loading flag set by the request methods before anything else, so the
            // indicator drops even for empty or malformed replies.
            ZLoadingController.Instance.loading = false;
            bodyDic = null; 
			// An empty reply counts as a system error and is not parsed.
			if (string.IsNullOrEmpty (message)) return ExceptionState.Systerm_Error; 
			try 
			{ 
				ZLog.Log ("From Server --- " + message); 
				Dictionary<string, object> data = MiniJson.Deserialize (message) as Dictionary<string, object>; 
				// A missing key, JSON that is not an object or a non-numeric ErrID throws here or
				// below, and the catch turns that into Systerm_Error.
				int errID = int.Parse (data ["ErrID"].ToString ()); 
				if (errID == 0) 
				{ 
					// A success reply must have the shape {ErrID:0, Data:{MsgBody:{...}}}; these
					// casts throw if Data or MsgBody is not an object.
					Dictionary<string, object> dic = (Dictionary<string ,object>)data ["Data"]; 
					bodyDic = (Dictionary<string ,object>)dic ["MsgBody"]; 
					return ExceptionState.Success; 
				} 
				// A non-zero ErrID is cast straight to ExceptionState, so the server's numbering
				// must match the enum; Cookies_Error also sends OnLogout.
				ExceptionState state = (ExceptionState)errID; 
				if (state == ExceptionState.Cookies_Error) IONotifyManager.SendNotify (IONotifyType.OnLogout, null); 
				return state; 
			} 
			catch (System.Exception ex) 
			{ 
				Debug.LogException (ex); 
				return ExceptionState.Systerm_Error; 
			} 
		} 
		/// <summary>
		/// Checks the result.
		/// </summary>
		/// <returns>The result.</returns>
		/// <param name="message">Message.</param>
		/// <param name="bodyDic">Body dic.</param>
		/// <param name="mod">Mod.</param>
		/// <param name="opt">Option.</param>
		protected ExceptionState CheckResult (string message, out Dictionary<string, object> bodyDic, out int mod, out int opt) 
		{
            ZLoadingController.Instance.loading = false;
            // This variant also reads ModuleId and MsgId from Data, and the subclass listeners
            // switch on them; both stay 0 on any failure.
            bodyDic = null; 
			mod = 0; 
			opt = 0; 
			if (string.IsNullOrEmpty (message)) return ExceptionState.Systerm_Error; 
			try 
			{ 
				ZLog.Log ("From Server --- " + message); 
				Dictionary<string, object> data = MiniJson.Deserialize (message) as Dictionary<string, object>; 
				int errID = int.Parse (data ["ErrID"].ToString ()); 
				if (errID == 0) 
				{ 
					Dictionary<string, object> dic = (Dictionary<string ,object>)data ["Data"]; 
					mod = int.Parse (dic ["ModuleId"].ToString ()); 
					opt = int.Parse (dic ["MsgId"].ToString ()); 
					bodyDic = (Dictionary<string ,object>)dic ["MsgBody"]; 
					return ExceptionState.Success; 
				} 
				ExceptionState state = (ExceptionState)errID; 
				if (state == ExceptionState.Cookies_Error) IONotifyManager.SendNotify (IONotifyType.OnLogout, null); 
                return state; 
			} 
			catch (System.Exception ex) 
			{ 
				Debug.LogException (ex); 
				return ExceptionState.Systerm_Error; 
			} 
		} 
		/// <summary>
		/// Creates the post form.
		/// </summary>
		/// <returns>The post form.</returns>
		/// <param name="mod">Mod.</param>
		/// <param name="opt">Option.</param>
		/// <param name="args">Arguments.</param>
		protected WWWForm CreatePostForm (ModuleCode mod, int opt, Dictionary<string, object> args) 
		{ 
			WWWForm form = new WWWForm (); 
			string json = CreateBodyJson ((int)mod, opt, args); 
			StringBuilder sb = new StringBuilder (); 
			sb.Append ("{"); 
			// The envelope carries the session as Cookies and the body JSON as Data bytes,
			// compressed with gzip when ZWWWController.IsGZIP is set and plain UTF-8 otherwise.
			sb.Append (JsonUtil.FormatJson ("Cookies", account.session) + ","); 
			if (ZWWWController.IsGZIP) 
			{ 
				//压缩数据 
				byte[] msgBody = ZStart.Zlib.GZipStream.CompressString (json); 
				sb.Append (JsonUtil.FormatJson ("Data", msgBody)); 
			} 
			else 
			{ 
				//不压缩数据 
				byte[] msgBody = System.Text.Encoding.UTF8.GetBytes (json); 
				sb.Append (JsonUtil.FormatJson ("Data", msgBody)); 
			} 
			sb.Append ("}"); 
			// The whole envelope is sent as one form field named v.
			form.AddField ("v", sb.ToString ()); 
			// Heartbeat and login requests are left out of the request log.
			if (mod != ModuleCode.BeatHeart && mod != ModuleCode.Login) 
				ZLog.Log ("Request......" + mod + "---" + json); 
			return form; 
		} 
		/// <summary>
		/// Creates the body json.
		/// </summary>
		/// <returns>The body json.</returns>
		/// <param name="mod">Mod.</param>
		/// <param name="opt">Option.</param>
		/// <param name="args">Arguments.</param>
		private string CreateBodyJson (int mod, int opt, Dictionary<string, object> args) 
		{ 
			StringBuilder sb = new StringBuilder (); 
			sb.Append ("{"); 
			sb.Append (JsonUtil.FormatJson ("ModuleId", mod) + ","); 
			sb.Append (JsonUtil.FormatJson ("MsgId", opt) + ","); 
			StringBuilder body = new StringBuilder (); 
			body.Append ("{"); 
			// Null or empty args produce an empty MsgBody object {}.
			if (args != null && args.Count > 0) 
			{ 
				int index = 0; 
				foreach (var item in args) 
				{ 
					// The type checks pick the matching JsonUtil.FormatJson overload; any other
					// value type uses the object overload.
					if (item.Value is string) 
					{ 
						// Commas depend on position: every entry except the last gets a trailing
						// comma, so with two args the first ends in a comma and the second does
						// not.
						if (index < args.Count - 1) 
							body.Append (JsonUtil.FormatJson (item.Key, item.Value.ToString ()) + ","); 
						else 
							body.Append (JsonUtil.FormatJson (item.Key, item.Value.ToString ())); 
					} 
					else if (item.Value is int[]) 
					{ 
						int[] array = item.Value as int[]; 
						if (index < args.Count - 1) 
							body.Append (JsonUtil.FormatJson (item.Key, array) + ","); 
						else 
							body.Append (JsonUtil.FormatJson (item.Key, array)); 
					} 
					else if (item.Value is long[]) 
					{ 
						long[] array = item.Value as long[]; 
						if (index < args.Count - 1) 
							body.Append (JsonUtil.FormatJson (item.Key, array) + ","); 
						else 
							body.Append (JsonUtil.FormatJson (item.Key, array)); 
					} 
					else if (item.Value is string[]) 
					{ 
						string[] array = item.Value as string[]; 
						if (index < args.Count - 1) 
							body.Append (JsonUtil.FormatJson (item.Key, array) + ","); 
						else 
							body.Append (JsonUtil.FormatJson (item.Key, array)); 
					} 
					else 
					{ 
						if (index < args.Count - 1) 
							body.Append (JsonUtil.FormatJson (item.Key, item.Value) + ","); 
						else 
							body.Append (JsonUtil.FormatJson (item.Key, item.Value)); 
					} 
					index++; 
				} 
			} 
			body.Append ("}"); 
			// The inner body is logged unless mod is 999 or Login.
			if (mod != 999 && mod != (int)ModuleCode.Login) 
				ZLog.Log (body); 
			// MsgBody is sent as the UTF-8 bytes of the inner JSON object, so the body is encoded
			// here and then again as Data in CreatePostForm.
			byte[] msgBody = System.Text.Encoding.UTF8.GetBytes (body.ToString ()); 
			sb.Append (JsonUtil.FormatJson ("MsgBody", msgBody)); 
			sb.Append ("}"); 
			return sb.ToString (); 
		} 
	} 
} 
