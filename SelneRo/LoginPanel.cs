/*
 * Runs the login screen and its sub-forms: account change, phone validation and registration, and
 * password recovery and reset. ResetComps hides the login box and every form before one is shown,
 * and Handler_Back walks backward according to which form is active. Buttons send requests through
 * GameSession's messager. Replies come back as IONotify notifications that move the flow along:
 * OnLogin asks for role info, OnRoleNotExit opens role creation, OnValidateUpdate moves from the
 * phone step to the code step, and a successful bind or password update returns to the login box.
 */
using UnityEngine;
using ZStart.Core.Controller;
using SelneRo.IO.Enum;
using SelneRo.IO.Manager;
using ZStart.Core.Manager;

public class LoginPanel : GamePanel
{
    public GameObject loginBox;
    public AccountChangeComponent changeComp;
    public PasswordResetComponent resetComp;
    public PasswordRecoverComonent recoverComp;
    public RegisterComponent registerComp;
    public RegisterValidateComponent valideComp;

    public override void Appear()
    {
        // Stored cookie credentials prefill the change-account form. Empty values leave the fields
        // as they are.
        if (!string.IsNullOrEmpty(GameSession.Instance.cookie.account))
        {
            changeComp.phoneInput.text = GameSession.Instance.cookie.account;
        }
        if (!string.IsNullOrEmpty(GameSession.Instance.cookie.password))
        {
            changeComp.pswInput.text = GameSession.Instance.cookie.password;
        }
        IONotifyManager.SendNotify(IONotifyType.OnShowMenus, false);
        IONotifyManager.SendNotify(IONotifyType.OnShowResource, new ShowInfo(false));
        // Paired with StopMusic in Clear.
        PlayMusic();
    }

    public override void AddListeners()
    {
        IONotifyManager.AddListener(IONotifyType.OnLogin, gameObject, Action_Login);
        IONotifyManager.AddListener(IONotifyType.OnRoleNotExit, gameObject, Action_RoleNotExit);
        IONotifyManager.AddListener(IONotifyType.OnCheckPhone, gameObject, Action_CheckPhone);
        IONotifyManager.AddListener(IONotifyType.OnValidateUpdate, gameObject, Action_UpdateCode);
        IONotifyManager.AddListener(IONotifyType.OnBindAccount, gameObject, Action_BindAccount);
        IONotifyManager.AddListener(IONotifyType.OnPasswordUpdate, gameObject, Action_UpdatePsw);
    }

    public override void RemoveListeners()
    {
        IONotifyManager.RemoveListener(IONotifyType.OnLogin, gameObject);
        IONotifyManager.RemoveListener(IONotifyType.OnRoleNotExit, gameObject);
        IONotifyManager.RemoveListener(IONotifyType.OnCheckPhone, gameObject);
        IONotifyManager.RemoveListener(IONotifyType.OnValidateUpdate, gameObject);
        IONotifyManager.RemoveListener(IONotifyType.OnBindAccount, gameObject);
        IONotifyManager.RemoveListener(IONotifyType.OnPasswordUpdate, gameObject);
    }

    public override void Clear()
    {
        StopMusic();
    }

    private void Action_Login(object data)
    {
        // Login alone does not leave this panel. Role info is requested next, and a missing role
        // arrives as OnRoleNotExit.
        GameSession.Instance.messager.role.GetRoleInfo();
    }

    private void Action_RoleNotExit(object data)
    {
        ZUIController.HidePanel<LoginPanel>();
        ZUIController.DisplayPanel<CreateRolePanel>(new ZStart.Core.Model.WindowInfo { parent = "LoginPanel" });
    }

    private void Action_CheckPhone(object data)
    {
        // The payload must be a bool. The unavailable-phone text is passed with the flag, and
        // valideComp decides what to show.
        bool isReg = (bool)data;
        string error = ZLanguageManager.GetPopupwin("Login.Phone.Unavilable");
        valideComp.UpdateInfo(error, isReg);
    }

    private void Action_UpdateCode(object data)
    {
        string phone = GameSession.Instance.account.phone;
        // A code was issued. If the validation or recovery step is still open, it moves to the
        // register or reset form for account.phone. The cooldown checks run after that switch, so
        // when Show leaves a form active, the newly shown form also starts its cooldown display. A
        // resend on an already open form only refreshes the cooldown.
        if (valideComp.isActiveAndEnabled)
        {
            valideComp.UnShow();
            registerComp.Show();
            registerComp.UpdateInfo(phone);
        }
        if (recoverComp.isActiveAndEnabled)
        {
            recoverComp.UnShow();
            resetComp.Show();
            resetComp.UpdateInfo(phone);
        }

        if (registerComp.isActiveAndEnabled)
        {
            registerComp.UpdateCDInfo();
        }
        if (resetComp.isActiveAndEnabled)
        {
            resetComp.UpdateCDInfo();
        }
    }

    private void Action_UpdatePsw(object data)
    {
        bool isSuccess = (bool)data;
        // Only success is handled. A false payload leaves the reset form open.
        if (isSuccess)
        {
            ResetComps();
            loginBox.SetActive(true);
            Alert.ShowTip(ZLanguageManager.GetPopupwin("Login.Psw.Success"));
        }
    }

    private void Action_BindAccount(object data)
    {
        bool isSuccess = (bool)data;
        if (isSuccess)
        {
            ResetComps();
            loginBox.SetActive(true);
            Alert.ShowTip(ZLanguageManager.GetPopupwin("Login.Register.Success"));
        }
    }

    public void Handler_ChangeAccount()
    {
        ResetComps();
        changeComp.Show();
    }

    public void Handler_ChangeSure()
    {
        if (GameSession.Instance.testMode)
        {
            // In test mode the phone and password are joined with a hyphen into a single login
            // argument.
            GameSession.Instance.messager.login.Login(changeComp.phoneInput.text + "-" + changeComp.pswInput.text);
        }
        else
        {
            GameSession.Instance.messager.login.Login(changeComp.phoneInput.text, changeComp.pswInput.text);
        }
    }

    public void Handler_Back()
    {
        // Only the first active form counts. Change goes to the login box, reset to recover,
        // register to validate, validate to the login box, and recover to change.
        if (changeComp.isActiveAndEnabled)
        {
            loginBox.SetActive(true);
            changeComp.UnShow();
        }
        else if (resetComp.isActiveAndEnabled)
        {
            recoverComp.Show();
            resetComp.UnShow();
        }
        else if (registerComp.isActiveAndEnabled)
        {
            registerComp.UnShow();
            valideComp.Show();
        }
        else if (valideComp.isActiveAndEnabled)
        {
            loginBox.SetActive(true);
            valideComp.UnShow();
        }
        else if (recoverComp.isActiveAndEnabled)
        {
            recoverComp.UnShow();
            changeComp.Show();
        }
    }

    public void Handler_ForgetPsw()
    {
        ResetComps();
        recoverComp.Show();
    }

    public void Handler_CheckPhone()
    {
        string phone = string.Empty;
        if (valideComp.isActiveAndEnabled)
        {
            valideComp.ClearInfo();
            phone = valideComp.phoneInput.text;
        }
        else if (recoverComp.isActiveAndEnabled)
        {
            phone = recoverComp.phoneInput.text;
        }
        // A phone that does not match LogicUtil's pattern ends the handler silently. A valid phone
        // is checked with the server on the validation form, but on the recovery form it only
        // enables the send button.
        if (!LogicUtil.IsMatchPhoneNumber(phone)) return;

        if (valideComp.isActiveAndEnabled)
        {
            GameSession.Instance.messager.login.CheckPhone(phone);
        }

        else if (recoverComp.isActiveAndEnabled)
        {
            recoverComp.sendButton.interactable = true;
        }
    }

    public void Handler_UpdatePsw()
    {
        if (!resetComp.isActiveAndEnabled) return;

        // The passwords are compared as exact strings. A mismatch shows a tip and sends nothing.
        if (resetComp.pswInput.text != resetComp.repeatInput.text)
        {
            Alert.ShowTip(ZLanguageManager.GetPopupwin("Login.Psw.Nomatch"));
            return;
        }

        string code = resetComp.codeInput.text;
        string psw = resetComp.pswInput.text;
        GameSession.Instance.messager.login.ResetPasswords(code, psw);
    }

    public void Handler_Login()
    {
        PlatformController.ServicePlatformType type = PlatformController.Instance.SP;
        // On the Self platform, login uses the device's unique identifier when no account is
        // stored, and the stored credentials otherwise. Xiaomi hands off to the platform login,
        // and other platform types do nothing.
        if (type == PlatformController.ServicePlatformType.Self)
        {
            string lastLogin = GameSession.Instance.cookie.account;
            if (string.IsNullOrEmpty(lastLogin))
            {
                GameSession.Instance.messager.login.Login(SystemInfo.deviceUniqueIdentifier);
            }
            else
            {
                string password = GameSession.Instance.cookie.password;
                GameSession.Instance.messager.login.Login(lastLogin, password);
            }
        }
        else if (type == PlatformController.ServicePlatformType.Xiaomi)
        {
            PlatformController.Instance.Login();
        }
    }

    public void Handler_Register()
    {
        ResetComps();
        valideComp.Show();
    }

    public void Handler_RegisterSure()
    {
        string psw = registerComp.pswInput.text;
        string code = registerComp.codeInput.text;
        string invite = string.Empty;
        // The invite field is optional, and an empty string is sent when it is absent.
        if (registerComp.inviteInput != null)
        {
            invite = registerComp.inviteInput.text;
        }

        // No phone is passed here. Handler_SendCode is where this panel stores it on
        // account.phone.
        GameSession.Instance.messager.login.BindAccount(psw, code, invite);
    }

    public void Handler_SendCode()
    {
        string phone = string.Empty;
        if (valideComp.isActiveAndEnabled)
        {
            phone = valideComp.phoneInput.text;
        }
        else if (recoverComp.isActiveAndEnabled)
        {
            phone = recoverComp.phoneInput.text;
        }
        else
        {
            // With neither form active, this falls back to the phone stored earlier, for example
            // for a resend from the register or reset form.
            phone = GameSession.Instance.account.phone;
        }

        if (!LogicUtil.IsMatchPhoneNumber(phone)) return;
        // Stored before the request because GetPhoneCode takes no phone, and Action_UpdateCode
        // later reads account.phone.
        GameSession.Instance.account.phone = phone;
        GameSession.Instance.messager.login.GetPhoneCode();
    }

    private void ResetComps()
    {
        // Hides the login box as well, so callers must show exactly one element afterwards.
        loginBox.SetActive(false);
        changeComp.UnShow();
        resetComp.UnShow();
        recoverComp.UnShow();
        registerComp.UnShow();
        valideComp.UnShow();
    }
}
