/*
 * Store page that lists purchasable props. The first time the page opens with no items, it creates
 * one pooled component per store entry of the Con_Check_Prop gain type, and later openings reuse
 * them. Each component's buy callback sends a purchase request for one unit, and its info callback
 * opens a detail window.
 */
using UnityEngine;
using System.Collections.Generic;

using ZStart.Core;
using ZStart.Core.Enum;
using ZStart.Core.Model;
using ZStart.Core.Manager;
using ZStart.Core.Util;
using SelneRo.IO.Model;

using UnityEngine.UI;
using ZStart.Core.Controller;

public class PropStoreGroup : GameGroup
{
    public RectTransform itemParent;

    public List<PropStoreComponent> itemList;

    public PropStoreComponent selectedItem;

    protected override void Init()
    {
        itemList = new List<PropStoreComponent>();
    }

    public override void Appear()
    {
        base.Appear();
        // isOpen is read after base.Appear, and an empty itemList means the items have not been
        // built yet.
        if (isOpen && itemList.Count < 1)
        {
            CreateItems();
        }
    }

    private void CreateItems()
    {
        StoreModel model = ConfigContext.Instance.proxy.store;
        List<StoreItemInfo> list = model.GetPropsByGainType(AttributeType.Con_Check_Prop);
        for (int i = 0; i < list.Count; i++)
        {
            StoreItemInfo info = list[i];
            PropStoreComponent comp = ZAssetController.Instance.ActivateAsset<PropStoreComponent>(itemParent);
            Sprite icon = ZAssetController.Instance.GetSprite(info.sprite);
            Sprite priceIcon = ZIconController.Instance.GetAttributeSprite(info.priceType);
            // Marked on sale only when the current price is below the old price; equal prices do
            // not count as a sale.
            if (info.priceNumber < info.priceOldNumber)
            {
                comp.isOnSale = true;
            }
            else
            {
                comp.isOnSale = false;
            }
            comp.UpdateInfo(info.id, icon, priceIcon, info.name, info.priceNumber + string.Empty, BuyHandler, InfoHandler);
            itemList.Add(comp);
        }
    }

    private void BuyHandler(PropStoreComponent comp)
    {
        StoreItemInfo info = ConfigContext.Instance.proxy.store.GetItem(comp.ID);
        // Remembered as the last item a purchase request was sent for.
        selectedItem = comp;
        //发送购买通知
        Dictionary<int, int> keyValue = new Dictionary<int, int>();
        // Each click requests a quantity of 1 of this item id.
        keyValue.Add(comp.ID, 1);
        GameSession.Instance.messager.store.PurchaseProps(keyValue, info.priceType);
    	PlatformController.Instance.UpdateBehaviour(DPBehaviourType.Prop_Purchase,comp.ID + "");
    }

    private void InfoHandler(PropStoreComponent comp)
    {
        PropInfoWindow window = Alert.ShowWindow<PropInfoWindow>();
        StoreItemInfo info = ConfigContext.Instance.proxy.store.GetItem(comp.ID);
        window.UpdateInfo(info.prop, comp.iconImage.sprite, "1");
    }
}
