/*
 * Shows the details of a single corps member whose uid arrives through the panel's window info,
 * and lets the player upgrade or withdraw that member. Appear passes the uid to UpdateInfo, which
 * stores it in user, fills the labels for the current upgrade grade, previews the next one, and
 * asks the server for commission data for non-robot members. Server notifications then drive
 * refreshes: a member update re-runs UpdateInfo for the stored uid, a role update rechecks the
 * upgrade cost, and a fighters change closes the panel. Handler_Upgrade and CheckUpgrade both use
 * LogicUtil.CheckCorpsMemberUp, so the button state and the click result follow the same rule.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using ZStart.Core.Controller;
using SelneRo.IO.Model;
using SelneRo.IO.Enum;
using ZStart.Core.Manager;
using ZStart.Core.Model;
using ZStart.Core.Enum;
using SelneRo.IO.Manager;
using System;

public class CorpsMemberPanel : GamePanel
{
	public Image headIcon;
	public Text nameLabel;
	public Text gradeLabel;
	public Text fighterText;
	public Text attackText;
	public Text toAttackText;
	public Text limitText;
	public Text toLimitText;
	public Transform fromUpBar;
	public Transform toUpBar;

	public Text leaderLabel;
	public Text soldierLabel;
	public Text leaderUpLabel;
	public Text soldierUpLabel;

	public GameObject incomeBox;
	public IconLabelComponent relyComp;
	public Text relyTipLabel;

	public Button upgradeButton;
	public GameObject fightOutButton;

	/// <summary>
	/// Uid of the member on display. UpdateInfo sets it before anything else, and every handler and
	/// listener reads it afterwards, so they act on whichever member was shown last.
	/// </summary>
	public string user = string.Empty;

	protected override void Init()
	{
		// The upgrade cost is always shown in gcoin, so the icon is set once here and only the
		// number and colour change later in CheckUpgrade.
		relyComp.UpdateIcon(ZIconController.Instance.GetAttributeSprite(AttributeType.gcoin));
	}

	public override void AddListeners()
	{
		//添加监听
		IONotifyManager.AddListener(IONotifyType.OnCorpsUpdateFighters, gameObject, Action_UpdateFighters);
		IONotifyManager.AddListener(IONotifyType.OnRoleUpdate, gameObject, Action_RoleUpdate);
		IONotifyManager.AddListener(IONotifyType.OnCorpsUpdateMember, gameObject, Action_UpdateMember);
		
		IONotifyManager.AddListener(IONotifyType.OnMemberCommission, gameObject, Action_UpdateCommission);
	}

	public override void RemoveListeners()
	{
		//移除监听
		IONotifyManager.RemoveListener(IONotifyType.OnCorpsUpdateFighters, gameObject);
		IONotifyManager.RemoveListener(IONotifyType.OnRoleUpdate, gameObject);
		IONotifyManager.RemoveListener(IONotifyType.OnCorpsUpdateMember, gameObject);
		IONotifyManager.RemoveListener(IONotifyType.OnMemberCommission, gameObject);
	}

	public override void Appear()
	{
		ShowContent();

		// The uid comes from the WindowInfo that opened the panel; CorpsPanel sets it when an
		// occupied slot is clicked.
		UpdateInfo(windowInfo.uid);
	}

	public void Handler_Close()
	{
		ZUIController.HidePanel<CorpsMemberPanel>();
	}

	public void Handler_Takeoff()
	{
		// Asks the server to move this member from active duty to the reserves; the panel closes
		// when the following fighters update reaches Action_UpdateFighters.
		GameSession.Instance.messager.corps.TryActiveToReserve(user);
	}

	public void Handler_Upgrade()
	{
		var role = GameSession.Instance.account.owner;
		var model = role.corps.GetMember(user);
		// Three outcomes: an allowed upgrade goes to the server, a resource shortfall raises the
		// GetTanbi notification instead of a tip, and any other state shows the tip text LogicUtil
		// builds from the check result.
		var info = LogicUtil.CheckCorpsMemberUp(model);
		if (info.state == UpStateEnum.Up_Could)
		{
			GameSession.Instance.messager.corps.TryUpgradeMember(user);
		}
		else if (info.state == UpStateEnum.Less_Resource)
		{
			IONotifyManager.SendNotify(IONotifyType.GetTanbi, null);
		}
		else
		{
			var msg = LogicUtil.GetUpgradeTip(info);
			Alert.ShowTip(msg);
		}
	}
	
    //成员信息刷新监听
    void Action_UpdateMember(object data)
    {
        // The payload is ignored; the member is looked up again by the stored uid, so the whole
        // panel redraws from the account's current data.
        UpdateInfo(user);
    }
    
	void Action_UpdateCommission(object data)
	{
		// Answers the GetMemberCommission request that UpdateInfo sends for non-robot members; the
		// loading flag is cleared before the payload is cast to a member model.
		ZLoadingController.Instance.loading = false;

		var model = (CorpsMemberModel)data;

		UpdateCommission(model);
	}

	/// <summary>
	/// 派遣成员
	/// </summary>
	/// <param name="data"></param>
	void Action_UpdateFighters(object data)
	{
		// Any change to the active fighter list, including the one caused by Handler_Takeoff,
		// closes the panel rather than redrawing it.
		ZUIController.HidePanel<CorpsMemberPanel>();
	}


	/// <summary>
	/// 角色信息刷新监听，检测晋级消耗
	/// </summary>
	/// <param name="data"></param>
	void Action_RoleUpdate(object data)
	{
		var role = GameSession.Instance.account.owner;
		var model = role.corps.GetMember(user);

		// The cost belongs to the next grade, upGrade + 1; at the highest configured grade the
		// lookup yields null and the cost display is left as it was.
		var info = ConfigContext.Instance.GetCorpsUp(model.upGrade + 1);
		if (info != null)
		{
			CheckUpgrade(model, (int)info.rely.GetBasic(AttributeType.gcoin));
		}
	}
    

	//更新佣金
	void UpdateCommission(CorpsMemberModel model)
	{
		Sprite sprite = null;
		//VIP
		var vip = GameSession.Instance.account.owner.VIP;
		// A VIP level of 0 or below is looked up as level 1, so the VIP info always comes from a
		// level of at least 1.
		if (vip > 0)
		{
			sprite = ZIconController.Instance.GetAttributeSprite(AttributeType.ItemForSale);
		}
		else
		{
			vip = 1;
			sprite = ZIconController.Instance.GetAttributeSprite(AttributeType.ItemForSale);
		}

		var month = ZLanguageManager.GetPopupwin("Date.Month.This");
		var vipInfo = ConfigContext.Instance.GetVIPInfo(vip);

		var corpsUp = ConfigContext.Instance.GetCorpsUp(model.upGrade);
		if (corpsUp == null)
		{
			// Without a configuration row for the current grade nothing is computed.
			return;
		}
		// Config percentages become fractions before GetMoney: a stored ActiveSon percent of 15,
		// for example, is passed as 0.15.
		var from = model.GetMoney(corpsUp.attribute.GetPercent(AttributeType.ActiveSon) * 0.01f, corpsUp.attribute.GetPercent(AttributeType.ActiveGrandson) * 0.01f);
		var to = model.GetMoney(vipInfo.activeSon, vipInfo.activeGrandson);

		// The next-grade values start as copies of the current ones, so they still hold a number
		// when no next grade is configured.
		float fromNext = from;
		float toNext = to;
		var nextCorpsUp = ConfigContext.Instance.GetCorpsUp(model.upGrade + 1);
		if (nextCorpsUp != null)
		{
			fromNext = model.GetMoney(nextCorpsUp.attribute.GetPercent(AttributeType.ActiveSon) * 0.01f, nextCorpsUp.attribute.GetPercent(AttributeType.ActiveGrandson) * 0.01f);
			toNext = model.GetMoney(vipInfo.activeSon, vipInfo.activeGrandson);
		}
	}

	//检测晋级条件
	void CheckUpgrade(CorpsMemberModel model, int cost)
	{
		var info = LogicUtil.CheckCorpsMemberUp(model);
		// The shortfall case keeps the button clickable with a red cost, so that Handler_Upgrade
		// can raise its GetTanbi notification; only states other than shortfall and Up_Could
		// disable the button and show the reason in relyTipLabel.
		if (info.state == UpStateEnum.Less_Resource)
		{
			relyComp.UpdateLabel((cost).ToString(), Color.red);
			upgradeButton.interactable = true;
			relyTipLabel.enabled = false;
		}
		else if (info.state == UpStateEnum.Up_Could)
		{
			relyComp.UpdateLabel((cost).ToString(), Color.green);
			upgradeButton.interactable = true;
			relyTipLabel.enabled = false;
		}
		else
		{
			relyComp.UpdateLabel((cost).ToString(), Color.green);
			upgradeButton.interactable = false;
			relyTipLabel.text = LogicUtil.GetUpgradeTip(info);
			relyTipLabel.enabled = true;
		}
	}

	void UpdateInfo(string uid)
	{
		// The uid is stored before the lookup, so later notifications still target this member
		// even when it is not found and the method returns early.
		this.user = uid;
		var role = GameSession.Instance.account.owner;
		var model = role.corps.GetMember(user);


		if (model == null)
		{
			return;
		}
		if (!model.isRobot)
		{
			// Robot members skip the commission request, so Action_UpdateCommission only follows
			// requests for non-robot members.
			GameSession.Instance.messager.corps.GetMemberCommission(model.ID);
		}
		var corpsUp = ConfigContext.Instance.GetCorpsUp(model.upGrade);
		var corpsUp2 = ConfigContext.Instance.GetCorpsUp(model.upGrade + 1);

		nameLabel.text = model.leaderName;

		fightOutButton.SetActive(model.isFight);

		//名将府不显示
		if (model.ID < 0)
		{
			// Apart from this case, the income box is shown only when the role's function menus
			// include Corps.
			incomeBox.SetActive(false);
		}
		else if (role.funMenus.Contains(MenuFunctionType.Corps))
		{
			incomeBox.SetActive(true);
		}
		else
		{
			incomeBox.SetActive(false);
		}

		//头像
		var headSprite = ComponentUtil.GetHeadSprite(model.UID);
		// A cached head sprite wins; otherwise a default head is chosen by sex, where sex 0
		// requests GetHeadIcon(false).
		if (headSprite == null)
		{
			if (model.sex == 0)
			{
				headSprite = ZIconController.Instance.GetHeadIcon(false);
			}
			else
			{
				headSprite = ZIconController.Instance.GetHeadIcon(true);
			}
		}
		headIcon.sprite = headSprite;
		// The image is hidden only if even the default head could not be loaded.
		headIcon.enabled = (headSprite == null) ? false : true;

		gradeLabel.text = ZLanguageManager.GetPopupwin("Corps.Member.Grade", model.grade);

		var fromImages = ComponentUtil.GetCorpsMemberGrade(model.upGrade);
		UpdateGradeImages(fromImages, fromUpBar);

		fighterText.text = ZLanguageManager.GetPopupwin("Corps.Fighter.Duty", model.fighters);

		var num = (model.attack);

		attackText.text = ZLanguageManager.GetPopupwin("Corps.Attack.Army", num);

		limitText.text = ZLanguageManager.GetPopupwin("Corps.Attack.Limit", corpsUp.attribute.GetBasic(AttributeType.Limit));

		leaderLabel.text = ZLanguageManager.GetPopupwin("Corps.Active.Son", corpsUp.attribute.GetBasic(AttributeType.ActiveSon));
		soldierLabel.text = ZLanguageManager.GetPopupwin("Corps.Active.Grandson", corpsUp.attribute.GetBasic(AttributeType.ActiveGrandson));


		if(corpsUp2!=null)
		{
			// The preview row takes its grade images from the next row's ID, while the current row
			// above uses model.upGrade; the attack preview is GetAttack applied to that row's
			// AttackA value.
			var toImages = ComponentUtil.GetCorpsMemberGrade((int)corpsUp2.ID);
			UpdateGradeImages(toImages, toUpBar);

			toAttackText.text = "" + model.GetAttack((int)corpsUp2.attribute.GetBasic(AttributeType.AttackA));
			toLimitText.text = "" + corpsUp2.attribute.GetBasic(AttributeType.Limit);

			leaderUpLabel.text = "" + corpsUp2.attribute.GetBasic(AttributeType.ActiveSon);
			soldierUpLabel.text = "" + corpsUp2.attribute.GetBasic(AttributeType.ActiveGrandson);
		}
		else
		{
			// At the top grade every preview label is emptied, so values from a previously shown
			// member do not remain.
			leaderUpLabel.text = string.Empty;
			soldierUpLabel.text = string.Empty;

			toLimitText.text = string.Empty;
			toAttackText.text = string.Empty;
		}


		//晋级
		if (corpsUp2 != null)
		{
			// The gcoin requirement of the next grade is what gets checked and displayed; without
			// a next grade CheckUpgrade is not called.
			CheckUpgrade(model, (int)corpsUp2.rely.GetBasic(AttributeType.gcoin));
		}
	}

	/// <summary>
	/// Rebuilds a row of grade icons: every IconLabelComponent under bar is deactivated through
	/// ZAssetController, then one component is activated per sprite, so three sprites give three
	/// icons however many were shown before. A null from ActivateAsset is skipped, which leaves
	/// that sprite out.
	/// </summary>
	void UpdateGradeImages(List<Sprite> sprites, Transform bar)
	{
		//init
		var comps = bar.GetComponentsInChildren<IconLabelComponent>();
		for (int i = 0; i < comps.Length; i++)
		{
			ZAssetController.Instance.DeActivateAsset(comps[i].mTransform);
		}

		for (int i = 0; i < sprites.Count; i++)
		{
			var comp = ZAssetController.Instance.ActivateAsset<IconLabelComponent>(bar);
			if(comp != null)
			{
				comp.UpdateIcon(sprites[i]);
			}
		}
	}
}
