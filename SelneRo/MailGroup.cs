/*
 * Pages through the owner's mail with a fixed pool of item slots. Init reads the page size from
 * config and wires the page buttons. Appear either requests friend mail or draws the current page.
 * OnMailsUpdate notifications redraw the page, OnMailAccept hides accepted mails, and OnIconUpdate
 * swaps a sender's head image. UpdatePage builds the slot pool on first use and fills the slots
 * from MailModel.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using ZStart.Core.Manager;
using ZStart.Core.Util;
using ZStart.Core.Event;
using ZStart.Core.Enum;
using ZStart.Core.Controller;

using SelneRo.IO.Model;
using SelneRo.IO.Manager;
using SelneRo.IO.Enum;

public class MailGroup : GameGroup
{
	public RectTransform contentBox;
	public Button nextButton;
	public Button preButton;
	
	public RectTransform itemParent;
	
	public List<MailComponent> itemList;

	public int currentPage = 1;
	public int countPage = 30;
	
	public Sprite systemSprite;
	public Sprite friendSprite;
	public Sprite systemHead;

	protected override void Init ()
	{
		itemList = new List<MailComponent>();
		currentPage = 1;
		// int.Parse throws if the config value is not an integer. The same value also sets how
		// many slots UpdatePage creates.
		countPage = int.Parse(ConfigContext.Instance.GetConfigItem(GameConfigEnum.Page_Count_Max));

		nextButton.onClick.AddListener(NextPageHandle);
		preButton.onClick.AddListener(PrePageHandle);
	}
	
	public override void AddListeners ()
	{
		IONotifyManager.AddListener(IONotifyType.OnIconUpdate, gameObject, Action_UpdatIcon);
		IONotifyManager.AddListener(IONotifyType.OnMailsUpdate, gameObject, Action_MailsUpdate);
		IONotifyManager.AddListener(IONotifyType.OnMailAccept, gameObject, Action_MailsAccept);
	}

	public override void RemoveListeners ()
	{
		IONotifyManager.RemoveListener(IONotifyType.OnIconUpdate,gameObject);
		IONotifyManager.RemoveListener(IONotifyType.OnMailsUpdate,gameObject);
		IONotifyManager.RemoveListener(IONotifyType.OnMailAccept,gameObject);
	}
	
	public override void Appear ()
	{
		base.Appear ();
		if(isOpen){
			MailModel model = GameSession.Instance.account.owner.mail;
			if(model.friendTotal == 0){
				// Example: with 45 system mails and pages of 30, add is 15 and 15 friend mails are
				// requested, which fills the rest of page 2.
				int add = model.systemTotal % countPage;
				int maxPage = countPage - add;
				GameSession.Instance.messager.mail.GetFriendMails(maxPage);
			}else{
				UpdatePage(currentPage);
			}
		}
	}

	void Action_UpdatIcon(object data){
		// data must be a boxed long holding the sender's id, or the cast throws. The slot is then
		// found by that sender's mail uid.
		long uid = (long)data;
		MailInfo info = GameSession.Instance.account.owner.mail.GetMailByFrom(uid);
		MailComponent comp = GetItem(info.uid);
		if(comp != null){
			Sprite sprite = ComponentUtil.GetHeadSprite(uid.ToString());
			comp.UpdateHead(sprite);
		}
	}

	void Action_MailsUpdate(object data){
		UpdatePage(currentPage);
	}

	void Action_MailsAccept(object data){
			MailModel model = GameSession.Instance.account.owner.mail;

			// Visible slots whose mail the model no longer holds are hidden; the slots stay in the
			// pool.
			for(int i = 0; i < itemList.Count; i ++){
				MailComponent item = itemList[i];
				if(!item.isActiveAndEnabled){
					continue;
				}
				if(!model.HasMail(item.uid)){
					item.UnShow();
				}
			}
	}
	
	void NextPageHandle(){
		int page = GameSession.Instance.account.owner.mail.GetMaxPage(countPage);
		//大于最大 页不处理
		if(currentPage >= page){
			return;
		}
		currentPage ++;

		// When the new page goes past the pages already held locally, only a request is sent, and
		// the page is drawn when OnMailsUpdate arrives.
		int nowPage = GameSession.Instance.account.owner.mail.GetNowTotalPage(countPage);
		if(currentPage > nowPage){
			GameSession.Instance.messager.mail.GetFriendMails(countPage);
		}else{
			UpdatePage(currentPage);
		}
	}
	
	void PrePageHandle(){
		// UpdatePage hides preButton for page 1 and below.
		if(currentPage == 0){
			return;
		}
		currentPage --;
		UpdatePage(currentPage);
	}

	void HeadClickHandle(MailComponent comp){
	}

	void ReceiveClickHandle(MailComponent comp){
		GameSession.Instance.messager.mail.AcceptGift(comp.uid);
	}
	
	void UpdatePage(int page){
		// Each redraw scrolls the list back to the top.
		contentBox.anchoredPosition = Vector2.zero;

		MailModel model = GameSession.Instance.account.owner.mail;

		if(model.HasNextPage(page,countPage)){
			nextButton.gameObject.SetActive(true);
		}else{
			nextButton.gameObject.SetActive(false);
		}
		if(page > 1){
			preButton.gameObject.SetActive(true);
		}else{
			preButton.gameObject.SetActive(false);
		}
		
		// The countPage slots are created once, and later pages reuse them after ClearItems hides
		// them all.
		if(itemList.Count < 1){
			for(int j = 0; j < countPage ; j ++){
				MailComponent comp = ZAssetController.Instance.ActivateAsset<MailComponent>(itemParent);
				comp.AddListeners(HeadClickHandle,ReceiveClickHandle);
				itemList.Add(comp);
			}
			ClearItems();
		}else{
			ClearItems();
		}

		List<MailInfo> mails = model.GetMails(page,countPage);

		if(mails == null){
			return;
		}

		// Slot i is indexed directly, so GetMails must return at most countPage mails.
		for(int i = 0; i < mails.Count; i ++){
			MailInfo info = mails[i];
			MailComponent comp = itemList[i];
			UnityEngine.Sprite itemSprite = null;
			if(info.isSystem){
				comp.UpdateHead(systemHead);
				itemSprite = systemSprite;
			}else{
				itemSprite = friendSprite;

				Sprite sprite = ComponentUtil.GetHeadSprite(info.from.ToString());
				comp.UpdateHead(sprite);
			}

			string time = DateUtil.DateDiff(info.time);
			comp.uid = info.uid;
			comp.UpdateInfo(itemSprite,info.title,info.content,time);
			comp.Show();
		}
	}

	MailComponent GetItem(string uid){
		// The search is linear and returns the first slot with that uid, hidden slots included.
		for(int i = 0; i < itemList.Count; i ++){
			if(itemList[i].uid == uid){
				return itemList[i];
			}
		}
		return null;
	}

	void ClearItems(){
		for(int i = 0; i < itemList.Count; i ++){
			itemList[i].UnShow();
		}
	}
}
