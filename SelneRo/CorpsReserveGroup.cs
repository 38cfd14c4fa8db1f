/*
 * Pages through the corps' reserve members, countPage at a time, and sends a member to active duty
 * when its card is clicked. The page size is read from config in Init. The cards are created on
 * the first UpdatePage and reused afterwards. Moving past the pages already loaded in the local
 * CorpsModel calls messager.corps.GetReserveDutyMembers instead of redrawing. The
 * OnCorpsReserveDuty and UpdateCorpsSkills notifications redraw the current page, and OnIconUpdate
 * refreshes a single card's head.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using SelneRo;
using SelneRo.IO.Enum;
using SelneRo.IO.Manager;
using SelneRo.IO.Model;

using ZStart.Core.Enum;
using ZStart.Core.Manager;
using ZStart.Core.Model;
using ZStart.Core.Util;
using ZStart.Core.Controller;


public class CorpsReserveGroup : GameGroup
{
	public RectTransform contentBox; 
	public RectTransform itemParent;

	public Text fightTipLabel; //出阵提示文本

	public Button nextButton;
	public Button preButton;
	public Button inviteButton;

	/// <summary>
	/// The default of 30 is replaced in Init by the configured Page_Count_Max.
	/// </summary>
	public int countPage = 30; //每页数量

	public int currentPage;

	public List<CorpsMemberComponent> itemList;

	protected override void Init ()
	{
		itemList = new List<CorpsMemberComponent>();

		currentPage = 1;

		// int.Parse throws if the config value is missing or not numeric.
		countPage = int.Parse(ConfigContext.Instance.GetConfigItem(GameConfigEnum.Page_Count_Max));

		nextButton.onClick.AddListener(NextPageHandle);
		preButton.onClick.AddListener(PrePageHandle);
		inviteButton.onClick.AddListener(InviteClickHandle);
	}

	public override void AddListeners()
	{
		// All three subscriptions are keyed by gameObject, matching the removals in
		// RemoveListeners.
		IONotifyManager.AddListener(IONotifyType.OnIconUpdate,gameObject,ICon_Notify);
		IONotifyManager.AddListener(IONotifyType.OnCorpsReserveDuty,gameObject,UpdateCorps_Notify);
		IONotifyManager.AddListener(IONotifyType.UpdateCorpsSkills,gameObject,UpdateCorps_Notify);
	}

	public override void RemoveListeners()
	{
		IONotifyManager.RemoveListener(IONotifyType.OnIconUpdate,gameObject);
		IONotifyManager.RemoveListener(IONotifyType.OnCorpsReserveDuty,gameObject);
		IONotifyManager.RemoveListener(IONotifyType.UpdateCorpsSkills,gameObject);
	}

	public override void Appear ()
	{
		base.Appear ();

		if(isOpen)
		{
			// Each time the group opens it starts again at page 1.
			currentPage = 1;
			UpdatePage(currentPage);
		}
	}

	/// <summary>
	/// 更新图标.
	/// </summary>
	void ICon_Notify(object data)
	{
        // The payload is unboxed as a long UID, and its string form is matched against the card's
        // user string.
        long icon = (long)data;

		CorpsMemberComponent comp = GetItem(icon.ToString());
		if(comp != null)
		{
			Sprite spr = ComponentUtil.GetHeadSprite (icon.ToString());
			comp.UpdateHead(spr);
		}
	}

	/// <summary>
	/// 更新军团成员.
	/// </summary>
	void UpdateCorps_Notify(object data)
	{
		// Both notifications redraw whatever page is current, without resetting to page 1.
		UpdatePage(currentPage);
	}

	/// <summary>
	/// 下一页
	/// </summary>
	void NextPageHandle()
	{
		CorpsModel corps = GameSession.Instance.account.owner.corps;
		// maxPage is the total page count, while currentTotalPage counts only the pages already
		// loaded. For example, with maxPage 4 and 2 loaded, pressing next on page 2 sets
		// currentPage to 3, which is greater than 2. It then requests more members and does not
		// redraw.
		int maxPage = corps.GetMaxPage(countPage);
		if(currentPage >= maxPage)
			return ;

		currentPage ++;
		int currentTotalPage = corps.GetNowTotalPage(countPage);

		if(currentPage > currentTotalPage)
		{
			GameSession.Instance.messager.corps.GetReserveDutyMembers(countPage);
		}else{
			UpdatePage(currentPage);
		}
	}

	/// <summary>
	/// 上一页
	/// </summary>
	void PrePageHandle()
	{
		// UpdatePage hides this button on page 1, and the check here stops the counter at 0.
		if(currentPage == 0)
			return ;

		currentPage --;
		UpdatePage(currentPage);
	}

	void InviteClickHandle()
	{
		Alert.ShowWindow<InviteBindWindow>();
	}

	void FightClickHandle(CorpsMemberComponent comp)
	{
		PositionInfo info = new PositionInfo();
		// Only the member's user id is sent. The card stays in place until a later redraw or a
		// RemoveItem call.
		info.user = comp.user;

		GameSession.Instance.messager.corps.TryReserveToActive(info);
	}

	/// <summary>
	/// 更新某一页的信息
	/// </summary>
	void UpdatePage(int page)
	{
		CorpsModel corps = GameSession.Instance.account.owner.corps;
		// The next and invite buttons are never visible together, so the last page shows invite
		// instead of next.
		if(corps.HasNextPage(page, countPage))
		{
			nextButton.gameObject.SetActive(true);
			inviteButton.gameObject.SetActive(false);
		}else{
			nextButton.gameObject.SetActive(false);
			inviteButton.gameObject.SetActive(true);
		}

		if(page > 1)
		{
			preButton.gameObject.SetActive(true);
		}else{
			preButton.gameObject.SetActive(false);
		}

		// The pool is built once with countPage cards, so countPage has to be set before the first
		// call, which Init does.
		if(itemList.Count < 1)
		{
			for (int i = 0; i < countPage; i++) {
				CorpsMemberComponent comp = ZAssetController.Instance.ActivateAsset<CorpsMemberComponent>(itemParent);
				comp.AddListener(FightClickHandle);
				itemList.Add(comp);
			}
		}

		// Clearing first hides any cards left over from a longer previous page.
		ClearItems();

		List<CorpsMemberModel> members = corps.GetReserveMembers(page, countPage);
		// A null list returns before UpdateSlot, which leaves the tip label unchanged.
		if(members == null)
			return ;

		for (int i = 0; i < members.Count; i++) {
		 	CorpsMemberModel member = members[i];
		 	CorpsMemberComponent comp = itemList[i];

		 	// The head sprite is used as returned, with no default icon substituted.
		 	Sprite headSprite = ComponentUtil.GetHeadSprite(member.UID);
		 	comp.UpdateHead(headSprite);

			string grade = ZLanguageManager.GetPopupwin("Corps.Member.Grade",member.upGrade);
		 	// The icons here are Attack and Hit, and the attack text is the member's raw value.
		 	comp.UpdateInfo( ZIconController.Instance.GetAttributeSprite(AttributeType.Attack), 
		 		ZIconController.Instance.GetAttributeSprite(AttributeType.Hit));
		 	comp.UpdateInfo(member.UID, member.leaderName, grade,member.attack + "",member.upGrade + "");
		 	comp.Show();
 		}

 		UpdateSlot();
	}

	/// <summary>
	/// Uses the same seat formula as the members group: SeatNumber for the owner's grade plus the
	/// VIP addSlot. Only active members are counted, so with 5 seats and 3 active the label shows
	/// "3/5".
	/// </summary>
	void UpdateSlot()
	{
		//出征数量
		RoleModel owner = GameSession.Instance.account.owner;
		BuildAttributeModel build = ConfigContext.Instance.proxy.homeCity.GetUpAttributeByGrade(owner.grade);
		int maxselect = (int)build.attribute.GetBasic(AttributeType.SeatNumber);

		//如果有VIP
		if(owner.VIP > 0)
		{
			VIPInfo vinfo = ConfigContext.Instance.GetVIPInfo(owner.VIP);
			maxselect += vinfo.addSlot;
		}

		int fightnum = owner.corps.activeMembers.Count;

		if(fightTipLabel != null)
		{
			fightTipLabel.text = ZLanguageManager.GetPopupwin("Corps.Fighter.Tip",(fightnum + "/" + maxselect));
		}
	}	


	public void UpdateItem(CorpsMemberModel model)
	{
		if(model == null)
			return ;

		// Unlike UpdatePage, this refresh shows attack relative to the weakest fighter. For
		// example, 90 against 100 shows "-10".
		int weak = GameSession.Instance.account.owner.corps.GetWeakFighterAttack();
		for (int i = 0; i < itemList.Count; i++) {
			if(itemList[i].user == model.UID)
			{
				//位置属性数值
				int tempatk = model.attack - weak;
				string atk = string.Empty;

				if (tempatk > 0)
                    atk = "+" + tempatk;
				else
					atk = "" + tempatk;

				//等级
                string grade = ZLanguageManager.GetPopupwin("Corps.Member.Grade", model.upGrade);

				itemList[i].UpdateInfo(model.leaderName,grade,atk + "",model.upGrade + "");
				break;
			}
		}
	}

	public void RemoveItem(string uid)
	{
		for (int i = 0; i < itemList.Count; i++) {
			if(itemList[i].user == uid)
			{
				// Only the first matching card is cleared and hidden, and the other cards do not
				// shift to fill the gap.
				itemList[i].Clear();
				itemList[i].UnShow();
				break;
			}
		}
	}

	/// <summary>
	/// 根据人物ID获取目标项.
	/// </summary>
	CorpsMemberComponent GetItem(string uid)
	{
		// Linear search that returns null when no card shows this UID.
		for (int i = 0; i < itemList.Count; i++) {
			if(itemList[i].user == uid)
			{
				return itemList[i];
			}
		}

		return null;
	}

	void ClearItems()
	{
		for (int i = 0; i < itemList.Count; i++) {
			itemList[i].Clear();
			itemList[i].UnShow();
		}
	}
}
