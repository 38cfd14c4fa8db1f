/*
 * Shows the island world, routes pinch gestures to its zoom while open, and plays music until
 * Clear stops it. Init also hides CreateRolePanel when ZUIController.parent names it.
 */
using UnityEngine;
using Lean;

using SelneRo.IO.Manager;
using ZStart.Core.Controller;
using ZStart.Core.Manager;
using ZStart.Core.Model;
using ZStart.Core.Enum;

public class WorldPanel : GamePanel
{
    public WorldIslandGroup islandsGroup;
    public CloundsSwitchComponent switchComp;

    protected override void Init()
    {
        // The pinch handler is added in Init and Appear, and removed in Clear.
        LeanTouch.OnPinch += PinchHalder;
        islandsGroup.effectPoint = effectPoint;
        if (ZUIController.parent == "CreateRolePanel")
        {
            ZUIController.HidePanel<CreateRolePanel>();
        }
        switchComp.Show();
    }

    public override void Appear()
    {
        LeanTouch.OnPinch -= PinchHalder;
        // Removing before adding keeps one subscription, even though Init has already added one.
        LeanTouch.OnPinch += PinchHalder;
        PlayMusic();
        islandsGroup.Appear();
    }

    public override void Clear()
    {
        LeanTouch.OnPinch -= PinchHalder;
        StopMusic();
    }

    void Action_UpdateMineCorps(object data)
    {
        if (data == null) return;
        AttributeModel attr = (AttributeModel)data;
        // An attribute set whose Level is below 1 in magnitude shows nothing; otherwise each
        // attribute gets a "+value" tip with its icon.
        if (Mathf.Abs(attr.GetBasic(AttributeType.Level)) < 1f) return;
        for (int i = 0; i < attr.collection.Count; i++)
        {
            AttributeInfo info = attr.collection[i];
            Sprite sprite = ZIconController.Instance.GetAttributeSprite(info.type);
            Alert.ShowTip(sprite, "+" + info.basic, Vector2.zero);
        }
    }

    public void PinchHalder(float scale)
    {
        // Pinches zoom only while the island group is open.
        if (islandsGroup.isOpen)
        {
            islandsGroup.Zoom(scale);
        }
    }
}
