/*
 * Shows the VIP levels from the owner's current level upward as a row of labels, lets the player
 * step through them, and shows the selected level's rights, price, income and purchase buttons.
 * Appear sends a commission request for the owner's level and rebuilds the labels; the figures are
 * shown when the OnVIPCommissionUpdate notification arrives. HighlightVIP sets selectedVIP and
 * refreshes rights, image and buttons, and the buy handlers and rights windows all read that
 * field. An upgrade notification rebuilds the whole row for the owner's new level.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using SelneRo.IO.Model;
using SelneRo.IO.Enum;
using SelneRo.IO.Manager;
using ZStart.Core.Controller;
using ZStart.Core.Manager;
using ZStart.Core.Enum;
using ZStart.Core.Model;
using ZStart.Core.Util;

public class VIPPanel : GamePanel
{
    [SerializeField]
    public Text settleTimeLabel;
    [SerializeField]
    public Text vipTimeLabel;

    public Image vipImage;

    public Text labelPrefab;
    public Text historyLabel;

    public IconLabelComponent todayComp;
    public IconLabelComponent tomorrowComp;
    public IconLabelComponent upGemComp;
    public IconLabelComponent costMoneyComp;

    public RectTransform labelParent;
    /// <summary>
    /// Labels of the row in the order of the filtered config list, each tied to its VIP grade; the
    /// arrow buttons move by index in this list.
    /// </summary>
    public List<TextInfo> labelList;

    public Button upgradeButton;
    public LabelButton discountButton;
    public Button leftButton;
    public Button rightButton;

    public Color normalColor = Color.black;
    public Color highlightColor = Color.green;

    public IconLabelComponent activeSonComp;
    public IconLabelComponent activeGrandsonComp;
    public IconLabelComponent reserveSonComp;
    public IconLabelComponent reserveGrandsonComp;

    /// <summary>
    /// Commission figures for the owner's own grade, kept as the base that figures for other grades
    /// are compared with.
    /// </summary>
    public VIPCommissionInfo nowCommssion;
    /// <summary>
    /// Grade of the level now shown; the buy handlers, rights windows and arrow buttons read it.
    /// </summary>
    public int selectedVIP;

    [System.Serializable]
    public struct TextInfo
    {
        public int id;
        public Text label;
    }

    protected override void Init()
    {
        // The list is created here and rebuilt by ClearItems and UpdateItems, so Init has to run
        // before Appear touches it.
        labelList = new List<TextInfo>();
        costMoneyComp.UpdateIcon(ZIconController.Instance.GetAttributeSprite(AttributeType.Coin));
        upGemComp.UpdateIcon(ZIconController.Instance.GetAttributeSprite(AttributeType.Gem));
        upGemComp.UpdateLabel(ZLanguageManager.GetPopupwin("VIP.Income.Gem"));

        upgradeButton.onClick.AddListener(Handler_Upgrade);
        discountButton.AddListener(Handler_Discount);
        leftButton.onClick.AddListener(Handler_LeftVIP);
        rightButton.onClick.AddListener(Handler_RightVIP);

        // Both purchase buttons start hidden; UpdateVIPInfo decides which one shows once a level
        // is selected.
        upgradeButton.gameObject.SetActive(false);
        discountButton.gameObject.SetActive(false);
    }

    public override void AddListeners()
    {
        IONotifyManager.AddListener(IONotifyType.OnVIPCommissionUpdate, gameObject, Action_VIPCommission);
        IONotifyManager.AddListener(IONotifyType.OnVIPUpgrade, gameObject, Action_VIPUpgrade);
    }

    public override void RemoveListeners()
    {
        IONotifyManager.RemoveListener(IONotifyType.OnVIPCommissionUpdate, gameObject);
        IONotifyManager.RemoveListener(IONotifyType.OnVIPUpgrade, gameObject);
    }

    public override void Appear()
    {
        IONotifyManager.SendNotify(IONotifyType.OnShowResource, new ShowInfo(true));
        IONotifyManager.SendNotify(IONotifyType.OnShowMenus, false);
        int vip = GameSession.Instance.account.owner.VIP;
        // This only sends the request; the figures are handled later in Action_VIPCommission.
        GameSession.Instance.messager.corps.GetVIPCommission(vip);
        // The old labels are destroyed first so UpdateItems does not add a second set.
        ClearItems();
        UpdateItems(vip);
    }

    public void Handler_Close()
    {
        ZUIController.HidePanel<VIPPanel>();
        ZUIController.DisplayPanel<WorldPanel>();
    }

    void Handler_Upgrade()
    {
        VIPInfo info = ConfigContext.Instance.GetVIPInfo(selectedVIP);
        VIPBuyWindow win = Alert.ShowWindow<VIPBuyWindow>();
        string time = GetTimeTip();
        // The normal purchase passes the level's cost, while the discount handler passes the grade
        // and true; both end in BuySureHandle with that flag.
        win.UpdateInfo(time, ZLanguageManager.GetPopupwin("VIP.Buy.Tip", info.name), info.costMoney, BuySureHandle);
    }

    void Handler_Discount(LabelButton button)
    {
        VIPInfo info = ConfigContext.Instance.GetVIPInfo(selectedVIP);
        VIPBuyWindow win = Alert.ShowWindow<VIPBuyWindow>();
        string time = GetTimeTip();
        win.UpdateInfo(time, ZLanguageManager.GetPopupwin("VIP.Buy.Tip", info.name), selectedVIP, BuySureHandle, true);
    }

    void Handler_LeftVIP()
    {
        int pos = GetPosition(selectedVIP);
        // GetPosition gives -1 for a grade not in the list, so this check stops both at the first
        // label and when nothing matches.
        if (pos < 1) return;
        TextInfo info = labelList[pos - 1];

        HighlightVIP(info.id);
    }

    void Handler_RightVIP()
    {
        int pos = GetPosition(selectedVIP);
        // Stops at the last label, where HighlightVIP has also hidden this button.
        if (pos >= labelList.Count - 1) return;
        TextInfo info = labelList[pos + 1];
        
        HighlightVIP(info.id);
    }

    public void Handler_ActiveSon()
    {
        VIPRightWindow win = Alert.ShowWindow<VIPRightWindow>();
        CorpsModel corps = GameSession.Instance.account.owner.corps;
        string offer = ZLanguageManager.GetPopupwin("VIP.Commission.Offer");
        // The first text fills the rights key with the offer wording, the second fills the same
        // key with the corps' current active member count.
        string msg = ZLanguageManager.GetPopupwin("VIP.Active.Son", offer);
        string tempMsg = ZLanguageManager.GetPopupwin("VIP.Active.Son", corps.activeMembers.Count);
        VIPInfo vipInfo = ConfigContext.Instance.GetVIPInfo(selectedVIP);
        Vector2 range = corps.gradeRange;
        // The corps grade range gives two upgrade entries, one for its lower bound (x) and one for
        // its upper bound (y), which the window shows side by side.
        CorpsUpModel up = ConfigContext.Instance.GetCorpsUp((int)range.x);
        CorpsUpModel last = ConfigContext.Instance.GetCorpsUp((int)range.y);
        win.UpdateInfo(msg, tempMsg, vipInfo.activeSon, vipInfo.rightSprite, up, last, true);
    }

    public void Handler_ActiveGrandson()
    {
        VIPRightWindow win = Alert.ShowWindow<VIPRightWindow>();
        CorpsModel corps = GameSession.Instance.account.owner.corps;
        string offer = ZLanguageManager.GetPopupwin("VIP.Commission.Offer");
        string msg = ZLanguageManager.GetPopupwin("VIP.Active.Grandson", offer);
        string tempMsg = ZLanguageManager.GetPopupwin("VIP.Active.Grandson", corps.fightGrandsons);
        VIPInfo vipInfo = ConfigContext.Instance.GetVIPInfo(selectedVIP);
        Vector2 range = corps.gradeRange;
        CorpsUpModel up = ConfigContext.Instance.GetCorpsUp((int)range.x);
        CorpsUpModel last = ConfigContext.Instance.GetCorpsUp((int)range.y);
        // This passes activeGrandson alongside the grandson texts.
        win.UpdateInfo(msg, tempMsg, vipInfo.activeGrandson, vipInfo.rightSprite, up, last, false);
    }

    public void Handler_ReserveSon()
    {
        VIPRightWindow win = Alert.ShowWindow<VIPRightWindow>();
        CorpsModel corps = GameSession.Instance.account.owner.corps;
        string offer = ZLanguageManager.GetPopupwin("VIP.Commission.Offer");
        string msg = ZLanguageManager.GetPopupwin("VIP.Reserve.Son", offer);
        string tempMsg = ZLanguageManager.GetPopupwin("VIP.Reserve.Son", corps.reserves.total);
        VIPInfo vipInfo = ConfigContext.Instance.GetVIPInfo(selectedVIP);
        // Reserve rights use no grade range, so both upgrade entries are passed as null.
        win.UpdateInfo(msg, tempMsg, vipInfo.reserveSon, vipInfo.rightSprite, null, null, true);
    }

    public void Handler_ReserveGrandson()
    {
        VIPRightWindow win = Alert.ShowWindow<VIPRightWindow>();
        CorpsModel corps = GameSession.Instance.account.owner.corps;
        string offer = ZLanguageManager.GetPopupwin("VIP.Commission.Offer");
        string msg = ZLanguageManager.GetPopupwin("VIP.Reserve.Grandson", offer);
        string tempMsg = ZLanguageManager.GetPopupwin("VIP.Reserve.Grandson", corps.reserves.grandsons);
        VIPInfo vipInfo = ConfigContext.Instance.GetVIPInfo(selectedVIP);
        win.UpdateInfo(msg, tempMsg, vipInfo.reserveGrandson, vipInfo.rightSprite, null, null, false);
    }

    void BuySureHandle(bool discount)
    {
        if (discount)
        {
            // The second argument is the grade times 100, so grade 3 sends 300.
            GameSession.Instance.messager.store.PurchaseDiscount(selectedVIP, 100 * selectedVIP);
        }
        else
        {
            GameSession.Instance.messager.store.PurchaseVIP(selectedVIP);
        }
    }

    void Action_VIPCommission(object data)
    {
        // Clears the loading indicator before the figures are shown.
        ZLoadingController.Instance.loading = false;
        VIPCommissionInfo info = (VIPCommissionInfo)data;
        UpdateSettleInfo(info);
    }

    void Action_VIPUpgrade(object data)
    {
        // Closes the open alert, such as the buy window, then rebuilds the row from the owner's
        // new grade.
        Alert.Close();
        ClearItems();
        int vip = GameSession.Instance.account.owner.VIP;
        UpdateItems(vip);
    }

    public override void Clear()
    {
        ClearItems();
    }

    void ShowRightInfo()
    {

    }

    string GetTimeTip()
    {
        string nowDate = ZLanguageManager.GetPopupwin("Date.Year.Day", DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day);
        // The tip spans today and the day 30 days later, both written with the same date key.
        DateTime next = DateTime.Now.AddDays(30);
        string nextDate = ZLanguageManager.GetPopupwin("Date.Year.Day", next.Year, next.Month, next.Day);
        return ZLanguageManager.GetPopupwin("VIP.Time.Tip", nowDate, nextDate);
    }

    /// <summary>
    /// Colors every label normally, then highlights the first one with this grade and keeps its
    /// index, which stays 0 when none matches. After refreshing the image, rights and level details
    /// it shows an arrow only where there is a neighbour: left is hidden at index 0, right at the
    /// last index.
    /// </summary>
    void HighlightVIP(int lv)
    {
        selectedVIP = lv;

        int position = 0;
        for (int i = 0; i < labelList.Count; i++)
        {
            labelList[i].label.color = normalColor;
        }
        for (int i = 0; i < labelList.Count; i++)
        {
            if (labelList[i].id == lv)
            {
                position = i;
                labelList[i].label.color = highlightColor;
                break;
            }
        }

        VIPInfo info = ConfigContext.Instance.GetVIPInfo(lv);
        vipImage.sprite = ZAssetController.Instance.GetSprite(info.vipSprite);
        UpdateRightInfo(lv);
        UpdateVIPInfo(info);

        leftButton.gameObject.SetActive(position < 1 ? false : true);
        rightButton.gameObject.SetActive(position >= labelList.Count - 1 ? false : true);
    }

    /// <summary>
    /// Returns a default TextInfo, with id 0 and no label, when no entry has the grade.
    /// </summary>
    TextInfo GetTextInfo(int lv)
    {
        for (int i = 0; i < labelList.Count; i++)
        {
            if (labelList[i].id == lv)
            {
                return labelList[i];
            }
        }
        return new TextInfo();
    }

    int GetPosition(int lv)
    {
        for (int i = 0; i < labelList.Count; i++)
        {
            if (labelList[i].id == lv)
            {
                return i;
            }
        }
        return -1;
    }

    void UpdateItems(int lv)
    {
        List<VIPInfo> infoList = new List<VIPInfo>();
        // Only levels at or above the owner's grade are listed, in config order, and the owner's
        // own level gets the extra "now" wording.
        List<VIPInfo> vips = ConfigContext.Instance.proxy.vips;

        for (int i = 0; i < vips.Count; i++)
        {
            if (vips[i].grade >= lv)
            {
                infoList.Add(vips[i]);
            }
        }
        
        for (int i = 0; i < infoList.Count; i++)
        {
            VIPInfo info = infoList[i];
            TextInfo model = new TextInfo();
            Text label = Instantiate(labelPrefab);
            // Passing false keeps the label's local layout values rather than its world position
            // when it is parented.
            label.transform.SetParent(labelParent, false);

            model.id = info.grade;
            model.label = label;
            labelList.Add(model);
            if (info.grade == lv)
            {
                label.text = info.name + ZLanguageManager.GetPopupwin("VIP.Now.Label");
            }
            else
            {
                label.text = info.name;
            }
        }
        // Highlighting runs after the list is filled, because it searches labelList for the grade.
        HighlightVIP(lv);
        // Turning the layout group off and on makes it lay out the newly added labels again.
        labelParent.GetComponent<LayoutGroup>().enabled = false;
        labelParent.GetComponent<LayoutGroup>().enabled = true;
    }

    /// <summary>
    /// Compares the owner's current level with the selected one: each right shows the corps'
    /// current count, and its added label shows the current allowance and the step to the selected
    /// level, so 5 now and 8 at the selected level gives 5 and 3.
    /// </summary>
    void UpdateRightInfo(int lv)
    {
        RoleModel owner = GameSession.Instance.account.owner;
        VIPInfo nowInfo = ConfigContext.Instance.GetVIPInfo(owner.VIP);
        VIPInfo info = ConfigContext.Instance.GetVIPInfo(lv);
        Vector2 range = owner.corps.gradeRange;
        CorpsUpModel df_down = ConfigContext.Instance.GetCorpsUp((int)range.x);
        CorpsUpModel df_up = ConfigContext.Instance.GetCorpsUp((int)range.y);
        activeSonComp.UpdateLabel(ZLanguageManager.GetPopupwin("VIP.Active.Son", owner.corps.activeMembers.Count));
        activeGrandsonComp.UpdateLabel(ZLanguageManager.GetPopupwin("VIP.Active.Grandson", owner.corps.fightGrandsons));
        reserveSonComp.UpdateLabel(ZLanguageManager.GetPopupwin("VIP.Reserve.Son", owner.corps.reserves.total));
        reserveGrandsonComp.UpdateLabel(ZLanguageManager.GetPopupwin("VIP.Reserve.Grandson", owner.corps.reserves.grandsons));

        StringBuilder sb1 = new StringBuilder();
        sb1.Append(ZLanguageManager.GetPopupwin("VIP.Right.Label", nowInfo.activeSon, info.activeSon - nowInfo.activeSon)+"\n");
        // For the active rights a second line adds GradeOff, or GradeGrandson below, from the
        // upgrade entries at both ends of the corps grade range.
        sb1.Append(ZLanguageManager.GetPopupwin("VIP.Corps.Label", df_down.attribute.GetBasic(AttributeType.GradeOff), df_up.attribute.GetBasic(AttributeType.GradeOff)));
        activeSonComp.UpdateAddLabel(sb1.ToString());

        StringBuilder sb2 = new StringBuilder();
        sb2.Append(ZLanguageManager.GetPopupwin("VIP.Right.Label", nowInfo.activeGrandson, info.activeGrandson - nowInfo.activeGrandson) + "\n");
        sb2.Append(ZLanguageManager.GetPopupwin("VIP.Corps.Label", df_down.attribute.GetBasic(AttributeType.GradeGrandson), df_up.attribute.GetBasic(AttributeType.GradeGrandson)));
        activeGrandsonComp.UpdateAddLabel(sb2.ToString());
        reserveSonComp.UpdateAddLabel(ZLanguageManager.GetPopupwin("VIP.Right.Label", nowInfo.reserveSon, info.reserveSon - nowInfo.reserveSon));
        reserveGrandsonComp.UpdateAddLabel(ZLanguageManager.GetPopupwin("VIP.Right.Label", nowInfo.reserveGrandson, info.reserveGrandson - nowInfo.reserveGrandson));
    }

    void UpdateSettleInfo(VIPCommissionInfo info)
    {
        AccountModel account = GameSession.Instance.account;
        RoleModel owner = account.owner;

        int todayAdd = 0;
        int tomAdd = 0;

        // Figures for the owner's own grade become the base and their increases stay 0; figures
        // for another grade are compared with that base, so a base must have been stored by an
        // earlier update.
        if (owner.VIP == info.grade)
        {
            nowCommssion = info;
        }
        else
        {
            todayAdd = info.nowMoney - nowCommssion.nowMoney;
            tomAdd = info.predictMoney - nowCommssion.predictMoney;
        }

        // Amounts are in hundredths, split into a whole part and a two-digit part: 12345 gives 123
        // and "45", and 5 gives 0 and "05". The history line always uses the stored base.
        historyLabel.text = ZLanguageManager.GetPopupwin("VIP.Settle.Label",
            nowCommssion.historyMoney / 100,
            string.Format("{0:D2}",nowCommssion.historyMoney % 100));
        todayComp.UpdateLabel(ZLanguageManager.GetPopupwin("VIP.Settle.Label", 
            info.nowMoney / 100, 
            string.Format("{0:D2}", info.nowMoney % 100)));
        tomorrowComp.UpdateLabel(ZLanguageManager.GetPopupwin("VIP.Settle.Label", 
            info.predictMoney / 100, 
            string.Format("{0:D2}", info.predictMoney % 100)));

        // Only a positive increase is shown, so 150 becomes "+1.50"; zero or less clears the
        // label.
        if (todayAdd > 0)
        {
            todayComp.UpdateAddLabel("+" + string.Format("{0:N2}", todayAdd * 0.01f));
        }
        else
        {
            todayComp.UpdateAddLabel(string.Empty);
        }
        if (tomAdd > 0)
        {
            tomorrowComp.UpdateAddLabel("+" + string.Format("{0:N2}", tomAdd * 0.01f));
        }
        else
        {
            tomorrowComp.UpdateAddLabel(string.Empty);
        }
    }

    void UpdateVIPInfo(VIPInfo info)
    {
        vipImage.sprite = ZAssetController.Instance.GetSprite(info.vipSprite);

        // Grade 0 takes the else branch: no gem income, no purchase buttons and the permanent time
        // text.
        if (info.grade > 0)
        {
            upGemComp.UpdateLabel(ZLanguageManager.GetPopupwin("VIP.Income.Gem"));
            upGemComp.UpdateAddLabel(info.gem.ToString());

            AccountModel account = GameSession.Instance.account;
            RoleModel owner = account.owner;
            PropBaseModel discount = owner.pack.GetPropInPack(PropType.Discount, AttributeType.Discount);
            int hour = 0;
            int minute = 0;
            DateUtil.CalculateTime(account.surplusTime, out hour, out minute);

            // The hours are split into days and leftover hours, so 50 gives 2 and 2; under one
            // day only the hour part is shown.
            int showDay = hour / 24;
            int showHour = hour % 24;
            string remain = string.Empty;
            if (showDay >= 1)
            {
                remain = ZLanguageManager.GetPopupwin("Time.Surplus.Day", showDay, showHour);
            }
            else
            {
                remain = ZLanguageManager.GetPopupwin("Time.Surplus.Hour", showHour);
            }
            settleTimeLabel.text = remain;
            // A discount item in the pack whose VIP attribute equals this grade swaps the upgrade
            // button for the discount button, whose tip shows the item's Discount attribute times
            // 0.01.
            if (discount != null && (int)discount.attribute.GetBasic(AttributeType.VIP) == info.grade)
            {
                upgradeButton.gameObject.SetActive(false);
                discountButton.UpdateTip(ZLanguageManager.GetPopupwin("Store.Discount.VIP", discount.attribute.GetBasic(AttributeType.Discount) * 0.01f));
                discountButton.gameObject.SetActive(true);
            }
            else
            {
                upgradeButton.gameObject.SetActive(true);
                discountButton.gameObject.SetActive(false);
            }   
            //月消费改为现实
            costMoneyComp.UpdateLabel(info.costMoney * 0.01f+string.Empty);

            // This runs after the discount check, so the upgrade button setting made here is the
            // one that stands; for the owner's own level the gem income is hidden and the VIP end
            // date is shown.
            if (owner.VIP == info.grade)
            {
                upGemComp.UnShow();
                upgradeButton.gameObject.SetActive(false);
                DateTime date = DateUtil.FormatDate(GameSession.Instance.account.owner.VIPEnd);
                string end = ZLanguageManager.GetPopupwin("Time.Standard.Day", date.Year, date.Month, date.Day);
                vipTimeLabel.text = ZLanguageManager.GetPopupwin("Commission.VIP.End", end);
            }
            else
            {
                upGemComp.Show();
                vipTimeLabel.text = string.Empty;
                upgradeButton.gameObject.SetActive(true);
            }
        }
        else
        {
            upGemComp.UnShow();
            upgradeButton.gameObject.SetActive(false);
            discountButton.gameObject.SetActive(false);
            vipTimeLabel.text = ZLanguageManager.GetPopupwin("VIP.Time.Forever");
        }
    }

    void ClearItems()
    {
        // Destroys each label's game object and empties the list; Appear, the upgrade notification
        // and Clear all call it.
        for (int i = 0; i < labelList.Count; i++)
        {
            Destroy(labelList[i].label.gameObject);
        }
        labelList.Clear();
    }
}
