/*
 * Displays the player's commission screen: VIP grade and upgrade gain, weekly phase earnings, top
 * income ranks and a summary of territory and corps. Init only sends requests, and each reply
 * arrives as a notification that one Action_ method turns into a partial redraw. A role update
 * runs CheckVIPInfo, which asks for the commission at the current grade. That reply stores
 * nowCommission and asks for the next grade, whose reply stores nextCommission and shows the gain.
 * nowCommission and nextCommission are shared with the week phases and the upgrade window, and
 * commission amounts are multiplied by 0.01 before display.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.Events;
using ZStart.Core.Util;
using ZStart.Core.Controller;
using ZStart.Core.Manager;
using SelneRo.IO.Enum;
using SelneRo.IO.Manager;
using SelneRo.IO.Model;


public class CommissionPanel : GamePanel
{
    public Image vipImage;
    public Text vipIncomeLabel;
    public Text vipTimeLabel;
    public Text infoLabel;
    /// <summary>
    /// Holds the fraction of the current calendar month that has passed, as set in UpdateInfo.
    /// </summary>
    public Slider timeSlider;

    /// <summary>
    /// Entry i shows weekly phase i + 1.
    /// </summary>
    public IconLabelComponent[] phaseComps;
    public LabelButton upgradeButton;
    /// <summary>
    /// Fixed set of rank slots. When the rank list is shorter, the extra slots are hidden, and a
    /// longer list is cut to this length.
    /// </summary>
    public RankComponent[] rankComps;

    public Sprite missSprite;
    public Sprite hadSprite;

    /// <summary>
    /// Commission at the player's current grade, or at grade 1 before any VIP. It is written by
    /// Action_VIPCommission and read by UpdateWeeks and the upgrade window.
    /// </summary>
    public float nowCommission;
    /// <summary>
    /// Commission at the next grade, set only when the player already has a VIP grade of 1 or more.
    /// </summary>
    public float nextCommission;

    protected override void Init()
    {
        // Only requests are sent here; the ranks, the weeks and then the role (whose reply asks for
        // the VIP commission) are drawn when their notifications arrive, so the panel must already
        // be listening by then.
        GameSession.Instance.messager.corps.GetCommissionRanks();
        GameSession.Instance.messager.corps.GetWeeksCommission();
        GameSession.Instance.messager.role.GetRoleInfo();
        upgradeButton.AddListener(Handler_UpgradeVIP);
    }

    public override void AddListeners()
    {
        IONotifyManager.AddListener(IONotifyType.OnRoleUpdate, gameObject, Action_UpdateRoleInfo);
        IONotifyManager.AddListener(IONotifyType.OnVIPCommissionUpdate, gameObject, Action_VIPCommission);
        IONotifyManager.AddListener(IONotifyType.OnCommissionRanks, gameObject, Action_CommissionRanks);
        IONotifyManager.AddListener(IONotifyType.OnIconUpdate, gameObject, Action_UpdatIcon);
        IONotifyManager.AddListener(IONotifyType.OnCommissionWeeks, gameObject, Action_CommissionWeeks);
        IONotifyManager.AddListener(IONotifyType.OnVIPUpgrade, gameObject, Action_VIPUpgrade);
    }

    public override void RemoveListeners()
    {
        IONotifyManager.RemoveListener(IONotifyType.OnRoleUpdate, gameObject);
        IONotifyManager.RemoveListener(IONotifyType.OnVIPCommissionUpdate, gameObject);
        IONotifyManager.RemoveListener(IONotifyType.OnCommissionRanks, gameObject);
        IONotifyManager.RemoveListener(IONotifyType.OnIconUpdate, gameObject);
        IONotifyManager.RemoveListener(IONotifyType.OnCommissionWeeks, gameObject);
        IONotifyManager.RemoveListener(IONotifyType.OnVIPUpgrade, gameObject);
    }

    public override void Appear()
    {
        ShowContent();
    }

    public void Handler_Close()
    {
        ZUIController.DisplayPanel<WorldPanel>();
        ZUIController.HidePanel<CommissionPanel>();
    }

    public void Handler_Help()
    {

    }

    public void Handler_MoreInfo()
    {

    }

    public void Handler_Ranks()
    {
        ZUIController.DisplayPanel<CommissionRankPanel>();
        ZUIController.HidePanel<CommissionPanel>();
    }

    public void Handler_UpgradeVIP(LabelButton button)
    {
        // Passes the stored amounts as they stand, without waiting for pending commission replies.
        VIPUpgradeWindow window= Alert.ShowWindow<VIPUpgradeWindow>();
        window.UpdateInfo(nowCommission, nextCommission);
    }

    private void Action_UpdateRoleInfo(object data)
    {
        // A role reply ends the loading indicator before the VIP view is rebuilt.
        ZLoadingController.Instance.loading = false;
        CheckVIPInfo();
    }

    /// <summary>
    /// VIP 佣金
    /// </summary>
    /// <param name="data"></param>
    private void Action_VIPCommission(object data)
    {
        ZLoadingController.Instance.loading = false;
        VIPCommissionInfo info = (VIPCommissionInfo)data;
        VIPInfo vipinfo = ConfigContext.Instance.GetVIPInfo(info.grade);

        // The reply's grade tells the two requests apart. A reply for the player's own grade is
        // the current commission, and any other grade is the one asked for ahead by CheckVIPInfo
        // or by the else branch below.
        int VIP = GameSession.Instance.account.owner.VIP;
        //刚升级完的佣金
        if (VIP != info.grade)
        {
            //首充
            if (VIP < 1)
            {
                // Without a VIP grade, CheckVIPInfo asked for grade 1, so that amount becomes the
                // current commission and is shown whole, e.g. 5000 displays as 50.
                nowCommission = info.nowMoney;
                vipIncomeLabel.text = ZLanguageManager.GetPopupwin("Commission.VIP.Income", vipinfo.name, info.nowMoney * 0.01f);
            }
            else
            {
                // Shows the gain over the current grade, e.g. a current 5000 and a next 8000
                // display as 30. The current-grade reply always comes first, because the next
                // grade is only requested from the else branch.
                vipIncomeLabel.text = ZLanguageManager.GetPopupwin("Commission.VIP.Up", vipinfo.name, (info.nowMoney - nowCommission) * 0.01f + "");
                nextCommission = info.nowMoney;
            }
        }
        else//获取下级佣金
        {
            // Chains the request for the next grade. At the top grade CheckVIPInfo sends no
            // request, so it starts no chain.
            GameSession.Instance.messager.corps.GetVIPCommission(VIP + 1);
            nowCommission = info.nowMoney;
        } 
    }

    private void Action_CommissionWeeks(object data)
    {
        UpdateWeeks();
    }

    private void Action_VIPUpgrade(object data)
    {
        CheckVIPInfo();
    }

    private void Action_CommissionRanks(object data)
    {
        // The payload is ignored, and the ranks are read from the account model.
        List<RankInfo> ranks = GameSession.Instance.account.owner.socity.incomeRanks;
        //已有的数据改变 
        for (int i = 0, count = rankComps.Length; i < count; i++)
        {
            if (i < ranks.Count)
            {
                RankInfo info = ranks[i];
                // A head whose user is empty is not cached yet. The slot keeps its previous head
                // until an icon notification for this uid reaches Action_UpdatIcon.
                ZIconController.HeadInfo head = ComponentUtil.GetHead(info.uid);
                rankComps[i].user = info.uid;
                if (!string.IsNullOrEmpty(head.user))
                {
                    rankComps[i].UpdateHead(head.name, head.icon);
                }
                rankComps[i].UpdateInfo(ZIconController.Instance.GetRankSprite(info.rank), info.rank + "", info.score + "", "");
                rankComps[i].Show();
            }
            else
            {
                rankComps[i].UnShow();
            }
        }
    }

    private void Action_UpdatIcon(object data)
    {
        // The payload must be a boxed long uid, and any other type throws on this unboxing.
        long uid = (long)data;
        RankComponent comp = null;
        for (int i = 0; i < rankComps.Length; i++)
        {
            // Slots store the uid as a string, so the number is converted for the comparison. Only
            // the first matching slot is refreshed.
            if (rankComps[i].user == uid.ToString())
            {
                comp = rankComps[i];
                ZIconController.HeadInfo head = ComponentUtil.GetHead(uid.ToString());
                comp.UpdateHead(head.name, head.icon);
                break;
            }
        }
    }

    private void CheckVIPInfo()
    {
        // GetVIPMax() minus one is taken as the top grade, e.g. a max of 6 makes grade 5 the point
        // where the upgrade controls are hidden.
        int maxVIP = ConfigContext.Instance.GetVIPMax() - 1;
        int VIP = GameSession.Instance.account.owner.VIP;
        //已满级
        if (VIP == maxVIP)
        {
            vipIncomeLabel.text = string.Empty;
            vipIncomeLabel.enabled = false;
            upgradeButton.gameObject.SetActive(false);
        }
        else//未满级
        {
            vipIncomeLabel.enabled = true;
            upgradeButton.gameObject.SetActive(true);

            //一阶段请求v1的佣金
            if (VIP < 1) VIP = 1;
            GameSession.Instance.messager.corps.GetVIPCommission(VIP);
        }

        // Tells the menus to hide while this panel is shown.
        IONotifyManager.SendNotify(IONotifyType.OnShowMenus, false);
        // Runs synchronously, before the commission reply arrives. The current-week amount drawn
        // by UpdateWeeks is therefore whatever nowCommission holds at this moment.
        UpdateInfo();
    }

    private void UpdateWeeks()
    {
        AccountModel account = GameSession.Instance.account;
        RoleModel role = account.owner;

        int hour, minute;
        // Splits account.surplusTime into hours and minutes, and the minutes are not displayed.
        DateUtil.CalculateTime(account.surplusTime, out hour, out minute);
        // Hours are split into days and leftover hours, e.g. 53 hours gives 2 days and 5 hours.
        // One day or more uses the day format, so 47 hours displays as 1 day and 23 hours.
        int day = hour / 24;
        int remainHour = hour % 24;

        string wTime = string.Empty;
        if (day >= 1) wTime = ZLanguageManager.GetPopupwin("Time.Surplus.Day", day, remainHour);
        else wTime = ZLanguageManager.GetPopupwin("Time.Surplus.Hour", remainHour);

        CommissionWeekInfo week = role.socity.commissionWeek;
        for (int i = 0; i < phaseComps.Length; i++)
        {
            int phase = i + 1;
            Sprite icon = null;
            // Past phases show the stored amount from week.commissions. A positive amount gets
            // hadSprite and lifts the icon 25 units, while zero or less gets missSprite at the
            // origin.
            if (phase < week.nowWeek)
            {
                Vector2 v2 = Vector2.zero;
                if (week.commissions[i] > 0)
                {
                    icon = hadSprite;
                    v2 = new Vector2(0, 25);
                }
                else icon= missSprite;

                phaseComps[i].iconSprite.rectTransform.anchoredPosition = v2;
                phaseComps[i].UpdateInfo(week.commissions[i] + "", ZLanguageManager.GetPopupwin("Commission.Week." + phase));
            }
            else if (phase == week.nowWeek)
            {
                // The current phase shows the live nowCommission scaled by 0.01 and the time left
                // in the week.
                phaseComps[i].UpdateInfo(nowCommission * 0.01f + "", wTime);
            }
            else
            {
                // Later phases show zero with their phase name.
                phaseComps[i].UpdateInfo("0", ZLanguageManager.GetPopupwin("Commission.Week." + phase));
            }
            // Only past phases choose a sprite, and the current and later phases pass null here.
            phaseComps[i].UpdateIcon(icon);
        }
    }

    private void UpdateInfo()
    {
        AccountModel account = GameSession.Instance.account;
        RoleModel role = account.owner;

        VIPInfo info = ConfigContext.Instance.GetVIPInfo(account.owner.VIP);
        vipImage.sprite = ZAssetController.Instance.GetSprite(info.vipSprite);

        // Leaders are counted as active members plus reserve collections.
        int fightLeaders = role.corps.activeMembers.Count + role.corps.reserves.collections.Count;

        string sInfo = ZLanguageManager.GetPopupwin("Commission.Info.Own", role.territory.GetOwnNodesCount()) + "\n";
        sInfo += ZLanguageManager.GetPopupwin("Commission.Info.Lead", fightLeaders) + "\n";
        sInfo += ZLanguageManager.GetPopupwin("Commission.Info.Attack", role.corps.mine.totalAttack) + "\n";
        infoLabel.text = sInfo;

        // The expiry date is shown only for a grade above zero. role.VIPEnd is converted by
        // DateUtil.FormatDate and shown as year, month and day.
        if (role.VIP > 0)
        {
            DateTime endDate=DateUtil.FormatDate(role.VIPEnd);
            string deadline = ZLanguageManager.GetPopupwin("Time.Standard.Day", endDate.Year, endDate.Month, endDate.Day);
            vipTimeLabel.text = ZLanguageManager.GetPopupwin("Commission.VIP.End", deadline);
        }
        else vipTimeLabel.text = string.Empty;

        DateTime dt = DateTime.Now;
        // Uses the device's local date, e.g. the 15th of a 30-day month gives 0.5 and the last day
        // gives 1.
        timeSlider.value = (float)dt.Day/(float)DateTime.DaysInMonth(dt.Year,dt.Month);

        UpdateWeeks();
    }
}
