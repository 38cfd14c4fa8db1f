/*
 * Shows the map group for one configured map entry, chosen by the id of the window info, and
 * reacts to three notifications. Appear reuses the current group when its node matches the entry
 * and otherwise deactivates it and activates the entry's asset under groupParent. A node attack
 * opens the fight panel for the pending fight type and hides this panel, an award update shows a
 * tip and requests all props again, and a role update refreshes the group's levels.
 */
using UnityEngine;
using UnityEngine.UI;

using SelneRo.IO.Enum;
using SelneRo.IO.Model;
using SelneRo.IO.Manager;

using ZStart.Core.Controller;
using ZStart.Core.Manager;
using ZStart.Core.Model;

public class WorldFBPanel : GamePanel
{
    public Text titleLabel;
    public Transform groupParent;
    public FBMapGroup mapGroup;

    protected override void Init()
    {
    }

    public override void AddListeners()
    {
        IONotifyManager.AddListener(IONotifyType.OnWorldNodeAttack, gameObject, Action_AttackNode);
        IONotifyManager.AddListener(IONotifyType.OnWorldFBAwards, gameObject, Action_AwardUpdate);
        IONotifyManager.AddListener(IONotifyType.OnRoleUpdate, gameObject, Action_UpdateRole);
    }

    public override void RemoveListeners()
    {
        IONotifyManager.RemoveListener(IONotifyType.OnWorldNodeAttack, gameObject);
        IONotifyManager.RemoveListener(IONotifyType.OnWorldFBAwards, gameObject);
        IONotifyManager.RemoveListener(IONotifyType.OnRoleUpdate, gameObject);
    }

    public override void Appear()
    {
        ShowContent();
        IONotifyManager.SendNotify(IONotifyType.OnShowMenus, false);
        IONotifyManager.SendNotify(IONotifyType.OnShowResource, new ShowInfo(true));

        MapFBInfo info = ConfigContext.Instance.GetMapFBInfo((int)windowInfo.id);
        // An entry with node below 1 stops here, after the content and bars are shown, leaving
        // title and map unchanged.
        if (info.node < 1) return;
        titleLabel.text = info.name;
        if (mapGroup != null)
        {
            // A group is swapped only when it belongs to another node; the old asset is
            // deactivated before the new one is activated.
            if (mapGroup.nodeID != info.node)
            {
                ZAssetController.Instance.DeActivateAsset(mapGroup.mTransform);
                mapGroup = ZAssetController.Instance.ActivateAsset<FBMapGroup>(info.asset, groupParent);
            }
        }
        else
        {
            mapGroup = ZAssetController.Instance.ActivateAsset<FBMapGroup>(info.asset, groupParent);
        }

        if (mapGroup == null) return;
        // The group is moved to the origin and tagged with the node, which the next Appear
        // compares to decide on reuse.
        mapGroup.mTransform.anchoredPosition = Vector2.zero;
        mapGroup.nodeID = info.node;
        mapGroup.Appear();
    }

    public void Handler_Close()
    {
        ZUIController.HidePanel<WorldFBPanel>();
        ZUIController.DisplayPanel<WorldPanel>();
    }

    void Action_UpdateRole(object data)
    {
        ZLoadingController.Instance.loading = false;
        mapGroup.UpdateLevels();
    }

    void Action_AwardUpdate(object data)
    {
        ZLoadingController.Instance.loading = false;
        Alert.Close();
        Alert.ShowTip(ZLanguageManager.GetException("Alert.FB.Award"));
        GameSession.Instance.messager.prop.GetAllProps();
    }

    void Action_AttackNode(object data)
    {
        ZLoadingController.Instance.loading = false;
        GuideController.Instance.CloseStep();
        CameraEffectController.Instance.BlurEffect(0.4f);
        FightModeEnum type = GameSession.Instance.fightProxy.popLevel.fightType;
        // Fight types other than these three open no fight panel, but the node panel and this
        // panel are hidden either way.
        if (type == FightModeEnum.PVE_Number)
        {
            ZUIController.DisplayPanel<PopNumberPanel>();
        }
        else if (type == FightModeEnum.PVE_Time)
        {
            ZUIController.DisplayPanel<PopTimePanel>();
        }
        else if (type == FightModeEnum.PVE_Assist)
        {
            ZUIController.DisplayPanel<PopAssistPanel>();
        }
        ZUIController.HidePanel<FightNodePanel>();
        ZUIController.HidePanel<WorldFBPanel>();
    }
}
