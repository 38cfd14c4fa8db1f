/*
 * Shows which corps members strengthening would activate or upgrade, and offers a gem purchase,
 * the store, or sharing. Init wires the three buttons and an OnRoleStrongest listener. Appear
 * hides all three buttons and requests the cost, and the cost that comes back drives UpdateInfo,
 * which decides which button appears. A positive cost lists the members and shows either the buy
 * button or the store button, depending on the player's gems. Zero or less shows the share button
 * and the corps' total attack.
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

public class StrongerTipWindow : GameWindow
{
    public Text contentLabel;
    public Text tipLabel;
    public Text upLabel;
    public Button strongerButton;
    public Button strongestButton;
    public Button shareButton;
    public IconLabelComponent gemComp;

    protected override void Init()
    {
        strongerButton.onClick.AddListener(StrongerHandle);
        strongestButton.onClick.AddListener(StrongestHandle);
        shareButton.onClick.AddListener(ShareHandle);
        IONotifyManager.AddListener(IONotifyType.OnRoleStrongest, gameObject, Action_StrongestCost);
    }

    public override void Appear()
    {
        GameSession.Instance.messager.corps.GetStrongestCost();
        // The buttons stay hidden until the cost notification arrives and UpdateInfo picks one.
        shareButton.gameObject.SetActive(false);
        strongestButton.gameObject.SetActive(false);
        strongerButton.gameObject.SetActive(false);
    }

    private void StrongerHandle()
    {
        GameSession.Instance.messager.corps.TryStronger();
    }

    private void ShareHandle()
    {
        IONotifyManager.SendNotify(SelneRo.IO.Enum.IONotifyType.ShareGame, null);
    }

    private void StrongestHandle()
    {
        ZUIController.DisplayPanel<StorePanel>();
        Alert.Close();
    }

    public void Handler_Close()
    {
        Alert.Close();
    }

    private void Action_StrongestCost(object data)
    {
        GameSession.Instance.messager.role.GetRoleInfo();
        // The notification payload must be a boxed int; any other type fails this cast.
        int cost = (int)data;
        UpdateInfo(cost);
    }

    private void UpdateInfo(int cost)
    {
        RoleModel role = GameSession.Instance.account.owner;
        CorpsModel corps = role.corps;
        // Capacity is the slot count for the player's grade plus the VIP bonus, so 5 slots and a
        // VIP addSlot of 2 give 7.
        BuildAttributeModel homeAtt = ConfigContext.Instance.proxy.homeCity.GetUpAttributeByGrade(role.grade);
        int capacity = (int)homeAtt.attribute.GetBasic(AttributeType.Slot);
        if (role.VIP > 0)
        {
            VIPInfo vipInfo = ConfigContext.Instance.GetVIPInfo(role.VIP);
            capacity += vipInfo.addSlot;
        }
        string content = string.Empty;
        List<CorpsMemberModel> allIn = new List<CorpsMemberModel>();
        List<CorpsMemberModel> allIs = corps.activeMembers;
        List<CorpsMemberModel> alls = corps.reserves.collections;
        allIn.AddRange(allIs);
        // Free slots are clamped between zero and the reserve count. With capacity 7, 5 active
        // members and 4 reserves, the first 2 reserves are listed as activated and added to allIn.
        int active = capacity - allIs.Count;
        if (active < 0) { active = 0; }
        if (active > alls.Count) { active = alls.Count; }
        for (int i = 0; i < active; i++)
        {
            content += ZLanguageManager.GetPopupwin("Corps.Stronger.Active", alls[i].name)+"\n";
            allIn.Add(alls[i]);
        }
        bool hasUp = false;
        if (cost > 0)
        {
            hasUp = true;
        }
        
        if (hasUp)
        {
            shareButton.gameObject.SetActive(false);
            
            // A cost above the gem balance shows the store button; otherwise the direct strengthen
            // button is shown.
            if (cost > role.gem.basic)
            {
                tipLabel.text = ZLanguageManager.GetPopupwin("Corps.Stronger.NoGem");
                strongestButton.gameObject.SetActive(true);
                strongerButton.gameObject.SetActive(false);
            }
            else
            {
                tipLabel.text = ZLanguageManager.GetPopupwin("Corps.Stronger.Gem");
                strongestButton.gameObject.SetActive(false);
                strongerButton.gameObject.SetActive(true);
            }
            upLabel.text = ZLanguageManager.GetPopupwin("Corps.Stronger.Space");
            // Checks every active member plus the newly activated reserves, and lists those that
            // LogicUtil reports as upgradable.
            for (int i = 0; i < allIn.Count; i++)
            {
                bool up = LogicUtil.IsCorpsMemberUp(allIn[i]);
                if (up)
                {
                    content += ZLanguageManager.GetPopupwin("Corps.Stronger.Up", allIn[i].name) + "\n";
                }
            }
            contentLabel.text = content;
        }
        else
        {
            shareButton.gameObject.SetActive(true);
            strongestButton.gameObject.SetActive(false);
            strongerButton.gameObject.SetActive(false);
            tipLabel.text = string.Empty;
            upLabel.text = ZLanguageManager.GetPopupwin("Corps.Stronger.Max", corps.mine.totalAttack);
            contentLabel.text = string.Empty;
        }
        // A cost of exactly 1 shows "0"; every other cost shows corps.strongestCost rather than
        // the cost passed in.
        if (cost == 1)
        {
            gemComp.UpdateInfo(ZIconController.Instance.GetAttributeSprite(AttributeType.Gem), "0");
        }
        else
        {
            gemComp.UpdateInfo(ZIconController.Instance.GetAttributeSprite(AttributeType.Gem), corps.strongestCost + string.Empty);
        }

        // Resizes the content label to its preferred text size so the whole listing fits.
        float leafW = contentLabel.preferredWidth;
        float leafH = contentLabel.preferredHeight;
        contentLabel.rectTransform.sizeDelta = new Vector2(leafW, leafH);
    }

}
