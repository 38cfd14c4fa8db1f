/*
 * Serves as a reusable confirm dialog. One of three UpdateInfo overloads fills the title and text
 * and stores the callbacks and a parameter. The Sure and Close buttons then call the stored
 * callback with that parameter, or just close the alert when no callback is set. Each overload
 * overwrites both callbacks and the parameter, so nothing carries over from an earlier use.
 */
using UnityEngine;
using UnityEngine.UI;
using SelneRo.Fight.Model;
using ZStart.Core;
using ZStart.Core.Enum;
using ZStart.Core.Controller;
using UnityEngine.Events;
using ZStart.Core.Manager;
using SelneRo.IO.Manager;
using SelneRo.IO.Enum;

/// <summary>
/// 物品确认窗口
/// 
/// 日期：2016.12.20
/// </summary>
public class AlertTipWindow : GameWindow
{
    #region

    public Text titleLabel;

    public Text descLabel;

    public IconLabelComponent costComp;

    private UnityEngine.Events.UnityAction<object> sureCallFun;

    private UnityEngine.Events.UnityAction<object> cancelCallFun;

    public object param;

    #endregion

    #region handler

    public void Handler_Sure()
    {
        if (sureCallFun != null)
        {
            // With a callback set, closing is left to that callback; the dialog stays open unless
            // it closes itself.
            sureCallFun(param);
        }
        else 
        {
            Alert.Close();
        }
    }

    public void Handler_Close()
    {
        if (cancelCallFun != null)
        {
            cancelCallFun(param);
        }
        else 
        {
            Alert.Close();
        }
    }

    #endregion

    /// <summary>
    /// 更新窗口信息
    /// </summary>
    public void UpdateInfo(string title, string desc, AttributeType type, int cost, UnityAction<object> sureback, object data)
    {
        // The cost form shows the attribute icon next to the amount, e.g. cost 50 displays "50".
        // It also clears the cancel callback, so Close simply closes the alert.
        Sprite sp = ZIconController.Instance.GetAttributeSprite(type);

        costComp.UpdateIcon(sp);
        costComp.UpdateLabel(cost + string.Empty);
        costComp.Show();
        titleLabel.text = title;
        descLabel.text = desc;

        sureCallFun = sureback;
        cancelCallFun = null;
        param = data;
    }

    public void UpdateInfo(string title, string desc, UnityAction<object> sureback, UnityAction<object> closeback = null, object data = null)
    {
        // Without a cost the cost row is hidden; closeback and data are optional and default to
        // null.
        costComp.UnShow();
        titleLabel.text = title;
        descLabel.text = desc;

        sureCallFun = sureback;
        cancelCallFun = closeback;
        param = data;
    }

    public void UpdateInfo(string title, string desc)
    {
        // The plain form clears every callback, so both buttons only close the alert.
        costComp.UnShow();
        titleLabel.text = title;
        descLabel.text = desc;

        sureCallFun = null;
        cancelCallFun = null;
        param = null;
    }

}
