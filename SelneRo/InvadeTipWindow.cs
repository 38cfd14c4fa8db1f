/*
 * Shows a localized invasion tip for a node, with a wood amount on the first icon slot; confirming
 * just closes the popup.
 */
using UnityEngine;
using UnityEngine.UI;
using ZStart.Core.Controller;
using ZStart.Core.Enum;
using ZStart.Core.Manager;

public class InvadeTipWindow : GameWindow
{
    public Text tipLabel;
    public IconLabelComponent[] items;
   

    public void Handler_Sure()
    {
        Alert.Close();
    }

    public void UpdateInfo(int node, int coin)
    {
        tipLabel.text = ZLanguageManager.GetPopupwin("World.Invade.Node", node);
        // items must hold at least one element.
        items[0].UpdateIcon(ZIconController.Instance.GetAttributeSprite(AttributeType.Wood));
        items[0].UpdateLabel(coin+string.Empty);
    }
}
