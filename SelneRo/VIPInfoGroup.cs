/*
 * Shows a VIP tier picker with a detail panel for the chosen tier. On appear it builds one
 * selectable icon for each configured tier above zero and at or above the player's current VIP
 * level. It then selects the current tier, or the first icon, and fills the panel for that grade.
 * The selected icon's id string carries the grade, which the tip, upgrade and discount handlers
 * parse back to an int. A VIP-upgrade notification returns the icons to the pool and rebuilds them
 * from the new level.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

using ZStart.Core;
using ZStart.Core.Enum;
using ZStart.Core.Util;
using ZStart.Core.Model;
using ZStart.Core.Controller;
using ZStart.Core.Manager;

using SelneRo.IO;
using SelneRo.IO.Util;
using SelneRo.IO.Model;
using SelneRo.IO.Manager;
using SelneRo.IO.Enum;

public class VIPInfoGroup:GameGroup {
	public Image vipImage;
	public Text descLabel;
	public Text timeLabel;
	public Image flagImage;
	public List<IconSelectableComponent> itemList;
	public IconLabelComponent upRightComp;
	public IconLabelComponent upGemComp;
	public IconLabelComponent costMoneyComp;
	
	public IconSelectableComponent selectComp; 
	public RectTransform itemParent;
	
	public Button upButton;
	public LabelButton discountButton;
	
	public IconLabelComponent rightTipComp;
	
	
	/// <summary>
	/// Written only by Action_VIPCommission, from the nowMoney of a grade-1 commission response.
	/// </summary>
	public int nowCommssion;
	
	/// <summary>
	/// Both attribute icons are set once here. Both purchase buttons start hidden until UpdateInfo
	/// decides which one a selected grade shows.
	/// </summary>
	protected override void Init(){
		itemList = new List<IconSelectableComponent>();
		costMoneyComp.UpdateIcon(ZIconController.Instance.GetAttributeSprite(AttributeType.Golden));
		upGemComp.UpdateIcon(ZIconController.Instance.GetAttributeSprite(AttributeType.Gem));
		upButton.onClick.AddListener(Handler_Upgrade);
		discountButton.AddListener(Handler_Discount);
		upButton.gameObject.SetActive(false);
		discountButton.gameObject.SetActive(false);
	}
	
	public override void AddListeners(){
		IONotifyManager.AddListener(IONotifyType.OnVIPUpgrade,gameObject,Action_VIPUpgrade);
	}
	
	public override void RemoveListeners(){
		IONotifyManager.RemoveListener(IONotifyType.OnVIPUpgrade,gameObject);
	}
	
	public override void Appear(){
		base.Appear();
		// Icons are built only once isStartEnd is set; the level comes from the owner's current
		// VIP value.
		if(isStartEnd){
			int level = GameSession.Instance.account.owner.VIP;
			UpdateItems(level);
			if(level <= 0){
			   timeLabel.text = string.Empty;
			}
		}
	}
	
	
	
	/// <summary>
	/// The rights listed are for the selected grade when an icon is selected, otherwise for the
	/// owner's own VIP level. The header line always uses the owner's level.
	/// </summary>
	public void Handler_ShowTip(UnityEngine.EventSystems.BaseEventData data){
		rightTipComp.Show();
		RoleModel role = GameSession.Instance.account.owner;
		int grade = role.VIP;
		if(selectComp!=null){
			grade = int.Parse(selectComp.id);
		}
		VIPInfo info = ConfigContext.Instance.GetVIPInfo(grade);
		rightTipComp.UpdateLabel(ZLanguageManager.GetPopupwin("VIP.Right.Label", role.VIP));
		
		System.Text.StringBuilder builder = new System.Text.StringBuilder();
		builder.Append(ZLanguageManager.GetPopupwin("VIP.Right.Desc") + "\n");
		builder.Append(ZLanguageManager.GetPopupwin("VIP.Active.Son" , info.activeSon)+ "\n");
		builder.Append(ZLanguageManager.GetPopupwin("VIP.Active.Grandson" ,info.activeGrandson)+ "\n");
		builder.Append(ZLanguageManager.GetPopupwin("VIP.Reserve.Son" ,info.reserveSon)+ "\n");
		builder.Append(ZLanguageManager.GetPopupwin("VIP.Reserve.Grandson" ,info.reserveGrandson) + "\n");
		
		rightTipComp.UpdateAddLabel(builder.ToString());
	}
	
	public void Handler_UnshowTip(UnityEngine.EventSystems.BaseEventData data){
		rightTipComp.UnShow();
	}
	
	
	
	private void Handler_Upgrade(){
		if(selectComp==null){
			return;
		}
		// The id was written as grade.ToString() in UpdateItems, so the parse round-trips it.
		int grade = int.Parse(selectComp.id);
		GameSession.Instance.messager.store.PurchaseVIP(grade);
	}
	
	private void Handler_Discount(LabelButton button){
		if(selectComp==null){
			return;
		}
		int grade = int.Parse(selectComp.id);
		// The second argument is the grade times 100, so grade 3 sends 300.
		GameSession.Instance.messager.store.PurchaseDiscount(grade ,grade * 100);
	}
	
	/// <summary>
	/// The previous icon is deselected before the swap, so only one icon shows as selected; the
	/// panel is then refilled for the new grade.
	/// </summary>
	private void ItemClickHandle(IconSelectableComponent comp){
		if(selectComp != null){
			selectComp.selected = false;
		}
		selectComp = comp;
		selectComp.selected = true;
		int grade = int.Parse(comp.id);
		UpdateInfo(grade);
	}
	
	public override void Clear(){
		if(selectComp!=null){
			selectComp.selected = false;
		}
		selectComp = null;
		ClearItems();
	}
	
	/// <summary>
	/// Tiers keep their config order, and grade 0 never gets an icon. Example: with tiers 0 to 5
	/// and lv 2, icons 2 to 5 are built and 2 is selected. With lv 0, icons 1 to 5 are built, none
	/// matches, and the fallback below selects grade 1. Icons are appended to itemList, so the
	/// rebuild in Action_VIPUpgrade clears first.
	/// </summary>
	private void UpdateItems(int lv){
		List<VIPInfo> values = new List<VIPInfo> ();
		List<VIPInfo> infos = ConfigContext.Instance.proxy.vips;
		for(int i=0;i < infos.Count;i++){
			if(infos[i].grade >= lv){
				values.Add(infos[i]);
			}
		}
		for(int i=0;i < values.Count;i++){
			VIPInfo info = values[i];
			if(info.grade > 0){
				IconSelectableComponent comp = ZAssetController.Instance.ActivateAsset<IconSelectableComponent>(itemParent);
				comp.AddListener(ItemClickHandle);
				comp.id = info.grade.ToString();
				comp.UpdateIcon(ZAssetController.Instance.GetSprite(info.vipSprite));
				itemList.Add(comp);
				
				if(info.grade == lv){
					ItemClickHandle(comp);
				}
			}
		}
		
		if(selectComp == null && itemList.Count>0){
			ItemClickHandle(itemList[0]);
		}
		
		// Disabling and re-enabling the LayoutGroup makes it lay out the newly activated children
		// again.
		itemParent.GetComponent<LayoutGroup>().enabled = false;
		itemParent.GetComponent<LayoutGroup>().enabled = true;
	}
	
	/// <summary>
	/// Turns off the loading indicator. A reply for grade 1 stores its nowMoney and immediately
	/// requests grade 2, chaining the two queries.
	/// </summary>
	private void Action_VIPCommission(object data){
		ZLoadingController.Instance.loading = false;
		VIPCommissionInfo info = (VIPCommissionInfo)data;
		int grade = 0;
		if(selectComp==null){
			grade = GameSession.Instance.account.owner.VIP;
		}else{
			grade = int.Parse(selectComp.id);
		}
		if(info.grade == 1){
			nowCommssion = info.nowMoney;
			GameSession.Instance.messager.corps.GetVIPCommission(2);
		}
		if(info.grade == grade){
		}
	}
	
	
	/// <summary>
	/// The owner's VIP value is read after the upgrade, so the list now starts at the new level.
	/// </summary>
	private void Action_VIPUpgrade(object data){
		ClearItems();
		int level = GameSession.Instance.account.owner.VIP;
		UpdateItems(level);
	}
	
	/// <summary>
	/// For grades above 0, the panel shows gem income, extra slots and rights. The discount button
	/// replaces the upgrade button when the pack holds a Sid_Level prop whose Skill_Exp basic
	/// equals lv. The discount tip shows Sid_Level basic times 0.01, so 80 shows 0.8.
	/// </summary>
	private void UpdateInfo(int lv){
		VIPInfo info = ConfigContext.Instance.GetVIPInfo(lv);
		vipImage.sprite = ZAssetController.Instance.GetSprite(info.vipSprite);
		
		if(lv>0){	
			upGemComp.Show();
			upGemComp.UpdateLabel(ZLanguageManager.GetPopupwin("VIP.Income.Gem"));
			upGemComp.UpdateAddLabel(info.gem.ToString());
			descLabel.text = ZLanguageManager.GetPopupwin("VIP.Income.Slot" , info.addSlot);
			upRightComp.UpdateIcon(ZAssetController.Instance.GetSprite(info.rightSprite));
			upRightComp.UpdateLabel(ZLanguageManager.GetPopupwin("VIP.Income.Right"));
			upRightComp.UpdateAddLabel(lv.ToString());
			upRightComp.Show();
			
			RoleModel role = GameSession.Instance.account.owner;
			PropBaseModel temp = role.pack.GetPropInPack(PropType.Prop, AttributeType.Sid_Level);
			if(temp!=null && (int)temp.attribute.GetBasic(AttributeType.Skill_Exp) == lv){
				upButton.gameObject.SetActive(false);
				discountButton.UpdateTip(ZLanguageManager.GetPopupwin("Store.Discount.VIP", temp.attribute.GetBasic(AttributeType.Sid_Level)*.01f));
				discountButton.gameObject.SetActive(true);
			}else{
				upButton.gameObject.SetActive(true);
				discountButton.gameObject.SetActive(false);
			}
		}else{
			descLabel.text = string.Empty;
			upGemComp.UnShow();
			upRightComp.UnShow();
			upButton.gameObject.SetActive(false);
			discountButton.gameObject.SetActive(false);
		}
		timeLabel.text = string.Empty;
		// costMoney is scaled by 0.01 before display, so 1500 shows as 15.
		costMoneyComp.UpdateLabel( info.costMoney*.01f + string.Empty);
		// This block runs last, so its upButton setting is the final one. For the owner's current
		// grade it hides upgrade, shows the flag and writes the expiry date from VIPEnd.
		if(GameSession.Instance.account.owner.VIP == lv){
			upButton.gameObject.SetActive(false);
			flagImage.enabled = true;
			System.DateTime date = DateUtil.FormatDate(GameSession.Instance.account.owner.VIPEnd);
			string timeTip = ZLanguageManager.GetPopupwin("Time.Standard.Day",date.Year,date.Month,date.Day);
			timeLabel.text = ZLanguageManager.GetPopupwin("Commission.VIP.End",timeTip);
		}else{
			flagImage.enabled = false;
			upButton.gameObject.SetActive(true);
		}
	}
	
	/// <summary>
	/// Each icon is cleared and handed back to the asset pool before the list is emptied.
	/// </summary>
	private void ClearItems(){
		for(int i=0;i < itemList.Count;i++){
			itemList[i].Clear();
			ZAssetController.Instance.DeActivateAsset(itemList[i].mTransform);
		}
		itemList.Clear();
	}
	
	
}
