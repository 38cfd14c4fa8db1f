/*
 * Displays the player's active corps members as a grid of fixed slots, each filled, open or
 * locked. On first appearance InspectorInit builds the tiles a few per frame and then calls
 * UpdateInfo; later appearances refresh directly. UpdateInfo derives the number of open slots from
 * the role's grade and VIP level and fills tiles in order from the active member list. Clicking a
 * tile opens either the reserve list, carrying the slot number, or the member detail panel for
 * that tile's uid, and corps notifications refresh one tile or the whole grid.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using SelneRo.IO.Enum;
using SelneRo.IO.Manager;
using SelneRo.IO.Model;
using ZStart.Core.Controller;
using ZStart.Core.Enum;
using ZStart.Core.Manager;
using ZStart.Core.Model;

public class CorpsPanel : GamePanel
{

	public Text numberLabel;
	public Text attackLabel;

	/// <summary>
	/// Number of tiles to build; with 4 columns, 32 tiles form 8 rows.
	/// </summary>
	public int slotNumber = 32;
	/// <summary>
	/// Cell pitch of the grid; offSize shifts the whole grid right and down from the parent's
	/// origin.
	/// </summary>
	public Vector2 itemSize = new Vector2(130f, 150f);
	public Vector2 offSize = new Vector2(10f, 10f);

	public List<CorpsFighterComponent> items;
	public RectTransform itemParent;

	public Sprite lockSprite;
	//可用
	public Sprite unlockSprite;

	public LabelButton memberButton;

	protected override void Init()
	{
		items = new List<CorpsFighterComponent>();
	}

	public override void AddListeners()
	{
		IONotifyManager.AddListener(IONotifyType.OnCorpsUpdateMine, gameObject, Action_UpdateMineCorps);
		IONotifyManager.AddListener(IONotifyType.OnCorpsUpdateMember, gameObject, Action_UpdateMember);
		IONotifyManager.AddListener(IONotifyType.OnCorpsUpdateFighters, gameObject, Action_UpdateFighters);
	}

	public override void RemoveListeners()
	{
		IONotifyManager.RemoveListener(IONotifyType.OnCorpsUpdateMine, gameObject);
		IONotifyManager.RemoveListener(IONotifyType.OnCorpsUpdateMember, gameObject);
		IONotifyManager.RemoveListener(IONotifyType.OnCorpsUpdateFighters, gameObject);
	}

	public override void Appear()
	{
		ShowContent();
		IONotifyManager.SendNotify(IONotifyType.OnShowResource, new ShowInfo(true, false));
		IONotifyManager.SendNotify(IONotifyType.OnShowMenus, false);

		var model = GameSession.Instance.account.owner.corps;
		var number = Int32.Parse(ConfigContext.Instance.GetConfigItem(GameConfigEnum.Page_Count_Max));
		// The page size comes from the Page_Count_Max config entry; Int32.Parse throws if that
		// entry is not an integer.
		GameSession.Instance.messager.corps.GetReserveDutyMembers(number);

		// Tiles are built only once; an empty list means this is the first appearance since Init.
		if(items.Count < 1)
		{
			StartCoroutine(InspectorInit());
		}
		else
		{
			UpdateInfo();
		}
	}

	IEnumerator InspectorInit()
	{
		int index = 0;
		int mod = 4;
		// Tiles are made four per frame, yielding between groups, and the condition is tested only
		// between groups, so the tile count is slotNumber rounded up to a multiple of 4. Index 5
		// lands in row 5/4 = 1 and column 5%4 = 1, at (1*130+10, -1*150-10) = (140, -160) with the
		// default sizes.
		while (index < slotNumber)
		{
			for (int i = 0; i < 4; i++)
			{
				var item = ZAssetController.Instance.ActivateAsset<CorpsFighterComponent>(itemParent);
				item.name = "CorpsFighterComponent_" + index;
				
				items.Add(item);

				int diff = index / mod;
				int mode = index % mod;

				item.mTransform.anchoredPosition = new Vector2(mode * itemSize.x + offSize.x, -diff * itemSize.y - offSize.y);
				index++;
			}
			yield return null;
		}

		// UpdateInfo runs only after every tile exists.
		UpdateInfo();
	}

	public void Handler_Members()
	{
		ZUIController.HidePanel<CorpsPanel>();
		ZUIController.DisplayPanel<CorpsReserveDutyPanel>();
	}

	public void Handler_Close()
	{
		ZUIController.DisplayPanel<WorldPanel>();
		ZUIController.HidePanel<CorpsPanel>();
	}

	void ItemClickHandle(CorpsFighterComponent comp)
	{
		// Locked tiles ignore clicks.
		if (!comp.isOpen)
		{
			return;
		}
		if (string.IsNullOrEmpty(comp.user))
		{
			var memberCount = GameSession.Instance.account.owner.corps.reserves.collections.Count;
			// An empty slot with no reserve members shows a tip instead of opening the reserve
			// list.
			if (memberCount == 0)
			{
				Alert.ShowTip(ZLanguageManager.GetException("Alert.CorpsMember.Empty"));
				return;
			}


			WindowInfo info = new WindowInfo();
			// The slot number reaches CorpsReserveDutyPanel through param1.
			info.param1 = comp.slot;

			ZUIController.HidePanel<CorpsPanel>();
			ZUIController.DisplayPanel<CorpsReserveDutyPanel>(info);
		}
		else
		{
			// Occupied tiles open the member detail panel without hiding this one.
			ZUIController.DisplayPanel<CorpsMemberPanel>(new WindowInfo(){uid = comp.user});
		}
	}

	//更新我的镖局数据通知
	void Action_UpdateMineCorps(object data)
	{
		ZLoadingController.Instance.loading = false;

		UpdateInfo();
	}

	void Action_UpdateMember(object data)
	{
		if (data == null)
		{
			return;
		}
		var model = (CorpsMemberModel)data;
		// Only the tile already showing this member's UID is refreshed; a member not on screen is
		// ignored.
		var comp = GetItem(model.UID);
		if (comp == null)
		{
			return;
		}
		UpdateItem(comp, model);
	}

	void Action_UpdateFighters(object data)
	{
		UpdateInfo();
	}

	public void UpdateItem(CorpsFighterComponent comp, CorpsMemberModel model)
	{
		if (comp == null || model == null)
		{
			return;
		}

		Sprite levelSprite = ZIconController.Instance.GetAttributeSprite(AttributeType.Grade);
		Sprite attackSprite = ZIconController.Instance.GetAttributeSprite(AttributeType.Attack);

		//头像取自缓存
		var sprite = ComponentUtil.GetHeadSprite(model.UID);
		if (sprite == null)
		{
			if (model.sex == 0)
			{
				sprite = ZIconController.Instance.GetHeadIcon(false);
			}
			else
			{
				sprite = ZIconController.Instance.GetHeadIcon(true);
			}
		}
		var lvlStr = ZLanguageManager.GetPopupwin("Corps.Member.Grade", model.grade);
		// The tile is reset to the unlocked look with no state sprite before the member's data is
		// written onto it.
		comp.UpdateState(null, false);
		comp.user = model.UID;
		comp.AddListener(ItemClickHandle);
		comp.UpdateInfo(sprite, levelSprite, attackSprite, lvlStr, "" + model.attack, "" + model.upGrade);

		// isUp marks tiles whose member can upgrade right now, using the same check as the member
		// panel's upgrade button.
		if (LogicUtil.CheckCorpsMemberUp(model).state == UpStateEnum.Up_Could)
		{
			comp.isUp = true;
		}
		else
		{
			comp.isUp = false;
		}
	}

	public CorpsFighterComponent GetOpendSlot(int slot)
	{
		for (int i = 0; i < items.Count; i++)
		{
			// Returns the first open tile with the given slot; locked tiles never match.
			if (items[i].isOpen && items[i].slot == slot)
			{
				return items[i];
			}
		}
		return null;
	}

	public CorpsFighterComponent GetItem(string user)
	{
		for (int i = 0; i < items.Count; i++)
		{
			if (items[i].user == user)
			{
				return items[i];
			}
		}
		return null;
	}

	void ClearItems()
	{
		for (int i = 0; i < items.Count; i++)
		{
			items[i].Clear();
		}
	}

	public void UpdateInfo()
	{
		var role = GameSession.Instance.account.owner;
		var model = role.corps;

		var upAttModel = ConfigContext.Instance.proxy.homeCity.GetUpAttributeByGrade(role.grade);
		// Open slots are the LeaderCount of the home city row for the role's grade, plus the VIP
		// addSlot when VIP is above 0; for example 4 + 2 gives 6.
		var slot = (int)upAttModel.attribute.GetBasic(AttributeType.LeaderCount);

		//vip增加
		if (role.VIP > 0)
		{
			var vipInfo = ConfigContext.Instance.GetVIPInfo(role.VIP);
			slot += vipInfo.addSlot;
		}

		List<CorpsMemberModel> members = model.activeMembers;
		int total = members.Count;
		//总人数
		numberLabel.text = ZLanguageManager.GetPopupwin("Corps.Fighter.Number", total);
		attackLabel.text = ZLanguageManager.GetPopupwin("Corps.Total.Attack", model.mine.childAttack);

		// total2 is at least items.Count, but the loop is also bounded by items.Count, so every
		// tile is visited once and members beyond the tile count are not drawn.
		var total2 = total;
		if (total2 < items.Count)
		{
			total2 = items.Count;
		}

		for (int i = 0; i < total2 && i < items.Count; i++)
		{
			// Tiles fill in order: with 4 members, 6 open slots and 32 tiles, tiles 0 to 3 show
			// members, 4 and 5 are open and empty, and 6 to 31 are locked.
			if (i < total)
			{
				UpdateItem(items[i], members[i]);
			}
			else if (i < slot)
			{
				items[i].UpdateState(unlockSprite, false);
				items[i].AddListener(ItemClickHandle);
			}
			else
			{
				items[i].UpdateState(lockSprite, true);
			}
		}

		// isNew is set when at least one open slot has no member, as with 6 slots and 4 members.
		if(slot > total)
		{
			role.corps.isNew = true;
		}
		else
		{
			role.corps.isNew = false;
		}
	}
}
