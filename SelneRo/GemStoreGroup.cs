/*
 * Builds the store list once, on first open, from the store entries whose gain type is Copper.
 * Clicking an item sends a gem purchase for that item's ID.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using SelneRo;
using SelneRo.IO.Model;
using ZStart.Core.Enum;
using ZStart.Core.Model;
using ZStart.Core.Controller;
using ZStart.Core.Util;
using ZStart.Core.Manager;


public class GemStoreGroup : GameGroup {
	public RectTransform itemParent;

	public List<StoreItemComponent> itemList;

	public StoreItemComponent selectedItem;

	public Sprite discountSprite;

	public Sprite awardSprite;

	protected override void Init ()
	{
		itemList = new List<StoreItemComponent>();
	}

	public override void Appear ()
	{
		base.Appear ();
		if(isOpen)
		{
			// Cards are created only when the list is empty, so reopening keeps the first build.
			if(itemList.Count < 1)
			{
				CreateItems();
			}
		}
	}

	void CreateItems()
	{
		StoreModel model = ConfigContext.Instance.proxy.store;

		List<StoreItemInfo> infos = model.GetPropsByGainType(AttributeType.Copper);
		for (int i = 0; i < infos.Count; i++) {
			StoreItemInfo info = infos[i];

			StoreItemComponent comp = ZAssetController.Instance.ActivateAsset<StoreItemComponent>(itemParent);

			Sprite itemSprite = ZAssetController.Instance.GetSprite(info.sprite);
			Sprite iconSprite = ZIconController.Instance.GetAttributeSprite(info.priceType);

			if(info.priceNumber < info.priceOldNumber)
			{
				// An item counts as on sale when its current price is below its old price.
				comp.isOnSale = true;
			}else{
				comp.isOnSale = false;
			}

			comp.UpdateInfo(info.id, itemSprite,iconSprite, info.name,
                info.gainNumber +"", (info.priceOldNumber * 0.01f).ToString(), (info.priceNumber * 0.01f).ToString(), BuyHandler);

			itemList.Add(comp);
		}
	}

	void BuyHandler(StoreItemComponent comp)
	{
		// The clicked card is kept in selectedItem before the purchase request is sent.
		selectedItem = comp;
		GameSession.Instance.messager.store.PurchaseGem(comp.ID);
	}
}
