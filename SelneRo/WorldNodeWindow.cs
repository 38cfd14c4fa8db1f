/*
 * Shows details for a world node. Init sets three fixed attribute icons. UpdateInfo stores the
 * node's ID, picks the node icon from its buffer race and attribute, and fills the name, grade and
 * stat rows. The name, grade and stats come from the blue player's default army in GameSession,
 * not from the node. The robot icon is shown only when that army's ID matches the node's
 * defaultNPC.
 */
using UnityEngine;
using UnityEngine.UI;
using SelneRo.Fight.Model;
using SelneRo.IO.Manager;
using SelneRo.IO.Model;
using ZStart.Core.Controller;
using ZStart.Core.Enum;
using ZStart.Core.Manager;
using ZStart.Core.Model;

/// <summary>
/// 岛屿界面/
/// </summary>
public class WorldNodeWindow : GameWindow
{
    /// <summary>
    /// 图片/
    /// </summary>
    public Image iconImage;

    /// <summary>
    /// 岛屿名称/
    /// </summary>
    public Text nameLabel,gradeLabel;

    /// <summary>
    /// 组件/
    /// </summary>
    public IconLabelComponent honorComp, defenceComp, hpComp, trapComp, iceComp, creamComp,snowComp,addComp;

    public Image robotImage;
    public Image gemImage;
    public Image honorImage;


    /// <summary>
    /// 岛屿ID/
    /// </summary>
    public long ID;

    /// <summary>
    /// 初始化/
    /// </summary>
    protected override void Init()
    {
        gemImage.sprite = ZIconController.Instance.GetAttributeSprite(AttributeType.DIAMOND);
        honorImage.sprite = ZIconController.Instance.GetAttributeSprite(AttributeType.HONOR);
        robotImage.sprite = ZIconController.Instance.GetAttributeSprite(AttributeType.ANTI_WALK);
    }

    /// <summary>
    /// 关闭窗体
    /// </summary>
    public void Handler_Close()
    {
        Alert.Close();
    }

    /// <summary>
    /// 更新数据/
    /// </summary>
    /// <param name="island"></param>
    public void UpdateInfo(WorldNodeModel island)
    {
        ID = island.ID;
        FightActorModel model = GameSession.Instance.fightProxy.bluePlayer.defaultArmy;

        // att and conAtt both come from GetBufferAttribute; att picks the node icon and conAtt
        // fills the bonus row.
        AttributeInfo att = island.GetBufferAttribute();
        ActorRaceType race = island.GetBufferRace();
        AttributeInfo conAtt = island.GetBufferAttribute();

        // The icon varies by race and attribute type and always uses the DEFAULT sprite state.
        iconImage.sprite = ZIconController.Instance.GetWorldNodeSprite(race, att.type, ZSpriteState.DEFAULT);
        // Shows the bonus attribute's icon with its basic value as text.
        addComp.UpdateInfo(
            ZIconController.Instance.GetAttributeSprite(conAtt.type),
            conAtt.basic + "");
        // Each stat row pairs a fixed attribute icon with the army's basic value for that
        // attribute, turned into a string by concatenation.
        nameLabel.text = model.name
; honorComp.UpdateInfo(ZIconController.Instance.GetAttributeSprite(AttributeType.HONOR), model.attribute.GetBasic(AttributeType.HONOR) + string.Empty);
        defenceComp.UpdateInfo(ZIconController.Instance.GetAttributeSprite(AttributeType.DEFENCE), model.attribute.GetBasic(AttributeType.DEFENCE) + string.Empty);
        hpComp.UpdateInfo(ZIconController.Instance.GetAttributeSprite(AttributeType.HP), model.attribute.GetBasic(AttributeType.HP) + string.Empty);
        iceComp.UpdateInfo(ZIconController.Instance.GetAttributeSprite(AttributeType.ANTI_FREEZE), model.attribute.GetBasic(AttributeType.ANTI_FREEZE) + string.Empty);
        trapComp.UpdateInfo(ZIconController.Instance.GetAttributeSprite(AttributeType.ANTT_BURN), model.attribute.GetBasic(AttributeType.ANTT_BURN) + string.Empty);
        snowComp.UpdateInfo(ZIconController.Instance.GetAttributeSprite(AttributeType.ANTI_POISON), model.attribute.GetBasic(AttributeType.ANTI_POISON) + string.Empty);
        creamComp.UpdateInfo(ZIconController.Instance.GetAttributeSprite(AttributeType.ANTI_FROZEN), model.attribute.GetBasic(AttributeType.ANTI_FROZEN) + string.Empty);
        // The grade is formatted through the localized template keyed Node.Grade.Label.
        gradeLabel.text = ZLanguageManager.GetPopupwin("Node.Grade.Label", model.grade);

        // Both branches set enabled, so a reused window never keeps the previous node's robot icon
        // state.
        if (model.ID == island.defaultNPC)
        {
            robotImage.enabled = true;
        }
        else
        {
            robotImage.enabled = false;
        }
    }
}
