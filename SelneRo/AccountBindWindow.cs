#region Header
/**
 * 名称：注册界面
 
 * 日期：2016.3.25
 * 描述: 注册新账号
 **/
#endregion

using UnityEngine;
using SelneRo.IO.Manager;
using SelneRo.IO.Enum;
using ZStart.Core.Manager;

/// <summary>
/// 账户绑定界面
/// </summary>
public class AccountBindWindow : GameWindow
{
    #region Instance Field

    /// <summary>
    /// 常规注册组件
    /// </summary>
    public RegisterComponent registerComp;

    /// <summary>
    /// 验证组件
    /// </summary>
    public RegisterValidateComponent valideComp;

    #endregion

    #region Instance Method

    /// <summary>
    /// Registers the three reply listeners under this window's GameObject. Disappear removes the
    /// same three by that key, so the two lists must change together.
    /// </summary>
    public override void Appear() 
    {
        IONotifyManager.AddListener(IONotifyType.OnCheckPhone, base.gameObject, Action_CheckPhone);
        IONotifyManager.AddListener(IONotifyType.OnValidateUpdate, base.gameObject, Action_UpdateCode);
        IONotifyManager.AddListener(IONotifyType.OnBindAccount,base.gameObject,Action_BindAccount);
        base.Appear();
    }

    public override void Disappear() 
    {
        IONotifyManager.RemoveListener(IONotifyType.OnCheckPhone, base.gameObject);
        IONotifyManager.RemoveListener(IONotifyType.OnValidateUpdate,base.gameObject);
        IONotifyManager.RemoveListener(IONotifyType.OnBindAccount, base.gameObject);
        base.Disappear();
    }

    /// <summary>
    /// The payload is cast straight to bool. The same "unavailable" popup text is passed every
    /// time, and valideComp decides from the flag how to present it.
    /// </summary>
    private void Action_CheckPhone(object data)
    {
        bool suc = (bool)data;
        string s = ZLanguageManager.GetPopupwin("Login.Phone.Unavilable");
        valideComp.UpdateInfo(s, suc);
    }

    /// <summary>
    /// If the phone step is still shown, it is swapped for the registration form, which is filled
    /// from the phone stored in the session. That form is then active, so the second check also
    /// runs in the same call and refreshes its countdown.
    /// </summary>
    private void Action_UpdateCode(object data)
    {
        string phone = GameSession.Instance.account.phone;
        //成功验证手机，进入常规注册界面
        if (valideComp.isActiveAndEnabled)
        {
            valideComp.UnShow();
            registerComp.Show();
            registerComp.UpdateInfo(phone);
        }

        if (registerComp.isActiveAndEnabled)
        {
            registerComp.UpdateCDInfo();
        }
    }

    private void Action_BindAccount(object data)
    {
        // Only a true result is acted on: it shows a success tip and closes the alert. A false
        // result leaves everything as it is.
        bool suc = (bool)data;

        if (suc)
        {
            //注册成功
            Alert.ShowTip(ZLanguageManager.GetPopupwin("Login.Register.Success"));
            Alert.Close();
        }
    }

    public void Handler_CheckPhone()
    {
        // The number is read only while the validation step is shown. Otherwise it stays empty,
        // the pattern check fails and no request is sent.
        string phoneNum = string.Empty;
        if (valideComp.isActiveAndEnabled)
        {
            valideComp.ClearInfo();
            phoneNum = valideComp.phoneInput.text;
        }

        bool isMatch = LogicUtil.IsMatchPhoneNumber(phoneNum);

        if (!isMatch)
        {
            return;
        }

        if (valideComp.isActiveAndEnabled)
        {
            GameSession.Instance.messager.login.CheckPhone(phoneNum);
        }
    }

    public void Handler_Close()
    {
        Alert.Close();
    }

    public void Handler_SendCode()
    {
        // On the validation step the number comes from the input, otherwise from the session. It
        // is written back to the session before GetPhoneCode, which takes no number, and
        // Action_UpdateCode later reads it from there.
        string phone = string.Empty;
        if (valideComp.isActiveAndEnabled)
        {
            phone = valideComp.phoneInput.text;
        }
        else {
            phone = GameSession.Instance.account.phone;
        }
        bool isMatch = LogicUtil.IsMatchPhoneNumber(phone);
        if (!isMatch)
        {
            return;
        }

        GameSession.Instance.account.phone = phone;
        GameSession.Instance.messager.login.GetPhoneCode();
    }

    public void Handler_RegisterSure()
    {
        string pwd = registerComp.pswInput.text;
        string code = registerComp.codeInput.text;
        // The invite input is optional on the form; without it an empty string is sent.
        string ivt = string.Empty;
        if (registerComp.inviteInput != null) 
        {
            ivt = registerComp.inviteInput.text;
        }

        GameSession.Instance.messager.login.BindAccount(pwd, code, ivt);
    }

    private void ResetComps()
    {
        registerComp.UnShow();
        valideComp.UnShow();
    }

    #endregion
}
