/*
 * Fills the home-city panel with bonuses, head, VIP, grade and troop figures, taken either from
 * the local role's territory or from the cached record of the player whose ID is in windowInfo.id.
 * Appear picks the source. When another player is not cached, it requests them, and
 * Action_UpdateRoles finishes the job on OnRolesUpdate: it folds that player's node bonuses into
 * their attributes through the two GetAddAttribute overloads, then draws. Icons are set once in
 * Init and only labels change on each view. The tip handlers open a skill-template window through
 * ShowTip.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using ZStart.Core.Controller;
using SelneRo.IO.Model;
using ZStart.Core.Enum;
using SelneRo.IO.Manager;
using SelneRo.IO.Enum;
using ZStart.Core.Manager;
using ZStart.Core.Model;
using SelneRo.Fight.Enum;
using SelneRo.Fight.Manager;

/// <summary>
/// Home-city view of a player's territory bonuses, either for the local role or for another player,
/// with a send-gift button for other players.
/// </summary>
public class HomeCityPanel : GamePanel
{
    public Text titleLabel;
    public Image headImage;
    public Text nameLabel;
    public Text gradeLabel;
    public Text attackLabel;
    public Text corpsLabel;
    public Text corpsAttackLabel;
    public IconLabelComponent vipComp;
    public IconLabelComponent hpComp;
    public IconLabelComponent defenceComp;
    /// <summary>
    /// Each race component carries its own race, which picks both its icon in Init and its figure
    /// in the two UpdateInfo overloads.
    /// </summary>
    public IconLabelComponent[] raceComps;
    /// <summary>
    /// Each block component carries the attribute type it shows, and that one type picks both its
    /// icon and its value.
    /// </summary>
    public IconLabelComponent[] blockComps;
    public GameObject sendGiftButton;

    protected override void Init()
    {
        // Icons depend only on each component's fixed type or race, so they are set once here;
        // only the labels change when the panel reappears.
        for (int i = 0; i < blockComps.Length; i++)
        {
            blockComps[i].UpdateIcon(ZIconController.Instance.GetAttributeSprite(blockComps[i].type));
        }
        for (int i = 0; i < raceComps.Length; i++)
        {
            raceComps[i].UpdateIcon(ZIconController.Instance.GetAttributeSprite(raceComps[i].race, ZStart.Core.Enum.AttributeType.RaceAttack));
        }

        hpComp.UpdateIcon(ZIconController.Instance.GetAttributeSprite(ZStart.Core.Enum.AttributeType.BasicHp));
        defenceComp.UpdateIcon(ZIconController.Instance.GetAttributeSprite(ZStart.Core.Enum.AttributeType.BasicDefence));

        // The button is found on a GameObject so that the same object can also be shown or hidden
        // with SetActive.
        sendGiftButton.GetComponent<Button>().onClick.AddListener(Handler_SendGift);
    }

    public override void AddListeners()
    {
        IONotifyManager.AddListener(IONotifyType.OnRolesUpdate, gameObject, Action_UpdateRoles);
    }

    public override void RemoveListeners()
    {
        IONotifyManager.RemoveListener(IONotifyType.OnRolesUpdate, gameObject);
    }

    public override void Appear()
    {
        IONotifyManager.SendNotify(IONotifyType.OnShowMenus, false);

        RoleModel role = GameSession.Instance.account.owner;
        // The local role reads live territory data; other players are read from the social cache,
        // and if they are missing there, a fetch is requested whose reply arrives through
        // UpdateFighterInfo.
        if (windowInfo.id == role.ID)
        {
            UpdateInfo();
            sendGiftButton.SetActive(false);
            titleLabel.text = ZLanguageManager.GetPopupwin("World.Home.City");
        }
        else
        {
            // The head is looked up by ID, so the title can be set before the player record is
            // known.
            ZIconController.HeadInfo head = ComponentUtil.GetHead(windowInfo.id.ToString());
            PlayerModel info = role.socity.GetPlayer(windowInfo.id);
            titleLabel.text = ZLanguageManager.GetPopupwin("World.Home.Other", head.name);
            if (info != null)
            {
                // A gift can be sent only to a player with isGame set who is not already in
                // giftMembers.
                if (info.isGame && !role.giftMembers.Contains(windowInfo.id))
                {
                    sendGiftButton.SetActive(true);
                }
                else
                {
                    sendGiftButton.SetActive(false);
                }

                UpdateInfo(info);
                
            }
            else
            {
                // Until the reply arrives, the labels and the gift button keep whatever the panel
                // showed last; the reply comes back as OnRolesUpdate.
                GameSession.Instance.messager.role.GetOtherRole(new long[] { windowInfo.id });
            }
        }
    }

    /// <summary>
    /// Runs on every OnRolesUpdate and re-reads the shown player from the social cache, doing
    /// nothing if that player is still missing. Node bonuses are folded in only here, not on
    /// Appear's cached path.
    /// </summary>
    private void Action_UpdateRoles(object data)
    {
        RoleModel role = GameSession.Instance.account.owner;
        PlayerModel info = role.socity.GetPlayer(windowInfo.id);
        if (info == null) return;
        // Node bonuses are added into the player's attributes once, and then the node list is
        // cleared so a later notify cannot add the same nodes a second time.
        if (info.nodes != null && info.nodes.Count > 0)
        {
            // Each call sums one bonus over every node ID in the list; the percent and base stats
            // go through the rounding overload, and race attacks go through the float overload.
            info.AddAttribute(AttributeType.VortexPercent, GetAddAttribute(AttributeType.VortexPercent, info.nodes));
            info.AddAttribute(AttributeType.IcePercent, GetAddAttribute(AttributeType.IcePercent, info.nodes));
            info.AddAttribute(AttributeType.SnowPercent, GetAddAttribute(AttributeType.SnowPercent, info.nodes));
            info.AddAttribute(AttributeType.TrapPercent, GetAddAttribute(AttributeType.TrapPercent, info.nodes));
            info.AddAttribute(AttributeType.BasicHp, GetAddAttribute(AttributeType.BasicHp, info.nodes));
            info.AddAttribute(AttributeType.BasicDefence, GetAddAttribute(AttributeType.BasicDefence, info.nodes));
            info.AddRaceAttack(ActorRaceType.Animal, GetAddAttribute(ActorRaceType.Animal, info.nodes));
            info.AddRaceAttack(ActorRaceType.Human, GetAddAttribute(ActorRaceType.Human, info.nodes));
            info.AddRaceAttack(ActorRaceType.Insect, GetAddAttribute(ActorRaceType.Insect, info.nodes));
            info.AddRaceAttack(ActorRaceType.Plant, GetAddAttribute(ActorRaceType.Plant, info.nodes));
            info.AddRaceAttack(ActorRaceType.Box, GetAddAttribute(ActorRaceType.Box, info.nodes));
            info.nodes.Clear();
        }
        // This is the same gift rule as in Appear, applied again because Appear leaves the button
        // untouched when it has to request the player.
        if (info.isGame && !role.giftMembers.Contains(info.ID))
        {
            sendGiftButton.SetActive(true);
        }
        else
        {
            sendGiftButton.SetActive(false);
        }
        UpdateInfo(info);
    }

    public void Handler_Close()
    {
        // If the social panel is still open, closing returns there; otherwise the world panel is
        // displayed before this panel hides.
        if (!ZUIController.HasPanelWaken<SocityPanel>())
        {
            ZUIController.DisplayPanel<WorldPanel>();
        }
        ZUIController.HidePanel<HomeCityPanel>();
        ActionNotifyManager<bool>.ExcuteNotify(ActionNoticeType.EditorBehaviour, true);
    }

    public void Handler_IceTip()
    {
        ShowTip(AttributeType.IcePercent);
    }

    public void Handler_TrapTip()
    {
        ShowTip(AttributeType.TrapPercent);
    }

    public void Handler_SnowTip()
    {
        ShowTip(AttributeType.SnowPercent);
    }

    public void Handler_CreamTip()
    {
        ShowTip(AttributeType.VortexPercent);
    }

    public void Handler_SendGift()
    {
        ContactInfo info = new ContactInfo();
        info.uid = windowInfo.id.ToString();
        if(windowInfo.param1!=null)
        info.relation = windowInfo.param1.ToString();
        // The recipient is stored as a contact before the gift is sent; the relation is filled in
        // only when param1 is set.
        GameSession.Instance.cookie.TryAddContact(info);
        GameSession.Instance.messager.corps.TrySendGift(windowInfo.id);
        // Hiding the button after the request stops a second gift from this view; reopening the
        // panel checks giftMembers again.
        sendGiftButton.SetActive(false);
    }

    public void Handler_Invite()
    {

    }

    /// <summary>
    /// Sums the RaceAttack bonus of nodes whose buffer race matches; node IDs with no config entry
    /// are skipped.
    /// </summary>
    public float GetAddAttribute(ActorRaceType race, List<int> nodes)
    {
        // The sum is returned unrounded; for example, nodes giving 1.5 and 2 Animal attack return
        // 3.5.
        float num = 0;
        for (int i = 0; i < nodes.Count; i++)
        {
            WorldNodeModel node = ConfigContext.Instance.proxy.world.GetNode(nodes[i]);
            if (node != null)
            {
                ActorRaceType node_race = node.GetBufferRace();
                // A node counts only when its buffer race matches and its affect carries
                // RaceAttack, so a node of another race adds nothing even if it has RaceAttack.
                if (race == node_race && node.affect.HasAttribute(AttributeType.RaceAttack))
                {
                    num += node.affect.GetBasic(AttributeType.RaceAttack);
                }
            }
        }
        return num;
    }

    /// <summary>
    /// Adds up the fractional bonuses and rounds only once at the end, so 0.4 + 0.4 gives 1 and not
    /// 0.
    /// </summary>
    public int GetAddAttribute(AttributeType type, List<int> nodes)
    {
        float num = 0;
        for (int i = 0; i < nodes.Count; i++)
        {
            WorldNodeModel node = ConfigContext.Instance.proxy.world.GetNode(nodes[i]);
            if (node != null && node.affect.HasAttribute(type))
            {
                num += node.affect.GetBasic(type);
            }
        }
        // Halfway sums round to the even integer, so 2.5 returns 2 and 3.5 returns 4.
        return Mathf.RoundToInt(num);
    }

    private void ShowTip(AttributeType type)
    {
        int tempID = ConfigContext.Instance.proxy.popMap.GetSkillTemplete(type);
        // Attributes without a skill template have no tip to show.
        if (tempID < 1) return;

        // The total always comes from the local role's territory, whichever player the panel is
        // showing, and it is passed to the window as text.
        int total = GameSession.Instance.account.owner.territory.GetAddAttribute(type);

        SkillModel model = ConfigContext.Instance.GetSkillInfo(tempID);
        OwnNodeWindow win = Alert.ShowWindow<OwnNodeWindow>();
        win.UpdateInfo(model.name, type, total + "", string.Empty, model.description);
    }

    #region Data

    /// <summary>
    /// On the local-role path, every figure is computed from the role's territory, corps and
    /// config, not from a PlayerModel.
    /// </summary>
    private void UpdateInfo()
    {
        RoleModel role = GameSession.Instance.account.owner;

        TerritoryModel territory = role.territory;
        for (int i = 0; i < blockComps.Length; i++)
        {
            blockComps[i].UpdateLabel(territory.GetAddAttribute(blockComps[i].type) + string.Empty);
        }
        for (int i = 0; i < raceComps.Length; i++)
        {
            raceComps[i].UpdateLabel(territory.GetAddAttribute(raceComps[i].race, ZStart.Core.Enum.AttributeType.RaceAttack) + string.Empty);
        }

        hpComp.UpdateLabel(territory.GetAddAttribute(ZStart.Core.Enum.AttributeType.BasicHp) + string.Empty);
        defenceComp.UpdateLabel(territory.GetAddAttribute(ZStart.Core.Enum.AttributeType.BasicDefence) + string.Empty);

        // The head picture comes from the home-city config for the role's grade, not from a head
        // lookup as it does for other players.
        BuildAttributeModel bam = ConfigContext.Instance.proxy.homeCity.GetUpAttributeByGrade(role.grade);
        headImage.sprite = ZAssetController.Instance.GetSprite(bam.spritePath);
        VIPInfo vip = ConfigContext.Instance.GetVIPInfo(role.VIP);
        vipComp.UpdateIcon(ZAssetController.Instance.GetSprite(vip.vipSprite));
        vipComp.UpdateLabel(ZLanguageManager.GetPopupwin("Home.Label.VIP"));

        nameLabel.text = role.name;
        gradeLabel.text = ZLanguageManager.GetPopupwin("Home.Label.Grade", role.grade);
        // The troop count adds active members and reserves; for example, 5 active plus 3 in
        // reserve shows 8.
        corpsLabel.text = ZLanguageManager.GetPopupwin("Home.Label.Fighter", role.corps.activeMembers.Count + role.corps.reserves.total);
        corpsAttackLabel.text = ZLanguageManager.GetPopupwin("Home.Corps.Attack", role.corps.mine.childAttack);
        // Here the leader's attack is read directly, while the other-player path derives it by
        // subtraction.
        attackLabel.text = ZLanguageManager.GetPopupwin("Home.King.Attack", role.corps.mine.leaderAttack);
    }

    private void UpdateInfo(PlayerModel info)
    {
        // A null player leaves every label as it was.
        if (info == null) return;
        for (int i = 0; i < blockComps.Length; i++)
        {
            // Block figures come straight from the player's attributes, which include any node
            // bonuses already merged by Action_UpdateRoles.
            blockComps[i].UpdateLabel(info.attributes.GetBasic(blockComps[i].type) + string.Empty);
        }
        for (int i = 0; i < raceComps.Length; i++)
        {
            raceComps[i].UpdateLabel(info.GetRaceAttack(raceComps[i].race) + string.Empty);
        }

        hpComp.UpdateLabel(info.attributes.GetBasic(ZStart.Core.Enum.AttributeType.BasicHp) + string.Empty);
        defenceComp.UpdateLabel(info.attributes.GetBasic(ZStart.Core.Enum.AttributeType.BasicDefence) + string.Empty);

        // Name and icon come from the head lookup by UID, not from the player record.
        ZIconController.HeadInfo head = ComponentUtil.GetHead(info.UID);
        headImage.sprite = head.icon;
        nameLabel.text = head.name;
        VIPInfo vip = ConfigContext.Instance.GetVIPInfo(info.vip);
        vipComp.UpdateIcon(ZAssetController.Instance.GetSprite(vip.vipSprite));
        vipComp.UpdateLabel(ZLanguageManager.GetPopupwin("Home.Label.VIP"));
        gradeLabel.text = ZLanguageManager.GetPopupwin("Home.Label.Grade", info.grade);
        corpsLabel.text = ZLanguageManager.GetPopupwin("Home.Label.Fighter", info.members);
        // childAttack feeds both this label and the subtraction below; for example, attack 1200
        // with childAttack 900 shows 900 here and 300 for the king.
        corpsAttackLabel.text = ZLanguageManager.GetPopupwin("Home.Corps.Attack", info.childAttack);
        // The king's attack is shown as the total attack minus the troops' attack, so that the
        // troops' part is not counted twice.
        attackLabel.text = ZLanguageManager.GetPopupwin("Home.King.Attack", info.attack - info.childAttack);
    }

    #endregion

}
