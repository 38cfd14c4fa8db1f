/*
 * Shows a randomly picked advertising image from the config proxy. Closing it hides the world
 * panel, shows the commission panel and closes the alert.
 */
using UnityEngine;
using UnityEngine.UI;
using ZStart.Core;
using ZStart.Core.Controller;
using ZStart.Core.Enum;
using ZStart.Core.Manager;
using ZStart.Core.Model;
using SelneRo.IO.Manager;
using SelneRo.IO.Model;
using SelneRo.IO.Enum;
using SelneRo.IO.Util;

public class ActivityWindow : GameWindow
{
    #region

    public Image image;

    #endregion

    #region handler

    public void Handler_Close()
    {
        ZUIController.HidePanel<WorldPanel>();
        ZUIController.DisplayPanel<CommissionPanel>();
        Alert.Close();
    }

    #endregion

    #region override

    public override void Appear()
    {
        // Hides the main menus first, then loads the sprite from the path of the ad image the
        // proxy picks.
        IONotifyManager.SendNotify(IONotifyType.OnShowMenus, false);

        ADImageInfo info = ConfigContext.Instance.proxy.randomADImage;

        image.sprite = ZAssetController.Instance.GetSprite(info.path);
    }

    #endregion
}
