/*
 * Lists the missions now open for the role as icon-and-label rows, reusing rows across redraws. It
 * draws at once from the role's cached list of ended missions, then asks the mission messager for
 * all missions. The update and award notices, heard only while the panel is enabled, redraw the
 * list. Closing returns to the world screen.
 */
using System.Collections.Generic;
using UnityEngine;
using SelneRo.IO.Enum;
using SelneRo.IO.Manager;
using ZStart.Core.Controller;
using ZStart.Core.Manager;

/// <summary>
/// The open missions of the mission config; the award of a finished one is claimed with
/// Handler_Award.
/// </summary>
public class MissionPanel : GamePanel
{
    public RectTransform itemParent;

    private readonly List<IconLabelComponent> items = new List<IconLabelComponent>();

    public override void AddListeners()
    {
        IONotifyManager.AddListener(IONotifyType.OnMissionsUpdate, gameObject, Action_UpdateMissions);
        IONotifyManager.AddListener(IONotifyType.OnMissionAward, gameObject, Action_UpdateMissions);
    }

    public override void RemoveListeners()
    {
        IONotifyManager.RemoveListener(IONotifyType.OnMissionsUpdate, gameObject);
        IONotifyManager.RemoveListener(IONotifyType.OnMissionAward, gameObject);
    }

    public override void Appear()
    {
        ShowContent();
        UpdateInfo();
        GameSession.Instance.messager.mission.GetAllMissions();
    }

    private void Action_UpdateMissions(object data)
    {
        UpdateInfo();
    }

    /// <summary>
    /// The open missions: those not claimed whose mission before them is claimed.
    /// </summary>
    private void UpdateInfo()
    {
        List<MissionInfo> missions = ConfigContext.Instance.proxy.mission.GetNextMissions(GameSession.Instance.account.owner.endMissions);
        // Runs to the larger of the two counts: 3 missions and 5 rows fill rows 0-2 and hide rows
        // 3-4, while 5 missions and 3 rows add two new rows.
        for (int i = 0; i < missions.Count || i < items.Count; i++)
        {
            if (i >= missions.Count)
            {
                items[i].UnShow();
                continue;
            }
            MissionInfo info = missions[i];
            // Rows are only added here, never destroyed; hidden ones wait for a later redraw.
            if (i >= items.Count) items.Add(ZAssetController.Instance.ActivateAsset<IconLabelComponent>(itemParent));
            items[i].UpdateIcon(ZAssetController.Instance.GetSprite(info.spritePath));
            items[i].UpdateLabel(ZLanguageManager.GetPopupwin("Mission.Item", info.id, info.name, info.description));
            items[i].Show();
        }
    }

    public void Handler_Award(int id)
    {
        // The award notice that follows redraws the list through Action_UpdateMissions.
        GameSession.Instance.messager.mission.GetAward(id);
    }

    public void Handler_Close()
    {
        ZUIController.HidePanel<MissionPanel>();
        ZUIController.DisplayPanel<WorldPanel>();
    }
}
