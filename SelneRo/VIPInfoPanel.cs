/*
 * VIP upgrade dialog that compares the owner's current VIP level with the next one.
 * UpdateInfo(now, next) stores two commission values and fills the labels with the gains in son,
 * grandson, slot and commission income, along with the remaining time, the gem reward and the
 * upgrade cost. Handler_Sure asks to buy the next level. The upgrade notice refreshes the dialog,
 * sends a gem fly-in from the gem icon and closes the dialog.
 */
using UnityEngine;
using UnityEngine.UI;
using ZStart.Core.Controller;
using ZStart.Core.Enum;
using ZStart.Core.Manager;
using ZStart.Core.Util;
using ZStart.Core.Model;
using System.Collections.Generic;
using SelneRo.IO.Model;
using SelneRo.IO.Manager;
using SelneRo.IO.Enum;
using SelneRo.Fight.Manager;

public class VIPInfoPanel : GamePanel {

	public Text timeLabel;
	public Text titleLabel;
	public Image fromImage;
	public Image toImage;
	public IconLabelComponent moneyComp;
	public IconLabelComponent upGemComp;
	public IconLabelComponent costComp;
	public Text sonLabel;
	public Text grandsonLabel;
	public Text fightLabel;

	/// <summary>
	/// Commission values in hundredths, set by UpdateInfo(now, next); the money label shows their
	/// difference, so 500 and 800 give +3.
	/// </summary>
	public float nowCommssion;
	public float nextCommssion;

	protected override void Init(){
		// Registered once in Init and keyed by this gameObject.
		IONotifyManager.AddListener (IONotifyType.OnVIPUpgrade, gameObject, Action_VIPUpgrade);

		Sprite sprite = ZIconController.Instance.GetAttributeSprite (AttributeType.Money);
		Sprite sprite2 = ZIconController.Instance.GetAttributeSprite (AttributeType.Gem);

		costComp.UpdateIcon (sprite);
		moneyComp.UpdateIcon (sprite);
		upGemComp.UpdateIcon (sprite2);
	}
	public override void Appear(){

	}
	public void Handler_Sure(){
		int vipType = GameSession.Instance.account.owner.VIP;
		// Always requests the level one above the owner's current VIP.
		GameSession.Instance.messager.store.PurchaseVIP (vipType+1);
	}
	public void Handler_Close(){
		Alert.Close ();
	}
	void Action_VIPInfo(object data){
		
	}
	void Action_VIPUpgrade(object data){
		ZLoadingController.Instance.loading = false;

		UpdateInfo ();

		List<ResourceInfo> infos = new List<ResourceInfo>();

		ResourceInfo info = new ResourceInfo ();
		info.type = AttributeType.Gem;
		info.worldPosition = upGemComp.iconSprite.transform.position;

		infos.Add (info);

		IONotifyManager.SendNotify (IONotifyType.OnResourceUpdate, infos);

		Alert.Close ();
	}
	public void UpdateInfo(float now, float next){
		nowCommssion = now;
		nextCommssion = next;
		UpdateInfo ();
	}
	void UpdateInfo(){
		AccountModel account = GameSession.Instance.account;
		int vipType = account.owner.VIP;
		VIPInfo curVIP = ConfigContext.Instance.GetVIPInfo (vipType);
		VIPInfo nextVIP = ConfigContext.Instance.GetVIPInfo (vipType+1);
		// When the next level's grade is below 1, the current level is used in its place, so every
		// gain reads +0 and the cost label shows 0.
		if (nextVIP.grade < 1)
			nextVIP = curVIP;
		titleLabel.text = ZLanguageManager.GetPopupwin("VIP.Title.Tip", nextVIP.name);


		int hour = 0;
		int minute = 0;
		DateUtil.CalculateTime (account.surplusTime, out hour, out minute);
		// The hours are split into days and leftover hours; e.g. 50 hours gives 2 days and 2
		// hours. The day format is used whenever at least one full day remains.
		int day = hour / 24;
		int remainHour = hour % 24;
		string timeString = string.Empty;
		if(day >= 1)
			timeString = ZLanguageManager.GetPopupwin ("Time.Surplus.Day", day, remainHour);
			else
			timeString = ZLanguageManager.GetPopupwin ("Time.Surplus.Hour", remainHour);

		sonLabel.text = ZLanguageManager.GetPopupwin ("VIP.Income.Son", "+" + (nextVIP.activeSon - curVIP.activeSon));
		grandsonLabel.text = ZLanguageManager.GetPopupwin ("VIP.Income.Grandson", "+" + (nextVIP.activeGrandson - curVIP.activeGrandson));
		fightLabel.text = ZLanguageManager.GetPopupwin ("VIP.Income.Slot", "+" + (nextVIP.addSlot - curVIP.addSlot));
		timeLabel.text = ZLanguageManager.GetPopupwin ("Commission.Draw.Time", timeString);

		fromImage.sprite = ZAssetController.Instance.GetSprite (curVIP.vipSprite);
		toImage.sprite = ZAssetController.Instance.GetSprite (nextVIP.vipSprite);

		moneyComp.UpdateLabel ("+" + ((nextCommssion - nowCommssion) * 0.01f) + string.Empty);

		upGemComp.UpdateLabel (ZLanguageManager.GetPopupwin ("VIP.Income.Gem", nextVIP.gem));

		// The cost is in hundredths, so 1500 shows as 15.
		if (nextVIP.grade != curVIP.grade) {
			costComp.UpdateLabel(nextVIP.costMoney * 0.01f + string.Empty);
		} else {
			costComp.UpdateLabel("0");
		}
	}
}
