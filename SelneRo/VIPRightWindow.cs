/*
 * Shows a title, a number text and up to three benefit rows: a VIP income row when vip is
 * positive, and minimum and maximum corps rows when their models are given. Each row is filled and
 * shown, or hidden when its value is missing. The son flag picks whether the corps rows read
 * branch attack or corps attack. The VIP and corps right handlers do nothing.
 */
using UnityEngine;
using UnityEngine.UI;
using ZStart.Core.Controller;
using ZStart.Core.Enum;
using ZStart.Core.Manager;
using ZStart.Core.Model;

public class VIPRightWindow : GameWindow
{
    public Text titleLabel;
    public Text numberLabel;
    public IconLabelComponent vipRightComp;
    public IconLabelComponent minCorpsComp;
    public IconLabelComponent maxCorpsComp;

    public Image vipImage;
    public Image corpsImage;

    public void Handler_VIPRight()
    {
    }

    public void Handler_CorpsRight()
    {

    }

    public void Handler_Close()
    {
        Alert.Close();
    }

    public void UpdateInfo(string title, string tip, float vip, string vipSp, CorpsUpModel min, CorpsUpModel max, bool son)
    {
        titleLabel.text = title;
        numberLabel.text = tip;
        // Zero or negative vip hides this row, so a caller passing 0 shows only the corps rows.
        if (vip > 0)
        {
            vipRightComp.UpdateAddLabel(ZLanguageManager.GetPopupwin("VIP.Right.Tip"));
            vipRightComp.UpdateIcon(ZAssetController.Instance.GetSprite(vipSp));
            vipRightComp.UpdateLabel(ZLanguageManager.GetPopupwin("VIP.Right.Income", vip));
            vipRightComp.Show();
        }
        else
        {
            vipRightComp.UnShow();
        }
        if (min != null)
        {
            minCorpsComp.UpdateAddLabel(ZLanguageManager.GetPopupwin("VIP.Corps.Min"));
            minCorpsComp.UpdateIcon(ZAssetController.Instance.GetSprite(min.spritePath));
            // son selects Branch_Atk and otherwise Corps_Atk, and both are formatted through the
            // same income text.
            if (son)
            {
                minCorpsComp.UpdateLabel(ZLanguageManager.GetPopupwin("VIP.Right.Income", min.attribute.GetBasic(AttributeType.Branch_Atk)));
            }
            else
            {
                minCorpsComp.UpdateLabel(ZLanguageManager.GetPopupwin("VIP.Right.Income", min.attribute.GetBasic(AttributeType.Corps_Atk)));
            }
            minCorpsComp.Show();
        }
        else
        {
            minCorpsComp.UnShow();
        }
        // Built the same way as the minimum row, from the max model.
        if (max != null)
        {
            maxCorpsComp.UpdateAddLabel(ZLanguageManager.GetPopupwin("VIP.Corps.Max"));
            maxCorpsComp.UpdateIcon(ZAssetController.Instance.GetSprite(max.spritePath));
            if (son)
            {
                maxCorpsComp.UpdateLabel(ZLanguageManager.GetPopupwin("VIP.Right.Income", max.attribute.GetBasic(AttributeType.Branch_Atk)));
            }
            else
            {
                maxCorpsComp.UpdateLabel(ZLanguageManager.GetPopupwin("VIP.Right.Income", max.attribute.GetBasic(AttributeType.Corps_Atk)));
            }
            maxCorpsComp.Show();
        }
        else
        {
            maxCorpsComp.UnShow();
        }
    }
}
