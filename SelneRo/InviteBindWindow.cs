/*
 * Shows the player's invite code, invite counts and gem rewards, and lets the player enter a code
 * to bind or redeem. Appear registers four notification listeners and requests role data; Clear
 * removes the same four. Button handlers send requests through the session messager, and
 * notification callbacks refresh labels, hide the bind box or send gem resource entries placed at
 * the new-award icon. The layout group is toggled across frames so it lays out its children again
 * after the content changes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using SelneRo.IO.Enum;
using SelneRo.IO.Manager;
using SelneRo.IO.Model;
using ZStart.Core.Controller;
using ZStart.Core.Enum;
using ZStart.Core.Manager;

public class InviteBindWindow : GameWindow
{

    public InputField codeInput;
    public IconLabelComponent bindComp;
    public IconLabelComponent invateComp;
    public Text codeLabel;
    public Text allMemberLabel;
    public Text newMemberLabel;
    public IconLabelComponent allAwardComp;
    public IconLabelComponent newAwardComp;

    public GameObject bindBox;
    public GameObject awardButton;
    public LayoutGroup layoutGroup;

    public override void Appear()
    {
        base.Appear();
        // Listeners are keyed by this gameObject, which is what Clear passes to remove them.
        IONotifyManager.AddListener(IONotifyType.OnBindAward, gameObject, Action_BindCode);
        IONotifyManager.AddListener(IONotifyType.OnGiftAward, gameObject, Action_GiftCode);
        IONotifyManager.AddListener(IONotifyType.OnCorpsInviteAward, gameObject, Action_InviteAward);
        IONotifyManager.AddListener(IONotifyType.OnRoleUpdate, gameObject, Action_UpdateResource);
        GameSession.Instance.messager.role.GetRoleInfo();
        // Fills the labels now from the cached owner data; Action_UpdateResource reruns this on
        // every OnRoleUpdate notification.
        UpdateInfo();
        StartCoroutine(LayoutDelay());
    }

    public override void Clear()
    {
        IONotifyManager.RemoveListener(IONotifyType.OnBindAward, gameObject);
        IONotifyManager.RemoveListener(IONotifyType.OnGiftAward, gameObject);
        IONotifyManager.RemoveListener(IONotifyType.OnCorpsInviteAward, gameObject);
        IONotifyManager.RemoveListener(IONotifyType.OnRoleUpdate, gameObject);
    }

    /// <summary>
    /// Enables the group, waits a frame, disables it, waits another frame and enables it again,
    /// which makes it lay out its children once more.
    /// </summary>
    private System.Collections.IEnumerator LayoutDelay()
    {
        layoutGroup.enabled = true;
        yield return 1;
        layoutGroup.enabled = false;
        yield return null;
        layoutGroup.enabled = true;
    }

    public void Handler_Close()
    {
        Alert.Close();
    }

    public void Handler_Share()
    {
        IONotifyManager.SendNotify(SelneRo.IO.Enum.IONotifyType.ShareGame, null);
    }

    public void Handler_BindSure()
    {
        string code = codeInput.text;
        // Input longer than five characters counts as a gift code and anything shorter as an
        // invite code, so "ABC123" goes to GetGifts while "A1B2C" and an empty input go to
        // TryBandCode.
        if (code.Length > 5)
        {
            GameSession.Instance.messager.corps.GetGifts(code);
        }
        else
        {
            GameSession.Instance.messager.corps.TryBandCode(code);
        }
    }

    public void Handler_InviteAward()
    {
        // Matches the award button's visibility rule in UpdateInfo.
        if (GameSession.Instance.account.owner.newInviters > 0)
        {
            GameSession.Instance.messager.corps.GetInvitedReward();
        }
    }

    public void UpdateInfo()
    {
        RoleModel owner = GameSession.Instance.account.owner;
        string awardstr = ConfigContext.Instance.GetConfigItem(GameConfigEnum.Corps_Code_Award);
        Sprite sprite = ZIconController.Instance.GetAttributeSprite(AttributeType.Gem);
        bindComp.UpdateInfo(sprite, awardstr);
        codeLabel.text = GameSession.Instance.account.owner.myCode;
        // Throws if the config value is not an integer; this per-invite award feeds both
        // invateComp and the pending total.
        int award = int.Parse(ConfigContext.Instance.GetConfigItem(GameConfigEnum.Corps_Commission_Player));
        invateComp.UpdateInfo(sprite, award+string.Empty);
        allMemberLabel.text = owner.allInviters + string.Empty;
        newMemberLabel.text = owner.newInviters + string.Empty;
        allAwardComp.UpdateInfo(sprite, string.Empty + owner.hadAward);
        // Pending reward is new inviters times the per-invite award, so 3 new inviters at 20 gems
        // each shows 60.
        newAwardComp.UpdateInfo(sprite, string.Empty + owner.newInviters * award);
        // A positive parent marks the player as already bound, so the code entry box is hidden.
        if (owner.parent > 0)
        {
            bindBox.SetActive(false);
        }
        else
        {
            bindBox.SetActive(true);
        }
        layoutGroup.useGUILayout = true;
        if (owner.newInviters > 0)
        {
            awardButton.SetActive(true);
        }
        else
        {
            awardButton.SetActive(false);
        }
    }

    private void Action_UpdateResource(object data)
    {
        UpdateInfo();
    }

    private void Action_InviteAward(object data)
    {
        List<ResourceInfo> collection = new List<ResourceInfo>();
        ResourceInfo info = new ResourceInfo();
        info.type = AttributeType.Gem;
        info.worldPosition = newAwardComp.iconSprite.transform.position;
        collection.Add(info);
        IONotifyManager.SendNotify(SelneRo.IO.Enum.IONotifyType.OnResourceUpdate, collection);
    }

    private void Action_GiftCode(object data)
    {
        // Sends a null payload, and data is formatted into the gift tip text.
        IONotifyManager.SendNotify(SelneRo.IO.Enum.IONotifyType.OnResourceUpdate, null);
        Alert.ShowTip(ZLanguageManager.GetPopupwin("Gift.Award.Tip", data));
    }

    private void Action_BindCode(object data)
    {
        // Clears the loading state before the check, so loading ends whether or not the binding
        // shows up in parent.
        ZLoadingController.Instance.loading = false;
        if (GameSession.Instance.account.owner.parent > 0)
        {
            List<ResourceInfo> collection = new List<ResourceInfo>();
            ResourceInfo info = new ResourceInfo();
            info.type = AttributeType.Gem;
            info.worldPosition = newAwardComp.iconSprite.transform.position;
            collection.Add(info);
            IONotifyManager.SendNotify(SelneRo.IO.Enum.IONotifyType.OnResourceUpdate, collection);
            StartCoroutine(BindDelay());
        }
    }

    /// <summary>
    /// Waits a frame before hiding the bind box, then repeats the enable, disable, enable toggle
    /// from LayoutDelay so the layout reflows without the box.
    /// </summary>
    private System.Collections.IEnumerator BindDelay()
    {
        yield return null;
        bindBox.SetActive(false);
        yield return null;
        layoutGroup.enabled = true;
        yield return 1;
        layoutGroup.enabled = false;
        yield return null;
        layoutGroup.enabled = true;
    }
}
