/*
 * Shows a level number and keeps the callback given by UpdateInfo; both the open and close
 * handlers run that callback, when one is set, before closing the popup.
 */
using UnityEngine;
using UnityEngine.UI;
using ZStart.Core.Controller;

public class KingUpgradeWindow : GameWindow
{
    public Text tipLabel;
    public Image homeImage;
    public Text[] addLabels;
    private UnityEngine.Events.UnityAction callFun;

    public void Handler_OpenCorps()
    {
        if (callFun != null)
        {
            callFun.Invoke();
        }
        Alert.Close();
    }

    public void Handler_Close()
    {
        if (callFun != null)
        {
            callFun.Invoke();
        }
        Alert.Close();
    }

    public void UpdateInfo(int lv, UnityEngine.Events.UnityAction callback)
    {
        this.callFun = callback;
        tipLabel.text = lv + string.Empty;
    }

    
}
