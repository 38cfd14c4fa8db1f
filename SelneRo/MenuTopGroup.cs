/*
 * Drives the main menu's top resource bar, the side and bottom menu boxes and a territory invasion
 * countdown. Init subscribes handlers to login and IO notifications. Those handlers read
 * GameSession.Instance.account.owner and refresh counters, grade, experience, menu locks and
 * red-dot tips. The invasion deadline is kept in invadeTime as an absolute
 * Time.realtimeSinceStartup value: world init, invade and menu unlock notifications set it, and
 * FixedUpdate and Handler_CheckInvade read it. Resource changes can arrive as a list, which a
 * coroutine turns into pooled icons flying between world positions and counters; each flight ends
 * with an effect, a fade, a counter animation and the icon's return to the pool.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using ZStart.Core;
using SelneRo.IO.Enum;
using SelneRo.IO.Manager;
using SelneRo.IO.Model;
using ZStart.Core.Controller;
using ZStart.Core.Util;
using DG.Tweening;
using SelneRo.Fight.Enum;
using SelneRo.Fight.Manager;
using SelneRo.Fight;
using ZStart.Core.Manager;
using ZStart.Core.Enum;
using ZStart.Core.Model;


public class MenuTopGroup : GameGroup
{
    /// <summary>
    /// First set of counters; the gem, coin and power properties below choose between this set and
    /// the second one at run time.
    /// </summary>
    public IconLabelComponent gem1Comp;
    public IconLabelComponent power1Comp;
    public IconLabelComponent coin1Comp;

    public IconLabelComponent gem2Comp;
    public IconLabelComponent power2Comp;
    public IconLabelComponent coin2Comp;

    public Text gradeLabel;
    public IconLabelComponent attackComp;

    public SliderLabelComponent expComp;
    public Image headImage;
    public Button storeButton;

    /// <summary>
    /// Each entry pairs a MenuFunctionType with its TipButton; GetButton searches this array in
    /// order and returns the first match, so a type listed twice only ever reaches its first
    /// button.
    /// </summary>
    public MenuInfo[] menus;

    public RectTransform contentBox;

    public GameObject topCommonBar;
    public GameObject topHeadBar;
    public RectTransform topBox;
    public RectTransform bottomBox;
    public RectTransform leftBox;
    public RectTransform rightBox;
    public RectTransform effectBox;

    public TipButton discountButton;
    public TipButton invadeTipButton;

    /// <summary>
    /// Seconds from a menu unlock that includes Invade to the invasion deadline; 900 puts the
    /// deadline 15 minutes after the unlock.
    /// </summary>
    public float invadeInterval = 900;
    /// <summary>
    /// Absolute deadline in Time.realtimeSinceStartup seconds; any negative value turns the
    /// countdown off, and FixedUpdate and Handler_CheckInvade then return at once.
    /// </summary>
    public float invadeTime = -1;

    /// <summary>
    /// Returns the first gem counter while it is active and enabled, otherwise the second, so
    /// updates and fly targets land on whichever top bar is shown; coin and power follow the same
    /// rule.
    /// </summary>
    public IconLabelComponent gemComp { get { return gem1Comp.isActiveAndEnabled ? gem1Comp : gem2Comp; } }
    public IconLabelComponent coinComp { get { return coin1Comp.isActiveAndEnabled ? coin1Comp : coin2Comp; } }
    public IconLabelComponent powerComp { get { return power1Comp.isActiveAndEnabled ? power1Comp : power2Comp; } }

    protected override void Init()
    {
        // Login enables or greys each menu button from the role's unlocked functions.
        ActionNotifyManager<string>.AddListener(ActionNoticeType.OnLoginComplete, gameObject, Action_LoginOK);

        IONotifyManager.AddListener(IONotifyType.OnRoleUpdate, gameObject, Action_UpdateRole);
        // OnResourceUpdate has two handlers: this one refreshes all counters at once, and
        // Action_UpdateIcons also starts fly animations when a list is sent.
        IONotifyManager.AddListener(IONotifyType.OnResourceUpdate, gameObject, Action_UpdateRole);
        IONotifyManager.AddListener(IONotifyType.OnResourceUpdate, gameObject, Action_UpdateIcons);
        IONotifyManager.AddListener(IONotifyType.OnMenuUpdate, gameObject, Action_UpdateMenu);
        IONotifyManager.AddListener(IONotifyType.OnShowMenus, gameObject, Action_ShowTopMenus);
        IONotifyManager.AddListener(IONotifyType.OnShowResource, gameObject, Action_ShowResource);
        IONotifyManager.AddListener(IONotifyType.OnWorldInvade, gameObject, Action_NodesInvaded);
        IONotifyManager.AddListener(IONotifyType.OnWorldInit, gameObject, Action_WorldInit);

        // Icons are set on both counter sets so switching between top bars needs no further setup.
        gem1Comp.UpdateIcon(ZIconController.Instance.GetAttributeSprite(AttributeType.DimaondBasic));
        power1Comp.UpdateIcon(ZIconController.Instance.GetAttributeSprite(AttributeType.Power));

        gem2Comp.UpdateIcon(ZIconController.Instance.GetAttributeSprite(AttributeType.DimaondBasic));
        power2Comp.UpdateIcon(ZIconController.Instance.GetAttributeSprite(AttributeType.Power));
        coin1Comp.UpdateIcon(ZIconController.Instance.GetAttributeSprite(AttributeType.GcoinBasic));

        coin2Comp.UpdateIcon(ZIconController.Instance.GetAttributeSprite(AttributeType.GcoinBasic));
        attackComp.UpdateIcon(ZIconController.Instance.GetAttributeSprite(AttributeType.AttackBasic));

        // Hidden until CheckMenu finds promotion props in the pack.
        discountButton.gameObject.SetActive(false);
    }

    public override void Disappear()
    {
    }

    void FixedUpdate()
    {
        // No countdown runs while the tip button is not interactable or invadeTime is negative.
        if (!invadeTipButton.interactable || invadeTime < 0)
        {
            return;
        }

        // Real time is used, so the countdown ignores Time.timeScale.
        float time = Time.realtimeSinceStartup;

        // Once the deadline passes, the check is sent on every fixed step until invadeTime
        // changes, such as through Action_NodesInvaded, or the button stops being interactable.
        if (time > invadeTime)
        {
            GameSession.Instance.messager.world.CheckInvadedNodes(false);
        }
        else
        {
            // Shows whole seconds left: a deadline of 1300.7 at time 1000.2 casts 300.5 down to
            // 300 before formatting.
            invadeTipButton.UpdateInfo(DateUtil.FormatTime((long)(invadeTime - time)) + "s");
        }
    }

    public void Handler_BuyPower()
    {
        // The cap comes from config as text; int.Parse throws if that entry is not a whole number.
        int powerMax = int.Parse(ConfigContext.Instance.GetConfigItem(GameConfigEnum.Power_Max));

        // At or above the cap only a tip is shown and the purchase window stays closed.
        if (GameSession.Instance.account.owner.power.basic >= powerMax)
        {
            Alert.ShowTip(ZLanguageManager.GetException("Alert.Power.Full"));
            return;
        }

        Alert.ShowWindow<PowerBuyWindow>();
    }

    public void Handler_BuyStar()
    {
        IONotifyManager.SendNotify(IONotifyType.Buy_GemGroup, null);
    }

    public void Handler_Role()
    {
        IONotifyManager.SendNotify(IONotifyType.Show_HeroGroup, null);
    }

    public void Handler_Bind()
    {
        Alert.ShowWindow<InviteBindWindow>();
    }

    /// <summary>
    /// 点击我的折扣
    /// </summary>
    public void Handler_Insterest()
    {
        // Opening the discount view hides its button until CheckMenu shows it again.
        discountButton.gameObject.SetActive(false);
        ZUIController.HidePanel<WorldPanel>();
        ZUIController.DisplayPanel<VIPPanel>();
    }

    /// <summary>
    /// 背包
    /// </summary>
    public void Handler_Pack()
    {
        ZUIController.HidePanel<WorldPanel>();
        ZUIController.DisplayPanel<PackPanel>();
    }

    /// <summary>
    /// 任务
    /// </summary>
    public void Handler_Mission()
    {
        ZUIController.HidePanel<WorldPanel>();
        ZUIController.DisplayPanel<MissionPanel>();
    }

    /// <summary>
    /// 军团
    /// </summary>
    public void Handler_Corps()
    {
        // Clears the red-dot tip, then swaps the world panel for the corps panel; if no menu entry
        // has this type, only the tip clear is skipped.
        TipButton button = GetButton(MenuFunctionType.Corps);

        if (button != null)
        {
            button.tip = false;
        }

        ZUIController.HidePanel<WorldPanel>();
        ZUIController.DisplayPanel<CorpsPanel>();
    }

    /// <summary>
    /// 聊天
    /// </summary>
    public void Handler_Socity()
    {
        // Same pattern as Handler_Corps: clear the tip if the menu has a button, then swap panels.
        TipButton button = GetButton(MenuFunctionType.Socity);

        if (button != null)
        {
            button.tip = false;
        }

        ZUIController.HidePanel<WorldPanel>();
        ZUIController.DisplayPanel<SocityPanel>();
    }

    /// <summary>
    /// 师徒
    /// </summary>
    public void Handler_Master()
    {
        TipButton button = GetButton(MenuFunctionType.Master);

        if (button != null)
        {
            button.tip = false;
        }

        ZUIController.HidePanel<WorldPanel>();
        ZUIController.DisplayPanel<MasterPanel>();
    }

    /// <summary>
    /// 商店
    /// </summary>
    public void Handler_Store()
    {
        TipButton button = GetButton(MenuFunctionType.Store);

        if (button != null)
        {
            button.tip = false;
        }

        ZUIController.HidePanel<WorldPanel>();
        ZUIController.DisplayPanel<StorePanel>();
    }

    /// <summary>
    /// 检查是否占领
    /// </summary>
    public void Handler_CheckInvade()
    {
        // With no running countdown there is nothing to check.
        if (invadeTime < 0)
        {
            return;
        }

        AlertTipWindow window = Alert.ShowWindow<AlertTipWindow>();
        // Abs keeps the value positive even after the deadline has passed.
        long time = (long)Mathf.Abs(invadeTime - Time.realtimeSinceStartup);
        string title = ZLanguageManager.GetPopupwin("World.Invade.Title");
        string content = ZLanguageManager.GetPopupwin("World.Invade.Tip", DateUtil.FormatTime(time));
        // time / 60 is integer division on a long, so the cost counts whole minutes: 150 s gives 2
        // minutes, and a per-minute cost of 5 gives 10 gems; anything under 60 s costs 0.
        int value = int.Parse(ConfigContext.Instance.GetConfigItem(GameConfigEnum.Invade_Minute_Cost)) * Mathf.RoundToInt(time / 60);
        // The price is passed twice: once for the window's display, and once as the last argument,
        // which reaches CheckInvadeSureHandle as its data.
        window.UpdateInfo(title, content
            , AttributeType.DimaondBasic, value, CheckInvadeSureHandle, value);
    }

    /// <summary>
    /// 查看购买折扣
    /// </summary>
    public void Handler_VIPCommission()
    {
        ZUIController.HidePanel<WorldPanel>();
        ZUIController.DisplayPanel<VIPPanel>();
    }

    private void CheckInvadeSureHandle(object data)
    {
        // data is the boxed int passed by Handler_CheckInvade.
        int price = (int)data;

        // With too few gems, the alert closes and gem buying opens instead of sending the check.
        if (GameSession.Instance.account.owner.gem.basic < price)
        {
            Alert.Close();
            IONotifyManager.SendNotify(IONotifyType.OnBuyGem, null);
            return;
        }

        // Sends the check with true, whereas the expired countdown in FixedUpdate sends false.
        GameSession.Instance.messager.world.CheckInvadedNodes(true);
    }

    private void Action_LoginOK(string data)
    {
        ZLog.Warning("Action_LoginOK..." + data);

        RoleModel role = GameSession.Instance.account.owner;

        for (int i = 0; i < menus.Length; i++)
        {
            // A button is usable only if its type is in the role's unlocked functions; locked ones
            // are greyed and made non-interactable, and every tip image is cleared.
            bool en = role.funMenus.Contains(menus[i].type);
            menus[i].button.tipImage.enabled = false;
            menus[i].button.isGrey = !en;
            menus[i].button.interactable = en;
        }

        // The store button follows the same unlock rule but sits outside the menus array.
        storeButton.gameObject.SetActive(role.funMenus.Contains(MenuFunctionType.Store));
    }

    private void Action_WorldInit(object data)
    {
        // surplusTime is the number of seconds remaining: 300 at realtime 1000 sets the deadline
        // to 1300, while -1 or lower stops the countdown.
        int time = GameSession.Instance.account.owner.territory.surplusTime;

        if (time > -1)
        {
            invadeTime = time + Time.realtimeSinceStartup;
        }
        else
        {
            invadeTime = -1;
        }
    }

    private void Action_NodesInvaded(object data)
    {
        RoleModel role = GameSession.Instance.account.owner;
        // Same conversion as Action_WorldInit, recomputed on each invade notification.
        if (role.territory.surplusTime > -1)
        {
            invadeTime = role.territory.surplusTime + Time.realtimeSinceStartup;
        }
        else
        {
            invadeTime = -1;
        }
    }


    private void Action_UpdateRole(object data)
    {
        RoleModel role = GameSession.Instance.account.owner;
        // AnimatNumber gets the previous value and the change: basic 120 with increment 20
        // animates from 100 by 20.
        gemComp.AnimatNumber((int)role.gem.basic - (int)role.gem.increment, (int)role.gem.increment);
        powerComp.AnimatNumber((int)role.power.basic - (int)role.power.increment, (int)role.power.increment);
        coinComp.AnimatNumber((int)role.gcoin.basic - (int)role.gcoin.increment, (int)role.gcoin.increment);
        attackComp.UpdateLabel(role.corps.mine.totalAttack + string.Empty);

        // The head picture follows the role's grade through the home city's attribute table.
        BuildAttributeModel arribute = ConfigContext.Instance.proxy.homeCity.GetUpAttributeByGrade(role.grade);
        headImage.sprite = ZAssetController.Instance.GetSprite(arribute.spritePath);
        gradeLabel.text = role.grade + string.Empty;
        // The label shows exp over nextExp and the bar fills by their ratio, so 30 of 120 gives
        // 0.25; nextExp is cast to float so the division keeps fractions.
        expComp.UpdateInfo(role.master.exp + "/" + (float)role.master.nextExp, role.master.exp / (float)role.master.nextExp);
    }

    private void Action_UpdateIcons(object data)
    {
        // A null payload means there is no fly list, so the counters are refreshed directly.
        if (data == null)
        {
            Action_UpdateRole(null);
            return;
        }

        List<ResourceInfo> infos = data as List<ResourceInfo>;

        // The listed resources fly one after another in a coroutine owned by this component.
        StartCoroutine(FlyInspector(infos));
    }

    private void Action_ShowTopMenus(object data)
    {
        bool show = (bool)data;

        // Killing with complete set to true jumps any running slide to its end, so the new tween
        // starts from a settled position.
        if (DOTween.IsTweening(bottomBox))
        {
            DOTween.Kill(bottomBox, true);
        }
        if (DOTween.IsTweening(leftBox))
        {
            DOTween.Kill(leftBox, true);
        }
        if (DOTween.IsTweening(rightBox))
        {
            DOTween.Kill(rightBox, true);
        }

        if (show)
        {
            // Shown boxes slide to anchor zero in 0.1 s, and their tips and buttons are refreshed.
            bottomBox.DOAnchorPos(new Vector2(0, 0), 0.1f);
            leftBox.DOAnchorPos(new Vector2(0, 0), 0.1f);
            rightBox.DOAnchorPos(new Vector2(0, 0), 0.1f);
            CheckMenu();
        }
        else
        {
            // Hidden boxes slide 150 units past their own edges: bottom down, left to the left,
            // right to the right.
            bottomBox.DOAnchorPos(new Vector2(0, -150), 0.1f);
            leftBox.DOAnchorPos(new Vector2(-150, 0), 0.1f);
            rightBox.DOAnchorPos(new Vector2(150, 0), 0.1f);

        }
    }

    private void Action_ShowResource(object data)
    {
        // head picks which top bar is active; show slides the top box in, or 150 units up when
        // false.
        ShowInfo showInfo = (ShowInfo)data;
        topCommonBar.SetActive(!showInfo.head);
        topHeadBar.SetActive(showInfo.head);

        if (DOTween.IsTweening(topBox))
        {
            DOTween.Kill(topBox, true);
        }

        if (showInfo.show)
        {
            topBox.DOAnchorPos(new Vector2(0, 0), 0.1f);
            // Counters are refreshed on show so the newly active bar displays current values.
            Action_UpdateRole(null);
        }
        else
        {
            topBox.DOAnchorPos(new Vector2(0, 150), 0.1f);
        }
    }

    IEnumerator FlyInspector(List<ResourceInfo> list)
    {
        int i = 0;
        // Each flight lasts, and each next flight waits, the configured fly delay minus 0.5 s; a
        // config of 1.5 gives 1 s per item, so three items take about 3 s.
        float time = float.Parse(ConfigContext.Instance.GetConfigItem(GameConfigEnum.Time_Delay_Fly)) - 0.5f;

        while (i < list.Count)
        {
            ResourceInfo info = list[i];

            FlyToTarget(info.type, info.worldPosition, time, info.isOut);

            i++;
            yield return new WaitForSeconds(time);
        }
    }

    private void Action_UpdateMenu(object data)
    {
        // A null list leaves the menus unchanged.
        if (data == null)
        {
            return;
        }

        // Tips and the store button are refreshed before newly unlocked buttons are enabled.
        CheckMenu();

        List<MenuFunctionType> list = (List<MenuFunctionType>)data;

        // Unlocking Invade starts a fresh countdown of invadeInterval seconds.
        if (list.Contains(MenuFunctionType.Invade))
        {
            invadeTime = Time.realtimeSinceStartup + invadeInterval;
        }

        for (int i = 0; i < list.Count; i++)
        {
            MenuFunctionType type = list[i];
            TipButton b = GetButton(type);

            if (b != null)
            {
                // Unlocked buttons become usable and lose their tip; types without a button are
                // skipped.
                b.isGrey = false;
                b.interactable = true;
                b.tip = false;
            }
        }
    }

    /// <summary>
    /// Returns null when no entry in menus has the type.
    /// </summary>
    TipButton GetButton(MenuFunctionType type)
    {
        for (int i = 0; i < menus.Length; i++)
        {
            if (type == menus[i].type)
            {
                return menus[i].button;
            }
        }

        return null;
    }

    private void CheckMenu()
    {
        RoleModel role = GameSession.Instance.account.owner;

        // Any Promotion prop in the pack shows the discount button; a null or empty list hides it.
        List<PropBaseModel> l = role.pack.GetPropsInPack(PropType.Promotion);
        
        if (l != null && l.Count > 0)
        {
            discountButton.gameObject.SetActive(true);
        }
        else
        {
            discountButton.gameObject.SetActive(false);
        }

        storeButton.gameObject.SetActive(role.funMenus.Contains(MenuFunctionType.Store));

        for (int i = 0; i < menus.Length; i++)
        {
            MenuInfo m = menus[i];
            
            // Only the Corps, Pack, Socity and Store buttons take a tip from their isNew flags;
            // other buttons keep their current tip.
            if (m.type == MenuFunctionType.Corps)
            {
                m.button.tip = role.corps.isNew;
            }
            else if (m.type == MenuFunctionType.Pack)
            {
                m.button.tip = role.pack.isNew;
            }
            else if (m.type == MenuFunctionType.Socity)
            {
                m.button.tip = role.socity.isNew;
            }
            else if (m.type == MenuFunctionType.Store)
            {
                m.button.tip = GameSession.Instance.messager.store.isNew;
            }
        }
    }

    /// <summary>
    /// The icon is placed at to and tweened to from. With toOut, only Power flies, from the power
    /// counter to wpos. Otherwise gem and coin fly from wpos to their counter, and TroopsLevel
    /// flies to the Corps button. Any other type returns before an icon is taken from the pool.
    /// </summary>
    public void FlyToTarget(AttributeType type, Vector3 wpos, float time, bool toOut)
    {
        Vector3 from = Vector3.zero;
        Vector3 to = Vector3.zero;

        if (toOut)
        {
            from = wpos;

            if (type == AttributeType.Power)
            {
                to = powerComp.iconSprite.transform.position;
            }
            else
            {
                return;
            }
        }
        else
        {
            to = wpos;

            if (type == AttributeType.DimaondBasic)
            {
                from = gemComp.iconSprite.transform.position;
            }
            else if (type == AttributeType.GcoinBasic)
            {
                from = coinComp.iconSprite.transform.position;
            }
            else if (type == AttributeType.TroopsLevel)
            {
                TipButton b = GetButton(MenuFunctionType.Corps);
                from = b.transform.position;
            }
            else
            {
                return;
            }
        }

        // The flying icon is a pooled IconLabelComponent under contentBox; if the pool gives none,
        // the flight is skipped.
        IconLabelComponent comp = ZAssetController.Instance.ActivateAsset<IconLabelComponent>(contentBox);

        if (comp == null)
        {
            return;
        }

        Sprite sprite = ZIconController.Instance.GetAttributeSprite(type);
        comp.UpdateIcon(sprite);

        // Power uses a 37 by 52 size; all other types use a 50 by 50 square.
        if (type == AttributeType.Power)
        {
            comp.mTransform.sizeDelta = new Vector2(37, 52);
        }
        else
        {
            comp.mTransform.sizeDelta = new Vector2(50, 50);
        }

        comp.mTransform.position = to;

        // The tween's completion starts the effect and fade chain that later returns the icon to
        // the pool.
        comp.mTransform.DOMove(from, time).OnComplete(() => { FlyComplete(type, comp); });
    }

    void FlyComplete(AttributeType type, IconLabelComponent comp)
    {
        // The effect id is read from config on each arrival, and the effect plays inside effectBox
        // at the icon's final position.
        int effect = int.Parse(ConfigContext.Instance.GetConfigItem(GameConfigEnum.Effect_Resource_Update));

        ZEffectBase effectComp = GameObjectUtil.PlayEffect(effect, effectBox, false);

        if (effectComp != null)
        {
            effectComp.mTransform.position = comp.mTransform.position;
        }

        // After 0.2 s of fading, the counter update and the pool return run.
        comp.iconSprite.DOFade(0, 0.2f).OnComplete(() => { FadeComplete(type, comp); });
    }

    void FadeComplete(AttributeType type, IconLabelComponent comp)
    {
        RoleModel role = GameSession.Instance.account.owner;

        // The counter animates only now, when the icon arrives; TroopsLevel has no counter, so it
        // only returns the icon.
        if (type == AttributeType.DimaondBasic)
        {
            gemComp.AnimatNumber((int)role.gem.basic - (int)role.gem.increment, (int)role.gem.increment);
        }
        else if (type == AttributeType.GcoinBasic)
        {
            coinComp.AnimatNumber((int)role.gcoin.basic - (int)role.gcoin.increment, (int)role.gcoin.increment);
        }
        else if (type == AttributeType.Power)
        {
            powerComp.AnimatNumber((int)role.power.basic - (int)role.power.increment, (int)role.power.increment);
        }

        // Returns the icon to the pool for every type.
        ZAssetController.Instance.DeActivateAsset(comp.mTransform);
    }
}
