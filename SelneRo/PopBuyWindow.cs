/*
 * Asks the player to buy extra time or soldiers with gems. UpdateInfo picks the localized texts
 * and store item by item type, shows the item's sprite when its prop attribute exists, stores the
 * callback and shows owned and cost gems. The sure and close handlers report true or false to that
 * callback and do not close the window themselves. The parameterless UpdateInfo refreshes only the
 * owned gem count.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using SelneRo.IO.Model;
using ZStart.Core.Controller;
using ZStart.Core.Enum;
using ZStart.Core.Model;
using ZStart.Core.Manager;

public class PopBuyWindow : GameWindow
{
    public Image flagImage;
    public Text titleLabel;
    public Text tipLabel;
    public Text numberLabel;
    public IconLabelComponent gemOwnComp;
    public IconLabelComponent gemCostComp;
    public GameObject contentBox;
    private UnityEngine.Events.UnityAction<bool> callFun;

    protected override void Init()
    {
        // Both gem labels share the gem icon, set once here, so UpdateInfo only writes numbers.
        gemOwnComp.UpdateIcon(ZIconController.Instance.GetAttributeSprite(AttributeType.Gem));
        gemCostComp.UpdateIcon(ZIconController.Instance.GetAttributeSprite(AttributeType.Gem));
    }

    public void Handler_Sure()
    {
        if (callFun != null)
        {
            callFun.Invoke(true);
        }
    }

    public void Handler_Close()
    {
        if (callFun != null)
        {
            callFun.Invoke(false);
        }
    }

    IEnumerator AppearDelay()
    {
        // Shows contentBox after 1.2 seconds.
        yield return new WaitForSeconds(1.2f);
        contentBox.SetActive(true);
    }

    public void UpdateInfo(int price, int number, UnityEngine.Events.UnityAction<bool> call, PopItemTypeEnum type)
    {
        StoreItemInfo itemInfo = new StoreItemInfo();
        // For any other type, itemInfo stays the freshly built StoreItemInfo and the title, tip
        // and number labels keep their previous text.
        if (type == PopItemTypeEnum.AddTime)
        {
            //time
            titleLabel.text = ZLanguageManager.GetPopupwin("PopCell.Time.Title");
            tipLabel.text = ZLanguageManager.GetPopupwin("PopCell.Time.Buy");
            numberLabel.text = ZLanguageManager.GetPopupwin("PopCell.Time.Add", number);
            itemInfo = ConfigContext.Instance.proxy.store.GetPropByGainType(AttributeType.SoldierTime);
        }
        else if (type == PopItemTypeEnum.AddSoldiers)
        {
            //soldiers
            titleLabel.text = ZLanguageManager.GetPopupwin("PopCell.Soldier.Title");
            tipLabel.text = ZLanguageManager.GetPopupwin("PopCell.Soldier.Buy");
            numberLabel.text = ZLanguageManager.GetPopupwin("PopCell.Soldier.Add", number);
            itemInfo = ConfigContext.Instance.proxy.store.GetPropByGainType(AttributeType.Soldiers);
        }

        PropBaseModel baseModel = ConfigContext.Instance.GetPropAttribute(itemInfo.prop);
        // Without a matching prop model, the flag image is hidden rather than left showing an old
        // sprite.
        if (baseModel != null)
        {
            flagImage.enabled = true;
            flagImage.sprite = ZAssetController.Instance.GetSprite(baseModel.spritePath);
            flagImage.SetNativeSize();
        }
        else
        {
            flagImage.enabled = false;
        }
        // blankClose is turned off on every call.
        blankClose = false;
        callFun = call;
        // Activates the window if it is inactive, so this can be called on a hidden instance.
        if (!gameObject.activeInHierarchy)
        {
            gameObject.SetActive(true);
        }
        RoleModel role = GameSession.Instance.account.owner;
        gemOwnComp.UpdateLabel(role.gem.basic+string.Empty);
        gemCostComp.UpdateLabel(string.Empty + price);
    }

    public void UpdateInfo()
    {
        RoleModel role = GameSession.Instance.account.owner;
        gemOwnComp.UpdateLabel(role.gem.basic + string.Empty);
    }
}
