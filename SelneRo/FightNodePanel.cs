/*
 * Shows the pre-battle panel for one world node and launches the attack. Appear clears the prop
 * selection, refreshes the fight proxy's armies for the node, and fills the name, grade, goal
 * stars, NPC flag and power cost. Slot clicks toggle props in selectedProps. Attack either buys
 * the to-buy props first and continues when OnPropsBuy arrives, or attacks at once. TryAttack
 * checks power, plays the power fly-out, and after a configured delay stores the ready props on
 * the proxy and sends the attack request.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using SelneRo.Fight.Enum;
using SelneRo.Fight.Manager;
using SelneRo.Fight.Model;
using ZStart.Core.Model;
using SelneRo.IO.Model;
using ZStart.Core.Controller;
using ZStart.Core.Enum;
using ZStart.Core.Manager;
using SelneRo.IO.Enum;
using SelneRo.IO.Manager;

public class FightNodePanel : GamePanel
{
    public Text nameLabel;
    public Text gradeLabel;
    public Button attackButton;
    public IconLabelComponent powerComp;
    public PropSlotComponent[] itemSlots;
    public IconLabelComponent[] starComps;
    public Image flagImage;

    public long nodeID;
    public int cost;
    /// <summary>
    /// Keyed by prop ID. The value is true when the prop is not in the pack and must be bought from
    /// the store before attacking, and false when it is already owned.
    /// </summary>
    public Dictionary<long, bool> selectedProps;

    protected override void Init()
    {
        // Created once here. Appear clears it on every showing, so selections never carry over
        // from one node to the next.
        selectedProps = new Dictionary<long, bool>();

        attackButton.onClick.AddListener(AttackHandle);
        // Each slot passes itself to the handler, so one method serves every slot.
        for (int i = 0; i < itemSlots.Length; i++) itemSlots[i].AddListener(ItemClickHandler);
    }

    public override void AddListeners()
    {
        IONotifyManager.AddListener(IONotifyType.OnPropsBuy, gameObject, Action_UpdateProps);
        IONotifyManager.AddListener(IONotifyType.OnOptionException, gameObject, Action_Refused);
    }

    public override void RemoveListeners()
    {
        IONotifyManager.RemoveListener(IONotifyType.OnPropsBuy, gameObject);
        IONotifyManager.RemoveListener(IONotifyType.OnOptionException, gameObject);
    }

    public override void Appear()
    {
        powerComp.UpdateIcon(ZIconController.Instance.GetAttributeSprite(ZStart.Core.Enum.AttributeType.Power, ZSpriteState.Highlight));

        selectedProps.Clear();
        attackButton.interactable = true;
        IONotifyManager.SendNotify(IONotifyType.OnShowMenus, false);
        IONotifyManager.SendNotify(IONotifyType.OnShowResource, new ShowInfo(true));
        // The node comes from windowInfo.id. UpdateInfo also resets every slot's isSelected to
        // match the cleared dictionary.
        UpdateInfo(windowInfo.id);
        ShowContent();
    }

    public void UpdateInfo(long node)
    {
        attackButton.interactable = true;
        RoleModel role = GameSession.Instance.account.owner;

        nodeID = node;
        cost = 0;

        // Called before popLevel and bluePlayer.defaultArmy are read below, where they are used as
        // this node's level and defending army.
        GameSession.Instance.fightProxy.UpdateArmys(nodeID);

        PopLevelInfo info = GameSession.Instance.fightProxy.popLevel;
        FightActorModel army = GameSession.Instance.fightProxy.bluePlayer.defaultArmy;
        WorldNodeModel worldNode = role.territory.GetNode(node);

        nameLabel.text = army.name;

        // The level's ready props fill the item slots, none selected (the selections were cleared).
        for (int i = 0; i < itemSlots.Length; i++)
        {
            // Slots past the level's readyProps get 0, which ItemClickHandler treats as empty. For
            // example, with 2 ready props and 4 slots, slots 2 and 3 get 0.
            itemSlots[i].propID = i < info.readyProps.Length ? info.readyProps[i] : 0;
            itemSlots[i].isSelected = false;
        }

        GoalInfo[] goals = info.goals;
        int grade = 0;
        // Each star component shows one goal. Surplus components are hidden when the level has
        // fewer goals than stars.
        for (int i = 0; i < starComps.Length; i++)
        {
            if (i < goals.Length)
            {
                GoalInfo goal = goals[i];
                starComps[i].UpdateIcon(ZIconController.Instance.GetGoalIcon((int)goal.type));
                starComps[i].UpdateLabel(ZLanguageManager.GetPopupwin("Pop.Goal." + goal.type, goal.number));
                starComps[i].Show();
            }
            else
            {
                starComps[i].UnShow();
            }
        }

        // The grade is shown and used to pick the skin only when the fight is not isFB and the
        // node has already been won in PvE. Otherwise grade 0 picks the skin and the label is
        // blank.
        if (GameSession.Instance.fightProxy.isFB || !worldNode.pveWin)
        {
            grade = 0;
            gradeLabel.text = string.Empty;
        }
        else
        {
            gradeLabel.text = ZLanguageManager.GetPopupwin("Node.Grade.Label", army.grade);
            grade = army.grade;
        }
        NPCSkinInfo skin = ConfigContext.Instance.proxy.npcSkin.GetSkinInfo(army.sex, army.typeID, grade);
        flagImage.sprite = ZAssetController.Instance.GetSprite(skin.sprite);
        flagImage.enabled = true;

        // The label shows the raw Power_Cost config string, which TryAttack parses as an int.
        powerComp.UpdateLabel(ConfigContext.Instance.GetConfigItem(GameConfigEnum.Power_Cost));
    }

    public override void Clear()
    {

    }

    private void Action_UpdateProps(object data)
    {
        // Reached after a purchase notification. Every selected prop, including those just bought,
        // goes to the attack with count 1.
        Dictionary<long, int> props = new Dictionary<long, int>();
        foreach (var item in selectedProps)
        {
            props.Add(item.Key, 1);
        }
        TryAttack(props);
    }

    private void Action_Refused(object data)
    {
        // A refused purchase or attack lets the player try again.
        attackButton.interactable = true;
    }

    private void ItemClickHandler(PropSlotComponent comp)
    {
        // A propID below 1 marks an empty slot, as filled by UpdateInfo.
        if (comp.propID < 1)
        {
            return;
        }

        RoleModel role = GameSession.Instance.account.owner;

        PropBaseModel prop = role.pack.GetProp(comp.propID);
        if (prop != null)
        {
            // The prop is owned, so selecting it records false (use from the pack). Removing
            // before adding keeps Add from throwing on a duplicate key.
            if (selectedProps.ContainsKey(comp.propID)) selectedProps.Remove(comp.propID);

            comp.isSelected = !comp.isSelected;

            if (comp.isSelected) selectedProps.Add(comp.propID, false);
        }
        else
        {
            StoreItemInfo item = ConfigContext.Instance.proxy.store.GetItem(comp.propID);
            // The prop is not owned. The check compares basic gems with this one item's price. If
            // they fall short, the gem purchase prompt is sent and the slot is left unchanged.
            if (role.gem.basic < item.priceNumber)
            {
                IONotifyManager.SendNotify(IONotifyType.OnBuyGem, null);
                return;
            }

            comp.isSelected = !comp.isSelected;

            if (selectedProps.ContainsKey(comp.propID)) selectedProps.Remove(comp.propID);

            // Selecting records true, so AttackHandle will buy this prop.
            if (comp.isSelected) selectedProps.Add(comp.propID, true);
        }
    }

    public void Handler_ItemHelp()
    {

    }

    public void Handler_Close()
    {
        ActionNotifyManager<bool>.ExcuteNotify(ActionNoticeType.EditorBehaviour, true);
        ZUIController.HidePanel<FightNodePanel>();
    }

    public void Handler_MoreInfo()
    {
        WorldNodeWindow win = Alert.ShowWindow<WorldNodeWindow>();
        WorldNodeModel node = GameSession.Instance.account.owner.territory.GetNode(nodeID);
        win.UpdateInfo(node);
    }

    private void AttackHandle()
    {
        // Stays disabled until TryAttack fails the power check or an OnOptionException arrives, so
        // one click gives one request.
        attackButton.interactable = false;
        Dictionary<int, int> buys = new Dictionary<int, int>();
        Dictionary<long, int> props = new Dictionary<long, int>();
        foreach (var item in selectedProps)
        {
            if (item.Value)
            {
                StoreItemInfo info = ConfigContext.Instance.proxy.store.GetItem(item.Key);
                // Purchases are keyed by the store item's id, not the prop ID, with quantity 1.
                buys.Add(info.id, 1);
                PlatformController.Instance.UpdateBehaviour(DPBehaviourType.Prop_Purchase, info.id + "");
            }
            else
            {
                props.Add(item.Key, 1);
            }
        }
        // When anything must be bought, the owned props gathered here are not used. The attack
        // resumes in Action_UpdateProps, which rebuilds the list from selectedProps.
        if (buys.Count > 0)
        {
            GameSession.Instance.messager.store.PurchaseProps(buys, ZStart.Core.Enum.AttributeType.BasicGem);
        }
        else
        {
            TryAttack(props);
        }
    }

    private void TryAttack(Dictionary<long, int> props)
    {
        RoleModel role = GameSession.Instance.account.owner;
        // For example, a cost of 5 with power 3 sends a Tip notification, re-enables the button
        // and stops.
        int cost = int.Parse(ConfigContext.Instance.GetConfigItem(GameConfigEnum.Power_Cost));
        if (role.power.basic < cost)
        {
            IONotifyManager.SendNotify(IONotifyType.Tip, 52);
            attackButton.interactable = true;
            return;
        }

        List<ResourceInfo> reses = new List<ResourceInfo>();
        // Describes a power icon flying out from the power component's icon position.
        ResourceInfo r3 = new ResourceInfo
        {
            worldPosition = powerComp.iconSprite.transform.position,
            type = ZStart.Core.Enum.AttributeType.Power,
            isOut = true
        };
        reses.Add(r3);
        IONotifyManager.SendNotify(IONotifyType.OnResourceUpdate, reses);

        // The attack request waits for the Time_Delay_Fly config value, parsed as a float.
        float time = float.Parse(ConfigContext.Instance.GetConfigItem(GameConfigEnum.Time_Delay_Fly));
        StartCoroutine(AttackDelay(time, props));
    }

    IEnumerator AttackDelay(float time, Dictionary<long, int> props)
    {
        // The proxy's readyProps are replaced, not appended to, before the wait.
        GameSession.Instance.fightProxy.readyProps.Clear();

        if (props != null)
        {
            foreach (var item in props)
            {
                GameSession.Instance.fightProxy.readyProps.Add(item.Key);
            }
        }

        yield return new WaitForSeconds(time);

        PlatformController.Instance.UpdateBehaviour(DPBehaviourType.Level_Begin, nodeID.ToString());

        // After the delay the power icon switches to its Disable sprite.
        powerComp.UpdateIcon(ZIconController.Instance.GetAttributeSprite(ZStart.Core.Enum.AttributeType.Power, ZSpriteState.Disable));

        GameSession.Instance.messager.world.TryAttackIsland(nodeID, props);
    }

}
