using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

using DG.Tweening;

using SelneRo;
using SelneRo.IO.Enum;
using SelneRo.IO.Manager;
using SelneRo.IO.Model;
using ZStart.Core.Enum;
using ZStart.Core.Model;
using ZStart.Core.Util;
using ZStart.Core.Manager;
using ZStart.Core.Controller;

/// <summary>
/// Fighter-selection screen: shows reserve members 16 per page on two CorpsPageGroup panels that
/// swap places on a horizontal swipe.
/// </summary>
public class CorpsMembersGroup : GameGroup,IPointerDownHandler,IPointerUpHandler
{
	public Text pageLabel;
	public Text fightTipLabel;

	public CorpsPageGroup pageGroup1;
	public CorpsPageGroup pageGroup2;

	public PagesUnit pagesTool;

	public Button sureButton;

	/// <summary>The users ticked: a page's cells are refilled with other members as the pages turn.</summary>
	public List<string> selectedItems;

	/// <summary>
	/// Whichever of the two pages is active is the one on screen; the other is the off-screen page
	/// used for the next slide-in.
	/// </summary>
	CorpsPageGroup nowPage
	{
		get
		{
			if(pageGroup1.isActiveAndEnabled){
				return pageGroup1;
			}else{
				return pageGroup2;
			}
		}
	}

	CorpsPageGroup nextPage
	{
		get
		{
			if(pageGroup1.isActiveAndEnabled){
				return pageGroup2;
			}else{
				return pageGroup1;
			}
		}
	}

	protected override void Init ()
	{
		// Both pages get the same layout height so either can take the on-screen slot.
		pageGroup1.UpdateLayout(mTransform.rect.height);
		pageGroup2.UpdateLayout(mTransform.rect.height);

		selectedItems = new List<string>();

		pageGroup1.Appear();
		// Page 2 starts off screen to the right (x = 800) so the first swipe can slide it in.
		pageGroup2.Disappear(800);

		pagesTool = new PagesUnit();
	}

	public override void Appear ()
	{
		base.Appear ();

		if(isOpen)
		{
			CorpsModel corps = GameSession.Instance.account.owner.corps;
			corps.SortByType(CorpsModel.SortType.Combat);

    		var members = corps.reserves.collections;
    		// 16 is the page size passed to the pager; it matches the default
    		// CorpsPageGroup.pageNumber of 16.
    		pagesTool.UpdateAllProps(members.ToArray(),16);

    		pageLabel.text = pagesTool.currentPage + "/" + pagesTool.maxPage;

    		// Attack values on the page are shown relative to this weakest fighter's attack.
    		int weak = GameSession.Instance.account.owner.corps.GetWeakFighterAttack();
    		nowPage.UpdateItems(weak, pagesTool.CurrentPage(), HeadClickHandle, ToggleClickHandle);

    		UpdateInfo();

		}
	}

	public override void Clear ()
	{
		selectedItems.Clear();
	}

	public void UpdateMember(CorpsMemberModel model)
	{
		nowPage.UpdateItem(model);
	}

	public void AddMember(CorpsMemberModel model)
	{
		nowPage.AddItem(model);
	}

	public List<PositionInfo> GetSelectedMembers()
	{
		List<PositionInfo> infos = new List<PositionInfo>();

		// Every entry gets slot 0; no seat position is picked here.
		for (int i = 0; i < selectedItems.Count; i++) {

			PositionInfo info = new PositionInfo();
			info.user = selectedItems[i]; //可上阵的角色
			info.slot = 0;

			infos.Add(info);
		}

		return infos;
	}

	public void UpdateInfo()
	{
		RoleModel owner = GameSession.Instance.account.owner;

		BuildAttributeModel build = ConfigContext.Instance.proxy.homeCity.GetUpAttributeByGrade(owner.grade);
		// Seat limit comes from the home-city grade; a VIP level above zero adds that VIP's extra
		// slots.
		int maxselect = (int)build.attribute.GetBasic(AttributeType.SeatNumber);

		//如果有VIP
		if(owner.VIP > 0)
		{
			VIPInfo vinfo = ConfigContext.Instance.GetVIPInfo(owner.VIP);
			maxselect += vinfo.addSlot;
		}

		// Fighters already active plus those ticked on this screen both use up seats, e.g. 3
		// active + 2 ticked with 6 seats leaves 1 spot.
		int fightnum = owner.corps.activeMembers.Count + selectedItems.Count;
		int spotnum = maxselect - fightnum;

		// Only an exact 0 locks the toggles; a negative count leaves them unlocked.
		if(spotnum == 0)
		{
			pageGroup1.UpdateItems(true);
			pageGroup2.UpdateItems(true);
		}else{
			pageGroup1.UpdateItems(false);
			pageGroup2.UpdateItems(false);
		}

		// Confirm is only usable while at least one member is ticked.
		sureButton.interactable = selectedItems.Count > 0 ? true : false;

		if(fightTipLabel != null)
		{
			fightTipLabel.text = ZLanguageManager.GetPopupwin("Corps.Fighter.Tip",(fightnum + "/" + maxselect));
		}
	}

	void HeadClickHandle(CorpsMemberComponent comp)
	{
		// An empty slot has no user, so tapping its head does nothing.
		if(string.IsNullOrEmpty(comp.user))
			return ;

		ZUIController.DisplayPanel<CorpsMemberPanel>(new WindowInfo(){uid = comp.user});
	}

	void ToggleClickHandle(CorpsMemberComponent comp, bool ison)
	{
		if(ison){
			selectedItems.Add(comp.user);
		}else{
			selectedItems.Remove(comp.user);
		}

		UpdateInfo();
	}

	public void OnPointerUp(PointerEventData eventData)
	{
		// Swipe direction is taken from where the press started to where it was released, so
		// OnPointerDown needs no body.
		MoveDirection dir = MathUtil.GetDirection(eventData.pressPosition,eventData.position);
		if(dir == MoveDirection.Left)
		{
			// A left swipe goes to the previous page, so it is ignored on page 1.
			if(pagesTool.currentPage == 1){
				return ;
			}

			// The current page slides out to the left while the other page fills with the previous
			// page's members and comes in from the right.
			nowPage.Disappear(-800);

			int weak = GameSession.Instance.account.owner.corps.GetWeakFighterAttack();
			nextPage.UpdateItems(weak, pagesTool.PrePage(), HeadClickHandle, ToggleClickHandle);
			nextPage.Appear(800);

		}else if(dir == MoveDirection.Right)
		{
			// A right swipe goes to the next page, so it is ignored on the last page.
			if(pagesTool.currentPage == pagesTool.maxPage){
				return ;
			}

			nowPage.Disappear(800);

			int weak = GameSession.Instance.account.owner.corps.GetWeakFighterAttack();
			nextPage.UpdateItems(weak, pagesTool.NextPage(), HeadClickHandle, ToggleClickHandle);
			nextPage.Appear(-800);
		}

		// Refreshed after either swipe, and also when the swipe was neither left nor right.
		pageLabel.text = pagesTool.currentPage + "/" + pagesTool.maxPage;
		UpdateInfo();
	}

	public void OnPointerDown(PointerEventData eventData)
	{
	}
}
