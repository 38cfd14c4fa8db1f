/*
 * Sends the login-module requests (device, account and third-party login, phone code, phone check,
 * password change and reset, account binding and heartbeat) and turns their replies into
 * IONotifyManager notifications. Most request methods check the network, raise the loading flag,
 * build a form with CreatePostForm and queue it through ZWWWController.Load under a key such as
 * "Login_AccountLogin". Replies sent with the Login module ID come back to LoadedComplete, which
 * Init registers, and it switches on the returned MsgId. State is shared through the AccountModel:
 * the login methods clear the session and the reply handler stores the new Cookies. hasLogin is
 * set only by a successful login reply, and SendHeart waits for it.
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
using SelneRo.IO.Model; 
using SelneRo.IO.Manager; 

namespace SelneRo.IO.Messager
{
    /// <summary>
	/// Login messager.
	/// </summary>
	public class LoginMessager : BaseMessager
    {
        /// <summary>
        /// Gets the versionMajor.
        /// </summary>
        /// <value>The versionMajor.</value>
        public uint versionMajor { get { return _versionMajor; } }
        /// <summary>
        /// versionMajor.
        /// </summary>
        private uint _versionMajor = 0;

        /// <summary>
        /// Gets the versionMinor.
        /// </summary>
        /// <value>The versionMinor.</value>
        public uint versionMinor { get { return _versionMinor; } }
        /// <summary>
        /// versionMinor.
        /// </summary>
        private uint _versionMinor = 0;

        /// <summary>
        /// Gets the versionRevision.
        /// </summary>
        /// <value>The versionRevision.</value>
        public uint versionRevision { get { return _versionRevision; } }
        /// <summary>
        /// versionRevision.
        /// </summary>
        private uint _versionRevision = 0;

        /// <summary>
        /// Gets the lobbyList.
        /// </summary>
        /// <value>The lobbyList.</value>
        public List<LobbyInfo> lobbyList { get { return _lobbyList; } }
        /// <summary>
        /// All lobby .
        /// </summary>
        [SerializeField]
        private List<LobbyInfo> _lobbyList = null;

        /// <summary>
        /// 默认登录
        /// </summary>
        public bool defaultLogin = false;

        /// <summary>
        /// Set true only when a login-type reply succeeds, and nothing in this class resets it;
        /// SendHeart does nothing while it is false.
        /// </summary>
        public bool hasLogin = false;

        /// <summary>
        /// Initializes a new instance of the LoginMessager class.
        /// </summary>
        /// <param name="model">Model.</param>
        public LoginMessager(AccountModel model) : base(model)
        {
        }
        /// <summary>
        /// Init this instance.
        /// </summary>
        protected override void Init()
        {
            // Registered under the Login module ID, so replies to requests sent with that ID
            // arrive here; the heartbeat uses ID 999 instead.
            ZWWWController.AddListener((int)ModuleCode.Login, LoadedComplete);
        }
        /// <summary>
        /// Loadeds the complete.
        /// </summary>
        /// <param name="type">Type.</param>
        /// <param name="mess">Data.</param>
        private void LoadedComplete(HttpStateType type, string mess)
        {
            // A transport failure is forwarded as OnHttpState and the reply is not parsed.
            if (type != HttpStateType.Success)
            {
                IONotifyManager.SendNotify(IONotifyType.OnHttpState, type);
            }
            else
            {
                int mod = 0;
                int opt = 0;
                Dictionary<string, object> bodyDic;
                // opt is the MsgId returned by the server, and it picks the branch below.
                ExceptionState state = CheckResult(mess, out bodyDic, out mod, out opt);
                if (state == ExceptionState.Success)
                {
                    RoleModel role = account.owner;
                    switch ((LoginCode)opt)
                    {
                        case LoginCode.IdentifyLogin:
                        case LoginCode.AccountLogin:
                        case LoginCode.Platform:
                            // All three kinds of login finish the same way: the account is
                            // disposed first and the new session cookie is stored after, so later
                            // CreatePostForm calls send that cookie.
                            account.Dispose();
                            account.session = bodyDic["Cookies"].ToString();
                            hasLogin = true;
                            //directly login
                            IONotifyManager.SendNotify(IONotifyType.OnLogin, null);
                            break;
                        case LoginCode.GetPhoneCode:
                            // These other successes only send true on their own notification;
                            // their reply bodies are not read.
                            IONotifyManager.SendNotify(IONotifyType.OnValidateUpdate, true);
                            break;
                        case LoginCode.CheckPhone:
                            IONotifyManager.SendNotify(IONotifyType.OnCheckPhone, true);
                            break;
                        case LoginCode.ResetPassswords:
                        case LoginCode.ChangePasswords:
                            IONotifyManager.SendNotify(IONotifyType.OnPasswordUpdate, true);
                            break;
                        case LoginCode.BindAccount:
                            IONotifyManager.SendNotify(IONotifyType.OnBindAccount, true);
                            break;
                        default:
                            break;
                    }
                }
                else
                {
                    // BindAccount stores the password and sets UID to the phone before sending; if
                    // the bind fails they are cleared again and OnBindAccount reports false.
                    if (state == ExceptionState.Login_Register_Failed)
                    {
                        account.psw = "";
                        account.UID = "";
                        IONotifyManager.SendNotify(IONotifyType.OnBindAccount, false);
                    }
                    else if (state == ExceptionState.Login_Phone_NoValidate)
                        IONotifyManager.SendNotify(IONotifyType.OnValidateUpdate, false);
                    // Every failure, including the two special cases above, also sends
                    // OnOptionException with the numeric state.
                    IONotifyManager.SendNotify(IONotifyType.OnOptionException, (int)state);
                }
            }
        }
        /// <summary>
        /// 绑定注册
        /// </summary>
        /// <param name="psw">Password(Md5).</param>
        /// <param name="code">Checking code.</param>
        /// <param name="invite">Invite.</param>
        public void BindAccount(string psw, string code, string invite)
        {
            if (!CheckNetwork()) return;
            ZLoadingController.Instance.loading = true;
            var dic = new Dictionary<string, object>();
            // The password is sent as MD5Util.MDString of the argument, while the argument itself
            // is kept in account.psw; both that and UID are undone if the server returns
            // Login_Register_Failed.
            dic.Add("Deviceid", account.identify);
            dic.Add("Account", account.phone);
            dic.Add("Pass", MD5Util.MDString(psw));
            dic.Add("PhoneCode", code);
            dic.Add("InviteCode", invite);
            account.psw = psw;
            account.UID = account.phone;
            WWWForm post = CreatePostForm(ModuleCode.Login, (int)LoginCode.BindAccount, dic);
            // The key joins the enum names into "Login_BindAccount"; the Login module ID passed
            // next decides which listener gets the reply.
            string key = ModuleCode.Login + "_" + LoginCode.BindAccount;
            ZWWWController.Load(key, (int)ModuleCode.Login, IOContext.HTTP_SERVER_OPTION, post);
        }
        /// <summary>
        /// 获取验证码
        /// </summary>
        public void GetPhoneCode()
        {
            if (!CheckNetwork()) return;
            ZLoadingController.Instance.loading = true;
            var dic = new Dictionary<string, object>();
            // Reads account.phone, so the phone must be set before calling; success arrives as
            // OnValidateUpdate true.
            dic.Add("Phone", account.phone);
            WWWForm post = CreatePostForm(ModuleCode.Login, (int)LoginCode.GetPhoneCode, dic);
            string key = ModuleCode.Login + "_" + LoginCode.GetPhoneCode;
            ZWWWController.Load(key, (int)ModuleCode.Login, IOContext.HTTP_SERVER_OPTION, post);
        }
        /// <summary>
        /// 修改密码
        /// </summary>
        /// <param name="newPsw">New password.</param>
        /// <param name="oldPsw">Old password.</param>
        public void ChangePasswords(string newPsw, string oldPsw)
        {
            if (!CheckNetwork()) return;
            ZLoadingController.Instance.loading = true;
            var dic = new Dictionary<string, object>();
            // Both passwords go through the same MD5Util.MDString step before sending; success
            // arrives as OnPasswordUpdate true.
            dic.Add("Phone", account.phone);
            dic.Add("OldPass", MD5Util.MDString(oldPsw));
            dic.Add("NewPass", MD5Util.MDString(newPsw));
            WWWForm post = CreatePostForm(ModuleCode.Login, (int)LoginCode.ChangePasswords, dic);
            string key = ModuleCode.Login + "_" + LoginCode.ChangePasswords;
            ZWWWController.Load(key, (int)ModuleCode.Login, IOContext.HTTP_SERVER_OPTION, post);
        }
        /// <summary>
        /// 根据验证码重设密码
        /// </summary>
        /// <param name="code">Checking code.</param>
        /// <param name="psw">New password.</param>
        public void ResetPasswords(string code, string psw)
        {
            if (!CheckNetwork()) return;
            ZLoadingController.Instance.loading = true;
            var dic = new Dictionary<string, object>();
            // The account phone, the hashed new password and the code are sent; success shares the
            // OnPasswordUpdate notification with ChangePasswords.
            dic.Add("Phone", account.phone);
            dic.Add("NewPass", MD5Util.MDString(psw));
            dic.Add("PhoneCode", code);
            WWWForm post = CreatePostForm(ModuleCode.Login, (int)LoginCode.ResetPassswords, dic);
            string key = ModuleCode.Login + "_" + LoginCode.ResetPassswords;
            ZWWWController.Load(key, (int)ModuleCode.Login, IOContext.HTTP_SERVER_OPTION, post);
        }
        /// <summary>
        /// 检查手机号是否已经存在账号里
        /// </summary>
        /// <param name="phone">Phone.</param>
        /// This phone has been registed,if Success!
        public void CheckPhone(string phone)
        {
            if (!CheckNetwork()) return;
            ZLoadingController.Instance.loading = true;
            var dic = new Dictionary<string, object>();
            // Uses the phone argument, not account.phone; success arrives as OnCheckPhone true.
            dic.Add("Phone", phone);
            WWWForm post = CreatePostForm(ModuleCode.Login, (int)LoginCode.CheckPhone, dic);
            string key = ModuleCode.Login + "_" + LoginCode.CheckPhone;
            ZWWWController.Load(key, (int)ModuleCode.Login, IOContext.HTTP_SERVER_OPTION, post);
        }
        /// <summary>
        /// 识别码登录
        /// </summary>
        /// <param name="identify">Device identifier.</param>
        public void Login(string identify)
        {
            if (!CheckNetwork()) return;
            // The device ID is stored and the session cleared before the form is built, so this
            // request goes out with an empty Cookies value.
            account.identify = identify;
            account.session = "";
            ZLoadingController.Instance.loading = true;
            var dic = new Dictionary<string, object>();
            dic.Add("Deviceid", identify);
            WWWForm post = CreatePostForm(ModuleCode.Login, (int)LoginCode.IdentifyLogin, dic);
            string key = ModuleCode.Login + "_" + LoginCode.IdentifyLogin;
            ZWWWController.Load(key, (int)ModuleCode.Login, IOContext.HTTP_SERVER_OPTION, post);
        }
        /// <summary>
        /// 账号登录
        /// </summary>
        /// <param name="acc">账号</param>
        /// <param name="psw">MD5密码.</param>
        public void Login(string acc, string psw)
        {
            if (!CheckNetwork()) return;
            // UID and the unhashed password are stored before the reply arrives, and only Pass is
            // hashed on the wire; the session is cleared so the request carries empty Cookies.
            account.UID = acc;
            account.psw = psw;
            account.session = "";
            ZLoadingController.Instance.loading = true;
            var dic = new Dictionary<string, object>();
            dic.Add("Account", acc);
            dic.Add("Pass", MD5Util.MDString(psw));
            WWWForm post = CreatePostForm(ModuleCode.Login, (int)LoginCode.AccountLogin, dic);
            string key = ModuleCode.Login + "_" + LoginCode.AccountLogin;
            ZWWWController.Load(key, (int)ModuleCode.Login, IOContext.HTTP_SERVER_OPTION, post);
        }
        /// <summary>
        /// 第三方平台登录
        /// </summary>
        /// <param name="uid">Identity.</param>
        /// <param name="session">Session.</param>
        public void PlatformLogin(string uid, string session)
        {
            // Sets the loading flag and sends at once; the reply is handled as a login, like the
            // other two.
            ZLoadingController.Instance.loading = true;
            var dic = new Dictionary<string, object>();
            dic.Add("ThirdID", uid);
            dic.Add("SessionID", session);
            WWWForm post = CreatePostForm(ModuleCode.Login, (int)LoginCode.Platform, dic);
            string key = ModuleCode.Login + "_" + LoginCode.Platform;
            ZWWWController.Load(key, (int)ModuleCode.Login, IOContext.HTTP_SERVER_OPTION, post);
        }
        /// <summary>
        /// 发送心跳
        /// </summary>
        /// 没有网络或未登录时不发送
        public void SendHeart()
        {
            // HasNetwork means a missing connection sends no notification, and nothing is sent
            // until hasLogin is true.
            if (!HasNetwork() || !hasLogin) return;
            WWWForm post = CreatePostForm(ModuleCode.BeatHeart, (int)BeatHeartCode.Request, null);
            string key = ModuleCode.BeatHeart + "_" + BeatHeartCode.Request;
            // No loading flag is set, and the reply goes to listener ID 999 rather than to this
            // class's Login listener.
            ZWWWController.Load(key, 999, IOContext.HTTP_SERVER_OPTION, post);
        }
        /// <summary>
        /// 退出账号
        /// </summary>
        public void Loginout()
        {
            if (!CheckNetwork()) return;
        }
    }
}
