/*
 * Store screen with a gem tab and a prop tab, chosen from a menu bar. Appear opens the tab passed
 * in windowInfo.param1, defaulting to 0, and shows the money. Notices then update the screen: a
 * deal refreshes resources with a gem fly-in, a bill refreshes the money, a discount reloads the
 * bill and props and then closes, and a props buy reloads the props. Closing returns either to the
 * fight or to the world panel.
 */
using UnityEngine;
using System.Collections.Generic;
using ZStart.Core.Controller;
using ZStart.Core.Enum;
using ZStart.Core.Manager;
using ZStart.Core.Model;
using SelneRo.IO.Manager;
using SelneRo.IO.Model;
using SelneRo.IO.Enum;
using SelneRo.Fight.Manager;
using SelneRo.Fight.Enum;

public class StorePanel : GamePanel
{
    public IconLabelComponent moneyComp;

	public GemStoreGroup gemGroup;
    public PropStoreGroup propGroup;
    public VIPInfoGroup vipGroup;

    public MenuBar buttonMenu;

    protected override void Init()
    {
        moneyComp.UpdateIcon(ZIconController.Instance.GetAttributeSprite(AttributeType.Money));

        buttonMenu.AddListener(ClickMenuHandler);
    }

	/// <summary>
	/// Each listener is keyed by this gameObject, which is what RemoveListeners uses to drop all
	/// four.
	/// </summary>
	public override void AddListeners ()
	{
		IONotifyManager.AddListener(IONotifyType.OnDealUpdate, gameObject, Action_BuySuccess);
		IONotifyManager.AddListener (IONotifyType.OnBillUpdate, gameObject, Action_UpdateBill);
		IONotifyManager.AddListener (IONotifyType.OnDiscount, gameObject, Action_DiscountUpdate);
		IONotifyManager.AddListener (IONotifyType.OnPropsBuy, gameObject, Action_BuyProps);
	}
	public override void RemoveListeners ()
	{
		IONotifyManager.RemoveListener (IONotifyType.OnDealUpdate, gameObject);
		IONotifyManager.RemoveListener(IONotifyType.OnBillUpdate, gameObject);
		IONotifyManager.RemoveListener(IONotifyType.OnDiscount, gameObject);
		IONotifyManager.RemoveListener(IONotifyType.OnPropsBuy, gameObject);
	}
    public override void Appear()
    {
        IONotifyManager.SendNotify(IONotifyType.OnShowMenus, false);

        IONotifyManager.SendNotify(IONotifyType.OnShowResource, new ShowInfo(true, false));

        ShowContent();

        // Money is held in hundredths, so 12345 shows as 123.45.
        moneyComp.UpdateLabel(GameSession.Instance.account.money * 0.01f + string.Empty);

        int index = 0;

        // When param1 is given, it must hold a boxed int tab index.
        if (windowInfo.param1 != null)
        {
            index = (int)windowInfo.param1;
        }

        buttonMenu.SetSelected(index);

        if (ZUIController.HasPanelWaken<PopResultPanel>())
        {
            IONotifyManager.SendNotify(IONotifyType.OnShowResource, new ShowInfo(true, false));
        }
    }

    public override void Disappear()
    {
        // The menu is reset before the base Disappear runs.
        buttonMenu.ResetMenu();
        base.Disappear();
    }

	private void Action_BuyProps(object data){
		GameSession.Instance.messager.prop.GetAllProps ();
	}
	private void Action_DiscountUpdate(object data){
		GameSession.Instance.messager.store.GetBill ();
		GameSession.Instance.messager.prop.GetAllProps ();
		Alert.ShowTip (ZLanguageManager.GetPopupwin ("Store.Buy.Success"));
		Handler_Close ();
	}
	void Action_UpdateBill(object data){
		ZLoadingController.Instance.loading = false;
		moneyComp.UpdateLabel(GameSession.Instance.account.money * 0.01f + string.Empty);
		UpdateInfo ();
	}
    private void Action_BuySuccess(object data)
    {
		ZLoadingController.Instance.loading = false;

        Alert.ShowTip(ZLanguageManager.GetPopupwin("Store.Buy.Success"));

		List<ResourceInfo> infos = new List<ResourceInfo>();

		ResourceInfo info = new ResourceInfo ();
		info.type = AttributeType.Gem;
		// The gem fly-in starts at the icon of the selected gem item, so a selection must exist
		// when a deal notice arrives.
		info.worldPosition = gemGroup.selectedItem.iconImage.rectTransform.position;

		infos.Add (info);

		IONotifyManager.SendNotify (IONotifyType.OnResourceUpdate, infos);
    }

    void ClickMenuHandler(int index)
    {
        // Negative indices are ignored, and any index above 1 only closes both tabs.
        if (index < 0) return;

        buttonMenu.selected = index;

        ResetGroups();

        if (index == 0)
        {
            gemGroup.Appear();
        }
        else if (index == 1)
        {
            propGroup.Appear();
        }
    }

    void ResetGroups()
    {
        if (gemGroup.isActiveAndEnabled) gemGroup.Disappear();
        if (propGroup.isActiveAndEnabled) propGroup.Disappear();
    }

    public void Handler_Close()
    {
        // Inside a pop fight, the resource bar is hidden unless the result panel is up; outside a
        // fight, the world panel is shown. In both cases the store then hides and a custom true
        // notice is fired.
        if (ZUIController.HasPanelWaken<PopFightPanel>())
        {
            if (!ZUIController.HasPanelWaken<PopResultPanel>())
            {
                IONotifyManager.SendNotify(IONotifyType.OnShowResource, new ShowInfo(false, false));
            }
        }
        else
        {
            ZUIController.DisplayPanel<WorldPanel>();
        }

		ZUIController.HidePanel<StorePanel>();
		ActionNotifyManager<bool>.ExcuteNotify (ActionNoticeType.OnCustomEvent, true);
    }

	void UpdateInfo(){

	}
}
