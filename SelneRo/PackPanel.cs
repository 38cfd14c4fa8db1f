/*
 * Shows each prop the role holds as an icon-and-label row, reusing rows across redraws. It draws
 * at once from the pack, then asks the prop messager for all props. The full and partial prop
 * update notices, heard only while the panel is enabled, redraw it.
 */
using System.Collections.Generic;
using UnityEngine;
using SelneRo.IO.Enum;
using SelneRo.IO.Manager;
using ZStart.Core.Controller;
using ZStart.Core.Manager;
using ZStart.Core.Model;

/// <summary>
/// The pack: the props the role holds, each with its icon, name and number.
/// </summary>
public class PackPanel : GamePanel
{
    public RectTransform itemParent;

    private readonly List<IconLabelComponent> items = new List<IconLabelComponent>();

    public override void AddListeners()
    {
        IONotifyManager.AddListener(IONotifyType.OnAllPropsUpdate, gameObject, Action_UpdateProps);
        IONotifyManager.AddListener(IONotifyType.OnPropsUpdate, gameObject, Action_UpdateProps);
    }

    public override void RemoveListeners()
    {
        IONotifyManager.RemoveListener(IONotifyType.OnAllPropsUpdate, gameObject);
        IONotifyManager.RemoveListener(IONotifyType.OnPropsUpdate, gameObject);
    }

    public override void Appear()
    {
        ShowContent();
        UpdateInfo();
        GameSession.Instance.messager.prop.GetAllProps();
    }

    private void Action_UpdateProps(object data)
    {
        UpdateInfo();
    }

    private void UpdateInfo()
    {
        List<PropBaseModel> props = GameSession.Instance.account.owner.pack.allProps;
        for (int i = 0; i < props.Count; i++)
        {
            PropBaseModel prop = props[i];
            // A prop with no templet yet gets its attributes from the config by its ID before its
            // sprite and name are read.
            if (prop.templet < 1) prop.UpdateInfo(ConfigContext.Instance.GetPropAttribute(prop.ID));
            if (i >= items.Count) items.Add(ZAssetController.Instance.ActivateAsset<IconLabelComponent>(itemParent));
            items[i].UpdateIcon(ZAssetController.Instance.GetSprite(prop.spritePath));
            items[i].UpdateLabel(ZLanguageManager.GetPopupwin("Pack.Item", prop.name, prop.number));
            items[i].Show();
        }
        // Rows past the prop count are hidden, not removed: 2 props after 4 rows leaves rows 2 and
        // 3 hidden for reuse.
        for (int i = props.Count; i < items.Count; i++) items[i].UnShow();
    }

    public void Handler_Close()
    {
        ZUIController.HidePanel<PackPanel>();
        ZUIController.DisplayPanel<WorldPanel>();
    }
}
