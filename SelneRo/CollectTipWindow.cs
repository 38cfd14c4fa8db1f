/*
 * Shows a tip popup with a wood icon and an amount. Confirming sends one wood resource entry,
 * placed at the icon, through the resource-update notification and then closes the popup.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using SelneRo.IO.Enum;
using SelneRo.IO.Manager;
using ZStart.Core.Enum;
using ZStart.Core.Manager;
using ZStart.Core.Controller;

public class CollectTipWindow : GameWindow
{
    public Text tipLabel;
    public IconLabelComponent iconComp;

    public void Handler_Sure()
    {
        List<ResourceInfo> collection = new List<ResourceInfo>();
        ResourceInfo info = new ResourceInfo();
        // The entry carries the icon's current world position as its origin, and isOut is false
        // for this entry.
        info.worldPosition = iconComp.iconSprite.transform.position;
        info.type = AttributeType.Wood;
        info.isOut = false;
        collection.Add(info);
        IONotifyManager.SendNotify(SelneRo.IO.Enum.IONotifyType.OnResourceUpdate, collection);
        Alert.Close();
    }

    public void UpdateInfo(int coin)
    {
        tipLabel.text = ZLanguageManager.GetPopupwin("World.Collect.Tip");
        iconComp.UpdateIcon(ZIconController.Instance.GetAttributeSprite(AttributeType.Wood));
        // Concatenating with an empty string turns the integer into text, so 120 becomes "120".
        iconComp.UpdateLabel(coin + string.Empty);
    }
}
