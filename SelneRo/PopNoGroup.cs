/*
 * Popup that offers one prop per button and hands the chosen prop id to the fight panel.
 * CheckProps fills the buttons from a gift list, or sets every button to id 0 with a default
 * sprite when the account has not unlocked the prop menu. A click then calls
 * PopFightPanel.SelectProp and hides the popup.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using ZStart.Core;
using ZStart.Core.Enum;
using ZStart.Core.Util;
using ZStart.Core.Model;
using ZStart.Core.Manager;
using ZStart.Core.Controller;

using DG.Tweening;
using SelneRo.IO.Enum;
using SelneRo.IO.Manager;
using SelneRo.IO.Model;

public class PopNoGroup : GameGroup
{
    public PopFightPanel fightPanel;

    public Image bgImage;

    public Text tipLabel;

    public Transform contentBox;

    public IconButton[] itemButtons;

    protected override void Init()
    {
        // Registers the same handler on every button. The button passes itself in, so its id
        // decides which prop is chosen.
        for (int i = 0; i < itemButtons.Length; i++)
        {
            itemButtons[i].AddListener(ClickItemHandler);
        }
    }

    public override void Appear()
    {
        bgImage.enabled = true;
        if (!contentBox.gameObject.activeInHierarchy)
        {
            contentBox.gameObject.SetActive(true);
        }
        contentBox.localScale = new Vector3(1, 0.01f, 1);
        contentBox.DOScaleY(1, 0.2f);
    }

    public override void Disappear()
    {
        bgImage.enabled = false;
        if (contentBox.gameObject.activeInHierarchy)
        {
            contentBox.gameObject.SetActive(false);
        }
    }

    private void ClickItemHandler(IconButton button, bool press)
    {
        // Acts on release only; the press event is ignored.
        if (press)
        {
            return;
        }

        // The id is passed on even when it is 0 for an empty or locked slot.
        fightPanel.SelectProp(button.id);

        Disappear();

    }

    public void UpdateTip(string tip)
    {
        tipLabel.text = tip;
    }

    public void CheckProps(List<GiftInfo> list)
    {
        RoleModel owner = GameSession.Instance.account.owner;
        bool hadOpen = owner.funMenus.Contains(MenuFunctionType.Prop);
        if (hadOpen)
        {
            Sprite defaultSprite = ZIconController.Instance.GetAttributeSprite(AttributeType.Shop_Num_1, ZSpriteState.Icon_2);
            for (int i = 0; i < list.Count; i++)
            {
                // List entries beyond the button count are ignored, and buttons past the end of
                // the list keep their previous id and sprite.
                if (i < itemButtons.Length)
                {
                    GiftInfo info = list[i];
                    PropAttributeModel attribute = ConfigContext.Instance.GetPropAttribute(info.id);
                    // A prop missing from config leaves the slot empty, with id 0 and the default
                    // sprite.
                    if (attribute != null)
                    {
                        itemButtons[i].id = info.id;
                        itemButtons[i].icon.sprite = ZAssetController.Instance.GetSprite(attribute.spritePath);
                    }
                    else
                    {
                        itemButtons[i].id = 0;
                        itemButtons[i].icon.sprite = defaultSprite;
                    }
                }
            }
        }
        else
        {
            Sprite defaultSprite = ZIconController.Instance.GetAttributeSprite(AttributeType.Shop_Num_1, ZSpriteState.Icon_2);
            for (int i = 0; i < itemButtons.Length; i++)
            {
                itemButtons[i].id = 0;
                itemButtons[i].icon.sprite = defaultSprite;  
            }
        }

        
    }
}
