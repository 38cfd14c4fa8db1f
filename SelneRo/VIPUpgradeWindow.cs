/*
 * Shows what the next VIP level adds over the current one and lets the player buy it. Init
 * subscribes to OnVIPUpgrade and sets the currency icons. Handler_Sure sends a purchase for the
 * level above the account's current VIP. When the OnVIPUpgrade notification arrives,
 * Action_VIPUpgrade clears the loading flag, refreshes the labels, announces a diamond resource
 * update and closes the window. Callers can supply commission figures through UpdateInfo(now,
 * next), which also builds the labels.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using SelneRo.IO.Enum;
using SelneRo.IO.Manager;
using SelneRo.IO.Model;
using ZStart.Core.Controller;
using ZStart.Core.Enum;
using ZStart.Core.Manager;
using ZStart.Core.Util;

/// <summary>
/// VIP信息界面/
/// </summary>
public class VIPUpgradeWindow : GameWindow
{
    /// <summary>
    /// 持续时间。
    /// </summary>
    public Text timeLabel;

    /// <summary>
    /// 标题/
    /// </summary>
    public Text titleLabel;

    /// <summary>
    /// 月卡图标/
    /// </summary>
    public Image fromImage, toImage;

    /// <summary>
    /// 金币/
    /// </summary>
    public IconLabelComponent moneyComp;

    /// <summary>
    /// 升级宝石/
    /// </summary>
    public IconLabelComponent upGemComp;

    /// <summary>
    /// 消耗
    /// </summary>
    public IconLabelComponent costComp;

    /// <summary>
    /// 儿子招募数/
    /// </summary>
    public Text sonLabel;

    /// <summary>
    /// 孙子招募数/
    /// </summary>
    public Text grandsonLabel;

    /// <summary>
    /// 竞技场挑战次数/
    /// </summary>
    public Text fightLabel;

    /// <summary>
    /// 当前提供连赏/
    /// </summary>
    public float nowCommssion, nextCommssion;

    /// <summary>
    /// 初始化/
    /// </summary>
    protected override void Init()
    {
        // The listener is tied to this GameObject; Action_VIPUpgrade runs on each OnVIPUpgrade
        // notification.
        IONotifyManager.AddListener(IONotifyType.OnVIPUpgrade, this.gameObject, Action_VIPUpgrade);

        //设置图标;
        Sprite moneySprite = ZIconController.Instance.GetAttributeSprite(AttributeType.GOLD);
        Sprite gemSprite = ZIconController.Instance.GetAttributeSprite(AttributeType.DIAMOND);
        // Cost and money both show the gold icon; only the upgrade gem row shows diamonds.
        costComp.UpdateIcon(moneySprite);
        moneyComp.UpdateIcon(moneySprite);
        upGemComp.UpdateIcon(gemSprite);
    }

    /// <summary>
    /// 设置数据/
    /// </summary>
    public override void Appear()
    {
    }

    /// <summary>
    /// 购买/
    /// </summary>
    public void Handler_Sure()
    {
        int VIP = GameSession.Instance.account.owner.VIP;

        // The target is always one above the VIP level read at click time.
        GameSession.Instance.messager.store.PurchaseVIP(VIP + 1);
    }

    /// <summary>
    /// 关闭窗体
    /// </summary>
    public void Handler_Close()
    {
        Alert.Close();
    }

    /// <summary>
    /// 拉到信息/
    /// </summary>
    /// <param name="data"></param>
    private void Action_VIPInfo(object data)
    {
    }

    /// <summary>
    /// 升级/
    /// </summary>
    /// <param name="data"></param>
    private void Action_VIPUpgrade(object data)
    {
        // Clears the shared loading flag on ZLoadingController now that the upgrade reply has
        // arrived.
        ZLoadingController.Instance.loading = false;

        //VIP提升刷新
        UpdateInfo();

        //提示，飞珠宝图标，提示飞到珠宝数量那里

        List<ResourceInfo> resourceList = new List<ResourceInfo>();
        ResourceInfo ri;


        ri = new ResourceInfo();
        ri.type = AttributeType.DIAMOND;
        // The diamond entry carries the gem icon's world position for the OnResourceUpdate
        // listeners.
        ri.worldPosition = upGemComp.iconSprite.transform.position;
        resourceList.Add(ri);

        IONotifyManager.SendNotify(IONotifyType.OnResourceUpdate, resourceList);


        Alert.Close();
    }

    /// <summary>
    /// 业务数据/
    /// </summary>
    /// <param name="now"></param>
    /// <param name="next"></param>
    public void UpdateInfo(float now, float next)
    {
        // Values are kept in fields so the no-argument UpdateInfo, also called after an upgrade,
        // reuses the last figures.
        nowCommssion = now;
        nextCommssion = next;
        UpdateInfo();
    }


    /// <summary>
    /// 更新显示
    /// </summary>
    private void UpdateInfo()
    {
        AccountModel account = GameSession.Instance.account;
        int VIP = account.owner.VIP;

        VIPInfo from = ConfigContext.Instance.GetVIPInfo(VIP);
        VIPInfo to = ConfigContext.Instance.GetVIPInfo(VIP + 1);
        // A grade below 1 means no next level was found; using from instead makes every difference
        // +0 and the cost 0.
        if (to.grade < 1) to = from;

        //提示的标题是新的VIP;
        titleLabel.text = ZLanguageManager.GetPopupwin("VIP.Title.Tip", to.name);

        //时间展示
        int hour, minute;
        // surplusTime is split into whole hours and minutes; only the hours feed the display.
        DateUtil.CalculateTime(account.surplusTime, out hour, out minute);
        int day = hour / 24;
        int remainHour = hour % 24;
        string tip = string.Empty;
        // Any whole day uses the day format, so 47 hours shows as 1 day and 23 hours.
        if (day >= 1)
        {
            tip = ZLanguageManager.GetPopupwin("Time.Surplus.Day", day, remainHour);
        }
        else
        {
            tip = ZLanguageManager.GetPopupwin("Time.Surplus.Hour", remainHour);
        }

        // 数据
        sonLabel.text = ZLanguageManager.GetPopupwin("VIP.Income.Son", "+" + (to.activeSon - from.activeSon));
        grandsonLabel.text = ZLanguageManager.GetPopupwin("VIP.Income.Grandson", "+" + ( to.activeGrandson - from.activeGrandson));
        fightLabel.text = ZLanguageManager.GetPopupwin("VIP.Income.Slot", "+" + ( to.addSlot - from.addSlot));

        //图片
        timeLabel.text = ZLanguageManager.GetPopupwin("Commission.Draw.Time", tip);
        fromImage.sprite = ZAssetController.Instance.GetSprite(from.vipSprite);
        toImage.sprite = ZAssetController.Instance.GetSprite(to.vipSprite);

        // The commission difference is scaled by 0.01, so now 1000 and next 1500 shows +5.
        moneyComp.UpdateLabel("+" + (nextCommssion - nowCommssion) * 0.01f + "");
        upGemComp.UpdateLabel(ZLanguageManager.GetPopupwin("VIP.Income.Gem", to.gem));

        // The upgrade cost is scaled the same way, e.g. 9900 shows 99; when both grades match, 0
        // is shown.
        if (to.grade != from.grade) costComp.UpdateLabel((to.costMoney * 0.01f)  + "");
        else costComp.UpdateLabel("0");
    }
}
