/*
 * Shows one prop with the player's gem count and up to buttons.Length gem-priced offers for it.
 * Init wires every offer button to Handler_BuyItem once, UpdateInfo fills the labels and buttons
 * from config and session data, and releasing a button sends a purchase of that store item paid
 * with gems and records a purchase behaviour.
 */
using UnityEngine;
using System.Collections.Generic;
using StoreItemInfo = ZStart.Core.Model.StoreItemInfo;
using SelneRo.IO.Model;
using ZStart.Core.Controller;
using ZStart.Core.Util;
using AttributeType = ZStart.Core.Enum.AttributeType;
using ZStart.Core.Enum;
using ZStart.Core.Manager;
using ZStart.Core.Model;


public class BuyItemGroup : GameGroup
{
    public IconLabelComponent gemComp;

    public IconLabelComponent itemComp;

    public UnityEngine.UI.Image flagImage;

	public IconLabelButton[] buttons;


    protected override void Init()
    {
        for (int i = 0; i < buttons.Length; i++)
        {
            buttons[i].AddListener(Handler_BuyItem);
        }

        gemComp.UpdateIcon(ZIconController.Instance.GetAttributeSprite(gemComp.type));
    }

    public override void Appear()
    {
        // These overrides only toggle the GameObject and skip GameGroup's versions, so no
        // listeners are added or removed and no Clear runs.
        if (!isActiveAndEnabled) { gameObject.SetActive(true); }
    }

    public override void Disappear ()
    {
        if (isActiveAndEnabled) { gameObject.SetActive(false); }
    }

    public void Handler_Store()
    {
        ZUIController.DisplayPanel<StorePanel>();
    }

    void Handler_BuyItem(IconButton button, bool press)
    {
        // IconButton reports both press (true) and release (false); buying only on release gives
        // one purchase per tap.
        if (!press)
        {
            // Maps store item id to quantity; button.id was set from the store offer in UpdateInfo
            // and is narrowed to int here.
            Dictionary<int,int> props = new Dictionary<int, int>();
            props.Add((int)button.id,1);
		    GameSession.Instance.messager.store.PurchaseProps(props, AttributeType.Gem);
            PlatformController.Instance.UpdateBehaviour(DPBehaviourType.Prop_Purchase,button.id + string.Empty);
        }
    }

    public void UpdateInfo(long id)
    {
        PropBaseModel basic = ConfigContext.Instance.GetPropAttribute(id);
        SelneRo.IO.Model.RoleModel cache = GameSession.Instance.account.owner;

        // The gem count is refreshed even when the prop is unknown.
        gemComp.UpdateLabel(cache.gem.basic+string.Empty);

        // An unknown prop id hides the item display and every offer button.
        if (basic == null)
        {
            itemComp.UnShow();
            for (int i = 0; i < buttons.Length; i++) { buttons[i].UnShow(); }

            return;
        }

        itemComp.UpdateLabel(basic.name);
        itemComp.UpdateAddLabel(basic.description);
        itemComp.UpdateIcon(ZAssetController.Instance.GetSprite(basic.spritePath));
        itemComp.Show();

        List<StoreItemInfo> storeInfo = ConfigContext.Instance.proxy.store.GetPropsByPriceType(AttributeType.Gem,id);

        // Offers map to buttons by index: with 2 offers and 3 buttons, buttons 0 and 1 are filled
        // and shown and button 2 is hidden; offers beyond the button count are not displayed.
        for (int i = 0; i < buttons.Length; i++)
        {
            if (i < storeInfo.Count)
            {
                buttons[i].id = storeInfo[i].id;
                buttons[i].UpdateSprite(ZIconController.Instance.GetAttributeSprite(storeInfo[i].priceType));
                buttons[i].UpdateInfo(string.Empty + storeInfo[i].GetPrice(0));
                buttons[i].UpdateAddInfo(
                    ZLanguageManager.GetPopupwin("Store.Item.Tip",storeInfo[i].gainNumber)
                );
                buttons[i].Show();
            }
            else
            {
                buttons[i].UnShow();
            }
        }
    }
}
