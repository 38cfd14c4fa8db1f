/*
 * Binds a slot to one cell view and passes member data to it. SetComponent opens the slot and
 * links slot and view both ways, and both UpdateInfo overloads do nothing until a view is set.
 * ClearCell blanks the view but keeps it, while Clear deactivates the view's asset, drops the view
 * and closes the slot.
 */
using System;
using UnityEngine;
using SelneRo.IO.Model;
using ZStart.Core.Controller;

[System.Serializable]
public class ArmySlotUnit : SlotBaseUnit
{
    public ArmySlotUnit nextUnit;

    public ArmyCellComponent view;

    public bool isOpen;

    public string leader = string.Empty;

    public void SetComponent(ArmyCellComponent comp)
    {
        isOpen = true;
        view = comp;
        view.slot = this;
    }

    public void UpdateInfo(Sprite head)
    {
        if (view == null) return;
        view.UpdateInfo(head);
    }

    public void UpdateInfo(CorpsMemberModel info)
    {
        if (view == null) return;
        Sprite race = ZIconController.Instance.GetRaceSprite(info.race);
        leader = info.UID;
        // The upgrade number is turned into text by joining it with an empty string, so 3 gives
        // "3".
        view.UpdateInfo(ComponentUtil.GetHeadSprite(info.UID), race, info.upGrade + string.Empty);
    }

    public void ClearCell()
    {
        if (!isOpen) return;
        leader = string.Empty;
        view.ClearInfo();
    }

    public override void Clear()
    {
        if (isOpen)
        {
            view.Clear();
            ZStart.Core.Controller.ZAssetController.Instance.DeActivateAsset(view.mTransform);
            view = null;
        }
        isOpen = false;
        leader = string.Empty;
    }
}
