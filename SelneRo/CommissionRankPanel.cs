/*
 * Lists every income rank using a pool of RankComponent items that grows to the length of the rank
 * list and never shrinks. Appear clears and hides all pooled items, then fills and shows one per
 * rank in order. Icon notifications refresh the head of the item whose user matches the uid.
 * Closing brings back CommissionPanel.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using ZStart.Core.Util;
using ZStart.Core.Manager;
using ZStart.Core.Controller;
using SelneRo.IO.Enum;
using SelneRo.IO.Manager;
using SelneRo.IO.Model;

public class CommissionRankPanel : GamePanel
{
    public RectTransform itemParent;

    /// <summary>
    /// Item i displays rank i, and items past the rank count stay cleared and hidden.
    /// </summary>
    public List<RankComponent> itemList;

    protected override void Init()
    {
        itemList = new List<RankComponent>();
    }

    public override void AddListeners()
    {
        IONotifyManager.AddListener(IONotifyType.OnIconUpdate, gameObject, Action_UpdatIcon);
    }

    public override void RemoveListeners()
    {
        IONotifyManager.RemoveListener(IONotifyType.OnIconUpdate, gameObject);
    }

    public override void Appear()
    {
        IONotifyManager.SendNotify(IONotifyType.OnShowMenus, false);
        SocityModel model = GameSession.Instance.account.owner.socity;
        int count = model.incomeRanks.Count;
        // Items are created as needed so that itemList is at least as long as the rank list.
        if (itemList.Count < count)
        {
            for (int i = itemList.Count; i < count; i++)
            {
                // New items are activated under itemParent and reused on later appearances.
                RankComponent item = ZAssetController.Instance.ActivateAsset<RankComponent>(itemParent);
                itemList.Add(item);
            }
        }

        ClearItems();
        List<RankInfo> items = model.incomeRanks;
        if (items == null) return;

        for (int i = 0; i < items.Count; i++)
        {
            RankInfo data = items[i];
            RankComponent item = itemList[i];

            Sprite icon = ZIconController.Instance.GetRankSprite(data.rank);
            // Heads not yet cached keep the state Clear() left, and Action_UpdatIcon fills them
            // when their icon notification arrives.
            ZIconController.HeadInfo head = ComponentUtil.GetHead(data.id.ToString());
            if (!string.IsNullOrEmpty(head.user))
            {
                item.UpdateHead(head.name, head.icon);
            }

            item.user = data.uid;
            item.UpdateInfo(icon, data.rank + "", data.score + "", "");
            item.Show();
        }
    }

    private void Action_UpdatIcon(object data)
    {
        long uid = (long)data;

        // GetItem returns the first item whose user equals the uid string, or null when no item
        // shows that uid, in which case nothing is updated.
        RankComponent comp = GetItem(uid.ToString());

        if (comp != null)
        {
            ZIconController.HeadInfo head = ComponentUtil.GetHead(uid.ToString());
            comp.UpdateHead(head.name, head.icon);
        }
    }

    public void Handler_Close()
    {
        ZUIController.DisplayPanel<CommissionPanel>();
        ZUIController.HidePanel<CommissionRankPanel>();
    }

    private RankComponent GetItem(string user)
    {
        for (int i = 0; i < itemList.Count; i++)
        {
            if (itemList[i].user == user) return itemList[i];
        }
        // Reached when no pooled item holds this user.
        return null;
    }

    private void ClearItems()
    {
        for (int i = 0; i < itemList.Count; i++)
        {
            itemList[i].Clear();
            itemList[i].UnShow();
        }
    }
}
