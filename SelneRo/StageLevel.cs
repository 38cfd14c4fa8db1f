/*
 * Game-level controller that ties server and UI notifications to panel switches, alerts and model
 * updates. In Start it shows the loading overlay and subscribes its handlers to
 * ActionNotifyManager and IONotifyManager, with this.gameObject as owner, and FixedUpdate asks the
 * world messager for a resource check every 600 real seconds. Account init refreshes actor
 * attributes, fills owner defaults from config, restores the saved cookie and sends the first data
 * requests. Login only counts as complete after the world-init notification: its handler merges
 * the nodes, then raises OnLoginComplete, whose handler hides the login panel and shows the world
 * panel.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.Events;
using ZStart.Core;
using ZStart.Core.Model;
using ZStart.Core.Enum;
using ZStart.Core.Manager;
using ZStart.Core.Controller;
using SelneRo.Fight.Enum;
using SelneRo.Fight.Manager;
using SelneRo.IO;
using SelneRo.IO.Enum;
using SelneRo.IO.Util;
using SelneRo.IO.Model;
using SelneRo.IO.Manager;
using System.Security.Cryptography;

public class StageLevel : GameBaseLevel
{
    /// <summary>
    /// Static, so it is shared across instances; Action_LoginOK sets it true and no handler in this
    /// class sets it back to false.
    /// </summary>
    public static bool isLogin = false;

    /// <summary>
    /// Loading overlay, shown on start, stop and relogin and hidden once login completes; every use
    /// is null-checked, so it may be left unassigned.
    /// </summary>
    public Image loadingSprite;
    public bool isStart;

    /// <summary>
    /// Absolute Time.realtimeSinceStartup deadline for the next resource check; for example, Start
    /// at 12 s sets it to 612 s.
    /// </summary>
    public float collectTime;

    void Start()
    {
        if (loadingSprite != null)
        {
            loadingSprite.enabled = true;
        }


        // ActionNotifyManager is generic over the payload, so each handler gets a typed argument
        // (object, ConnectState or string), while IONotifyManager handlers take object and cast it
        // themselves.
        ActionNotifyManager<object>.AddListener(ActionNoticeType.OnGameStart, this.gameObject, Action_GameStart);
        ActionNotifyManager<ConnectState>.AddListener(ActionNoticeType.OnGameStop, this.gameObject, Action_GameStop);
        ActionNotifyManager<string>.AddListener(ActionNoticeType.OnLoginComplete, this.gameObject, Action_LoginOK);

        IONotifyManager.AddListener(IONotifyType.OnHttpState, this.gameObject, Action_HttpState);
        IONotifyManager.AddListener(IONotifyType.OnLogout, this.gameObject, Action_LoginOut);
        IONotifyManager.AddListener(IONotifyType.OnOptionException, this.gameObject, Action_OptionException);

        IONotifyManager.AddListener(IONotifyType.OnDeveloping, this.gameObject, Action_FunDevelop);
        IONotifyManager.AddListener(IONotifyType.OnAccountInit, this.gameObject, Action_AccountInit);
        IONotifyManager.AddListener(IONotifyType.OnRoleRefresh, this.gameObject, Action_RequesRefresh);
        IONotifyManager.AddListener(IONotifyType.OnRoleUpdate, this.gameObject, Action_RoleInfo);


        IONotifyManager.AddListener(IONotifyType.OnRoleUpgrade, this.gameObject, Action_Upgrade);
        IONotifyManager.AddListener(IONotifyType.OnBuyGem, this.gameObject, Action_BuyGem);
        IONotifyManager.AddListener(IONotifyType.OnAttributeUpdate, this.gameObject, Action_UpdateAttribute);

        // All three prop notifications share one handler, which rescans the whole pack each time.
        IONotifyManager.AddListener(IONotifyType.OnPropsUpdate, this.gameObject, Action_PackUpdate);
        IONotifyManager.AddListener(IONotifyType.OnPropsDestroy, this.gameObject, Action_PackUpdate);
        IONotifyManager.AddListener(IONotifyType.OnAllPropsUpdate, this.gameObject, Action_PackUpdate);

        IONotifyManager.AddListener(IONotifyType.OnWorldUpdate, this.gameObject, Action_WorldUpdate);
        IONotifyManager.AddListener(IONotifyType.OnWorldInit, this.gameObject, Action_WorldInit);

        IONotifyManager.AddListener(IONotifyType.OnWorldNodeUpdate, this.gameObject, Action_NodeUpdate);
        IONotifyManager.AddListener(IONotifyType.OnWorldNodeOpen, this.gameObject, Action_NodeOpen);


        collectTime = Time.realtimeSinceStartup + 600;

    }


    /// <summary>
    /// realtimeSinceStartup ignores Time.timeScale, so pausing via timeScale does not delay the
    /// check; the deadline is reset from the current time, so a late tick triggers one call, not
    /// several catch-up calls.
    /// </summary>
    void FixedUpdate()
    {
        float time = Time.realtimeSinceStartup;
        if (time > this.collectTime)
        {
            this.collectTime = Time.realtimeSinceStartup + 600;
            GameSession.Instance.messager.world.CheckResource();
        }
    }

    /// <summary>
    /// Sets isStart, then shows the overlay and the login panel.
    /// </summary>
    private void Action_GameStart(System.Object data)
    {
        isStart = true;
        if (loadingSprite != null)
        {
            loadingSprite.enabled = true;
        }
        ZUIController.DisplayPanel<LoginPanel>();
    }

    private void Action_GameStop(ConnectState data)
    {
        // Closes every open panel first so that only the login panel is left after a disconnect.
        ZUIController.HideWakenPanels();
        if (loadingSprite != null)
        {
            loadingSprite.enabled = true;
        }
        ZUIController.DisplayPanel<LoginPanel>();
    }

    /// <summary>
    /// Raised by Action_WorldInit, so the world panel only opens after world nodes have been
    /// merged.
    /// </summary>
    private void Action_LoginOK(string data)
    {
        isLogin = true;
        if (loadingSprite != null)
        {
            loadingSprite.enabled = false;
        }

        ZUIController.HidePanel<LoginPanel>();
        ZUIController.DisplayPanel<WorldPanel>();
    }

    /// <summary>
    /// Drops the account data before returning to login.
    /// </summary>
    private void Action_LoginOut(System.Object data)
    {
        GameSession.Instance.account.Dispose();
        ZUIController.HidePanel<WorldPanel>();
        ZUIController.DisplayPanel<LoginPanel>();
    }

    /// <summary>
    /// Confirm callback of the network alert; the cast unboxes to int, so a non-null payload must
    /// be a boxed int or int-backed enum.
    /// </summary>
    private void CheckNetworkHandle(object data)
    {
        if (data != null)
        {
            HttpStateType httpStateType = (HttpStateType)(int)data;
            // Only the Network state retries through ZWWWController.AutoLoad; the alert closes in
            // every case.
            if (httpStateType == HttpStateType.Network)
            {
                ZWWWController.AutoLoad();
            }
        }
        Alert.Close();
    }

    private void Action_HttpState(System.Object data)
    {
        ZLog.Log("Action_HttpState..." + data);
        // Cleared before the early return, so even suppressed states stop the loading flag.
        ZLoadingController.Instance.loading = false;
        // Expects a non-null boxed state; unboxing null throws.
        HttpStateType state = (HttpStateType)(int)data;

        // Error states and an open PopFightPanel suppress the network alert.
        if (state == HttpStateType.Error || ZUIController.HasPanelWaken<PopFightPanel>())
        {
            return;
        }

        AlertTipWindow window = Alert.ShowWindow<AlertTipWindow>();
        string tip = LogicUtil.GetHttpStateTip(state);
        string titile = ZLanguageManager.GetException("Alert.Network.Titile");

        window.UpdateInfo(titile, tip, CheckNetworkHandle, null, state);
    }

    private void Action_OptionException(System.Object code)
    {
        int stateCode = (int)code;
        // The payload is a boxed int code mapped to ExceptionState; Success is ignored.
        ExceptionState state = (ExceptionState)stateCode;
        if (state == ExceptionState.Success)
        {
            return;
        }
        string opTitile = ZLanguageManager.GetException("Alert.Option.Title");
        // These three states mean the session cannot continue, so the player is offered a relogin.
        if (state == ExceptionState.Cookies_Error || state == ExceptionState.Role_Not_Found || state == ExceptionState.Account_OtherPlace)
        {
            AlertTipWindow window = Alert.ShowWindow<AlertTipWindow>();
            string tip = ZLanguageManager.GetException("Alert.Option.Relogin");
            window.UpdateInfo(opTitile, tip, ReloginHandle);
        }
        else if (state == ExceptionState.NotEnough_Gem)
        {
            // Reuses the gem purchase prompt with a null payload.
            this.Action_BuyGem(null);
        }
        else if (state == ExceptionState.Node_NotOpen)
        {
            GuideController.Instance.ShowDialogue(ZLanguageManager.GetPopupwin("World.Explore.Tip"));
        }
        else if (state == ExceptionState.NotEnough_Power)
        {
            Alert.ShowWindow<PowerBuyWindow>();
        }
        else
        {
            // Other codes fall back to a text key built from the number, e.g. code 17 reads
            // "Exception.Operation.17".
            string optip = ZLanguageManager.GetException("Exception.Operation." + stateCode);
            Alert.ShowTip(optip);
        }
    }

    /// <summary>
    /// Closes the alert first, then does the same as a game stop, plus disposing the account.
    /// </summary>
    private void ReloginHandle(object data)
    {
        Alert.Close();
        ZUIController.HideWakenPanels();
        GameSession.Instance.account.Dispose();
        if (loadingSprite != null)
        {
            loadingSprite.enabled = true;
        }
        ZUIController.DisplayPanel<LoginPanel>();
    }


    private void Action_FunDevelop(object data)
    {
        Alert.ShowTip(ZLanguageManager.GetException("Alert.Label.Coding"));
    }

    /// <summary>
    /// Order matters here: attributes are recomputed, owner defaults and next experience are
    /// filled, and the cookie is restored before the follow-up requests go out.
    /// </summary>
    private void Action_AccountInit(System.Object data)
    {
        List<RoleModel> roles = GameSession.Instance.account.roles;
        for (int roleIndex = 0; roleIndex < roles.Count; roleIndex++)
        {
            List<ActorModel> actors = roles[roleIndex].actors;
            for (int actorIndex = 0; actorIndex < actors.Count; actorIndex++)
            {
                actors[actorIndex].UpdateBasicAttributes();
            }
        }
        AccountModel account = GameSession.Instance.account;
        RoleModel owner = account.owner;

        // The saved cookie JSON is stored per role, keyed by the owner's name.
        string json = ZAppContext.ReadString(owner.name);
        // Values below 1 mean unset and are filled from config; long.Parse throws if the config
        // item is not numeric.
        if (owner.horseProp < 1)
        {
            owner.horseProp = long.Parse(ConfigContext.Instance.GetConfigItem(GameConfigEnum.Prop_Horse));
        }
        if (owner.carriageProp < 1)
        {
            owner.carriageProp = long.Parse(ConfigContext.Instance.GetConfigItem(GameConfigEnum.Prop_Carriage));
        }
        // Next experience comes from the row for grade + 1, e.g. grade 5 reads row 6; with no such
        // row, nextExp stays as it was.
        BuildAttributeModel masterInfo = ConfigContext.Instance.proxy.homeCity.GetUpAttributeByGrade(owner.grade + 1);
        if (masterInfo != null)
        {   
            owner.master.nextExp = (int)masterInfo.attribute.GetBasic(AttributeType.Exp);
        }

        ZLog.Warning("AccountInitAction Cookie....." + owner.name + "---" + json);
        GameSession.Instance.cookie.ParseAccountCookie(json);
        
        CookieModel cookie = GameSession.Instance.cookie;
        // The cookie takes its account and password from the account model before its default
        // account is written to app prefs.
        cookie.account = account.UID;
        cookie.password = account.psw;

        cookie.ParseAccountCookie(json);

        ZAppContext.WriteString(ZAppContext.AppPrefEnum.Account, cookie.GetDefaultAccount());

        GameSession.Instance.messager.world.InitWorldNodes();

        GameSession.Instance.messager.mail.GetSystemMails();
        GameSession.Instance.messager.prop.GetAllProps();
        GameSession.Instance.messager.store.GetBill();

        // Reports the login with the account UID.
        PlatformController.Instance.UpdateBehaviour(DPBehaviourType.Login, new string[]{account.UID});

    }
    
    /// <summary>
    /// Same attribute refresh as in account init, without the other steps.
    /// </summary>
    private void Action_RoleInfo(System.Object data)
    {
        List<RoleModel> roles = GameSession.Instance.account.roles;
        for (int roleIndex = 0; roleIndex < roles.Count; roleIndex++)
        {
            List<ActorModel> actors = roles[roleIndex].actors;
            for (int actorIndex = 0; actorIndex < actors.Count; actorIndex++)
            {
                actors[actorIndex].UpdateBasicAttributes();
            }
        }
    }

    private void Action_RequesRefresh(System.Object data)
    {
        GameSession.Instance.messager.role.GetRoleInfo();
    }

    /// <summary>
    /// The grade is read as it stands when the notification arrives.
    /// </summary>
    private void Action_Upgrade(System.Object data)
    {
        RoleModel owner = GameSession.Instance.account.owner;
        int oldGrade = owner.grade;

        GameSession.Instance.messager.world.UpdateAllNodes();
        // Corps data is only requested above grade 1.
        if (oldGrade > 1)
        {
            GameSession.Instance.messager.corps.GetMyCorps();
        }
        
        // Each fight attribute gets the gain between this grade's row and the previous one; e.g.
        // Attack 120 at the current row and 100 at the previous gives SetMineAttribute(Attack,
        // 20). With no previous row the full basic value is used.
        BuildAttributeModel oldInfo = ConfigContext.Instance.proxy.homeCity.GetUpAttributeByGrade(oldGrade - 1);
        BuildAttributeModel curInfo = ConfigContext.Instance.proxy.homeCity.GetUpAttributeByGrade(oldGrade);
        if (curInfo != null)
        {
            AttributeModel attrib = curInfo.attribute;
            for (int i = 0; i < attrib.collection.Count; i++)
            {
                AttributeInfo info = attrib.collection[i];
                if (info.type.IsFightAttribute())
                {
                    if (oldInfo != null)
                    {
                        float value = info.basic - oldInfo.attribute.GetBasic(info.type);
                        owner.corps.SetMineAttribute(info.type, value);
                    }
                    else
                    {
                        owner.corps.SetMineAttribute(info.type, info.basic);
                    }
                }
            }
        }
        // The next-experience target comes from the following grade's row and is left unchanged if
        // that row is missing.
        BuildAttributeModel upInfo = ConfigContext.Instance.proxy.homeCity.GetUpAttributeByGrade(oldGrade + 1);
        if (upInfo != null)
        {
            owner.master.nextExp = (int)upInfo.attribute.GetBasic(AttributeType.Exp);
        }
        PlatformController.Instance.UpdateBehaviour(DPBehaviourType.Upgrade_Role, new string[]{oldGrade + string.Empty});
    }

    /// <summary>
    /// Props with templet below 1 get their info from config first; gifts are collected by ID, so
    /// two gift entries with the same ID would make Dictionary.Add throw.
    /// </summary>
    private void Action_PackUpdate(System.Object data)
    {
        RoleModel owner = GameSession.Instance.account.owner;
        Dictionary<long, int> gifts = new Dictionary<long, int>();
        for (int i = 0; i < owner.pack.allProps.Count; i++)
        {
            PropBaseModel prop = owner.pack.allProps[i];
            if (prop.templet < 1)
            {
                PropAttributeModel propInfo = ConfigContext.Instance.GetPropAttribute(prop.ID);
                prop.UpdateInfo(propInfo);
            }
            if (prop.mainType == PropType.Gift)
            {
                gifts.Add(prop.ID, prop.number);
            }
        }
        // AutoUseProps is only sent when at least one gift is in the pack.
        if (gifts.Count > 0)
        {
            GameSession.Instance.messager.prop.AutoUseProps(gifts);
        }
    }

    /// <summary>
    /// Confirming the prompt closes it and opens the store panel.
    /// </summary>
    private void Action_BuyGem(System.Object data)
    {
        AlertTipWindow window = Alert.ShowWindow<AlertTipWindow>();
        window.UpdateInfo(ZLanguageManager.GetPopupwin("Gem.Exchange.Titile"), ZLanguageManager.GetPopupwin("Gem.Exchange.Tip"), BuySuccessHandle);
    }

    private void BuySuccessHandle(System.Object data)
    {
        Alert.Close();
        ZUIController.DisplayPanel<StorePanel>();
    }

    /// <summary>
    /// Only fight attributes produce a floating tip; values of zero or below take the minus branch,
    /// e.g. -15 shows "-15".
    /// </summary>
    private void Action_UpdateAttribute(object data)
    {
        if (data == null)
        {
            return;
        }
        AttributeModel message = (AttributeModel)data;
        for (int i = 0; i < message.collection.Count; i++)
        {
            AttributeInfo info = message.collection[i];
            Sprite icon = ZIconController.Instance.GetAttributeSprite(info.type);
            if (info.type.IsFightAttribute()) 
            {
                if (info.basic > 0)
                {
                    Alert.ShowTip(icon, "+" + info.basic, Vector2.zero);
                }
                else
                {
                    Alert.ShowTip(icon, "-" + Mathf.Abs(info.basic), Vector2.zero);
                }
            }
        }
    }

    /// <summary>
    /// The payload is a list of nodes, each merged through UpdateWorldNode.
    /// </summary>
    private void Action_WorldUpdate(object data)
    {
        if (data == null)
        {
            return;
        }
        WorldModel world = ConfigContext.Instance.proxy.world;
        List<WorldNodeModel> nodes = (List<WorldNodeModel>)data;
        for (int i = 0; i < nodes.Count; i++)
        {
            this.UpdateWorldNode(nodes[i], world);
        }
    }

    private void Action_WorldInit(object data)
    {
        if (data == null)
        {
            return;
        }
        WorldModel world = ConfigContext.Instance.proxy.world;
        List<WorldNodeModel> nodes = (List<WorldNodeModel>)data;
        for (int i = 0; i < nodes.Count; i++)
        {
            this.UpdateWorldNode(nodes[i], world);
        }
        // Corps requests go out after the merge, and login completion is signalled last.
        GameSession.Instance.messager.corps.GetMyCorps();
        GameSession.Instance.messager.corps.GetActiveDutyMembers();

        ActionNotifyManager<string>.ExcuteNotify(ActionNoticeType.OnLoginComplete, "world init");
    }

    /// <summary>
    /// Single-node payload, merged the same way as list updates.
    /// </summary>
    private void Action_NodeUpdate(object data)
    {
        if (data == null)
        {
            return;
        }
        WorldNodeModel node = (WorldNodeModel)data;
        WorldModel world = ConfigContext.Instance.proxy.world;
        this.UpdateWorldNode(node, world);
    }

    /// <summary>
    /// Same merge as a node update.
    /// </summary>
    private void Action_NodeOpen(object data)
    {
        if (data == null)
        {
            return;
        }
        WorldModel world = ConfigContext.Instance.proxy.world;
        this.UpdateWorldNode((WorldNodeModel)data, world);

    }

    /// <summary>
    /// Null nodes are skipped. A node with defaultNPC below 1 calls Copy with the configured node
    /// of the same ID, and an NPC occupant takes its grade from the NPC config when that entry
    /// exists.
    /// </summary>
    private void UpdateWorldNode(WorldNodeModel node, WorldModel world)
    {
        if (node == null)
        {
            return;
        }
        WorldNodeModel cur = world.GetNode(node.ID);
        if (node.defaultNPC < 1)
        {
            node.Copy(cur);
        }
        if (node.occupant != null && node.occupant.isNPC)
        {
            NPCModel npcInfo = ConfigContext.Instance.GetNPCModel(node.occupant.npc);
            if (npcInfo != null)
            {
                node.occupant.grade = npcInfo.grade;
            }
        }

    }
    
    
}
