/*
 * Shows the sizes of the active and reserve corps and explains the bonuses behind them through
 * press-and-hold tooltips. Appear fills four count labels and hides the tooltip. It shows the four
 * VIP buttons, with that grade's sprite, only for a VIP grade above zero. All six buttons share
 * ButtonClickHandler. On press, it fills tipComp with a title and description chosen by which
 * button was pressed and moves the tip next to that button. On release, it hides the tip.
 */
using UnityEngine;
using System.Text;
using UnityEngine.UI;
using UnityEngine.Events;
using ZStart.Core.Util;
using ZStart.Core.Enum;
using ZStart.Core.Manager;
using ZStart.Core.Controller;
using SelneRo.IO.Enum;
using SelneRo.IO.Manager;
using SelneRo.IO.Model;


public class CommissionStructurePanel : GamePanel
{
    public Text activeLeaderLabel;
    public Text activeArmyLabel;
    public Text reserveLeaderLabel;
    public Text reserveArmyLabel;

    /// <summary>
    /// VIP预备兵提升
    /// </summary>
    public IconLabelButton vipReserveGrand;
    public IconLabelButton vipReserveSon;
    public IconLabelButton vipActiveSon;
    public IconLabelButton vipActiveGrand;
    /// <summary>
    /// The corps buttons are never hidden by Appear, and their tooltips draw on corps upgrade
    /// configs rather than VIP data.
    /// </summary>
    public IconButton corpsActiveSon;
    public IconButton corpsActiveGrand;

    /// <summary>
    /// A single tooltip, moved and refilled for whichever button is pressed.
    /// </summary>
    public IconLabelComponent tipComp;

    protected override void Init()
    {
        // Every button gets the same handler, which tells them apart by reference.
        vipReserveGrand.AddListener(ButtonClickHandler);
        vipReserveSon.AddListener(ButtonClickHandler);
        vipActiveSon.AddListener(ButtonClickHandler);
        vipActiveGrand.AddListener(ButtonClickHandler);
        corpsActiveSon.AddListener(ButtonClickHandler);
        corpsActiveGrand.AddListener(ButtonClickHandler);
    }

    public override void Appear()
    {
        RoleModel role = GameSession.Instance.account.owner;
        if (role.VIP > 0)
        {
            VIPInfo vipinfo = ConfigContext.Instance.GetVIPInfo(role.VIP);
            Sprite icon= ZAssetController.Instance.GetSprite(vipinfo.rightSprite);
            vipActiveSon.UpdateSprite(icon);
            vipActiveGrand.UpdateSprite(icon);
            vipReserveSon.UpdateSprite(icon);
            vipReserveGrand.UpdateSprite(icon);
            vipActiveSon.gameObject.SetActive(true);
            vipActiveGrand.gameObject.SetActive(true);
            vipReserveSon.gameObject.SetActive(true);
            vipReserveGrand.gameObject.SetActive(true);
        }
        else
        {
            vipActiveSon.gameObject.SetActive(false);
            vipActiveGrand.gameObject.SetActive(false);
            vipReserveSon.gameObject.SetActive(false);
            vipReserveGrand.gameObject.SetActive(false);
        }

        CorpsModel corps = role.corps;
        activeLeaderLabel.text = corps.activeMembers.Count + "";
        // Army labels come from grandson totals, while leader labels come from member counts.
        activeArmyLabel.text = corps.fightGrandsons + "";
        reserveLeaderLabel.text = corps.reserves.total + "";
        reserveArmyLabel.text = corps.reserves.grandsons + "";

        // Hides any tooltip still visible from the panel's last showing.
        tipComp.UnShow();
    }

    public void Handler_Close()
    {
        ZUIController.HidePanel<CommissionStructurePanel>();
    }

    private void ButtonClickHandler(Button button, bool press)
    {
        if (press)
        {
            tipComp.Show();
            RoleModel role = GameSession.Instance.account.owner;


            // Looked up on every press, including for the corps buttons and for grade 0.
            VIPInfo vipinfo = ConfigContext.Instance.GetVIPInfo(role.VIP);

            // The x and y of gradeRange are truncated to int and give the grades read as minModel
            // and maxModel, e.g. (2, 5) reads grades 2 and 5.
            Vector2 range = role.corps.gradeRange;
            CorpsUpModel minModel = ConfigContext.Instance.GetCorpsUp((int)range.x);
            CorpsUpModel maxModel = ConfigContext.Instance.GetCorpsUp((int)range.y);

            Vector2 localPos = Vector2.zero;
            StringBuilder sb = new StringBuilder();
            //对应军衔
          
            if (button == vipActiveGrand)
            {
                // Tooltip positions place active buttons at x -150 and reserve buttons at x 150.
                // Son buttons sit at y 90 and grandson buttons at y -125, and the corps buttons
                // reuse the active positions.
                localPos = new Vector2(-150, -125);
                tipComp.UpdateLabel(ZLanguageManager.GetPopupwin("VIP.Right.Label", role.VIP));
                sb.Append(ZLanguageManager.GetPopupwin("VIP.Right.Desc") + "\n");
                sb.Append(ZLanguageManager.GetPopupwin("VIP.Active.Grandson", vipinfo.activeGrandson));
            }
            else if (button == vipActiveSon)
            {
                localPos = new Vector2(-150, 90);
                tipComp.UpdateLabel(ZLanguageManager.GetPopupwin("VIP.Right.Label", role.VIP));
                sb.Append(ZLanguageManager.GetPopupwin("VIP.Right.Desc") + "\n");
                sb.Append(ZLanguageManager.GetPopupwin("VIP.Active.Son", vipinfo.activeSon));
            }
            else if (button == vipReserveGrand)
            {
                localPos = new Vector2(150, -125);
                tipComp.UpdateLabel(ZLanguageManager.GetPopupwin("VIP.Right.Label", role.VIP));
                sb.Append(ZLanguageManager.GetPopupwin("VIP.Right.Desc") + "\n");
                sb.Append(ZLanguageManager.GetPopupwin("VIP.Reserve.Grandson", vipinfo.reserveGrandson));
            }
            else if (button == vipReserveSon)
            {
                localPos = new Vector2(150, 90);
                tipComp.UpdateLabel(ZLanguageManager.GetPopupwin("VIP.Right.Label", role.VIP));
                sb.Append(ZLanguageManager.GetPopupwin("VIP.Right.Desc") + "\n");
                sb.Append(ZLanguageManager.GetPopupwin("VIP.Reserve.Son", vipinfo.reserveSon));
            }
            else if (button == corpsActiveSon)
            {
                localPos = new Vector2(-150, 90);
                // Corps tooltips have no grade to show, so the title receives a literal question
                // mark.
                tipComp.UpdateLabel(ZLanguageManager.GetPopupwin("Commission.Right.Label", "?"));
                sb.Append(ZLanguageManager.GetPopupwin("Commission.Right.Desc") + "\n");
                // Shows the Commission attribute at the lower and upper corps grades as a range.
                sb.Append(ZLanguageManager.GetPopupwin("Commission.Active.Son",
                    minModel.attribute.GetBasic(AttributeType.Commission), maxModel.attribute.GetBasic(AttributeType.Commission)) + "\n");
            }
            else if (button == corpsActiveGrand)
            {
                localPos = new Vector2(-150, -125);
                tipComp.UpdateLabel(ZLanguageManager.GetPopupwin("Commission.Right.Label", "?"));
                sb.Append(ZLanguageManager.GetPopupwin("Commission.Right.Desc") + "\n");
                // Shows the same kind of range using the SolidarityCorps attribute.
                sb.Append(ZLanguageManager.GetPopupwin("Commission.Active.Grandson",
              minModel.attribute.GetBasic(AttributeType.SolidarityCorps), maxModel.attribute.GetBasic(AttributeType.SolidarityCorps)) + "\n");

            }

            // A button matching no branch gets an empty description and a tooltip at the origin.
            tipComp.UpdateAddLabel(sb.ToString());
            tipComp.mTransform.anchoredPosition = localPos;
        }
        else
        {
            // Releasing any of the six buttons hides the tooltip.
            tipComp.UnShow();
        }
    }
}
