/*
 * Shows a VIP purchase with its duration, description and price. On confirm it passes the stored
 * discount flag to the caller's callback, or closes the popup when there is no callback.
 */
using UnityEngine;
using UnityEngine.UI;
using ZStart.Core.Controller;
using ZStart.Core.Enum;
using ZStart.Core.Manager;

public class VIPBuyWindow : GameWindow
{
    public Text timeLabel;
    public Text descLabel;
    public IconLabelComponent costComp;
    private UnityEngine.Events.UnityAction<bool> sureCallFun;
    public bool discount;

    public void Handler_Sure()
    {
        if (sureCallFun != null)
        {
            // With a callback set, the popup is left open here.
            sureCallFun.Invoke(discount);
        }
        else
        {
            Alert.Close();
        }
    }

    public void Handler_Close()
    {
        Alert.Close();
    }

    public void UpdateInfo(string time, string desc, int cost, UnityEngine.Events.UnityAction<bool> sureback, bool dis = false)
    {
        this.timeLabel.text = time;
        this.descLabel.text = desc;
        this.sureCallFun = sureback;
        discount = dis;
        costComp.UpdateIcon(ZIconController.Instance.GetAttributeSprite(AttributeType.Rmb));
        // cost is scaled by 0.01 before display, so 600 shows as 6.
        costComp.UpdateLabel(cost*0.01f+string.Empty);
    }
}
