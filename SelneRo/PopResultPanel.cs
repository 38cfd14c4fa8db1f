/*
 * Shows the result of a pop battle and handles the buttons on this screen. Appear unpacks the
 * window params and calls UpdateInfo, which reads the role's battleAward, reports the level to
 * analytics, and picks the win or failed box. On a win, WinInspector fills the reward slots,
 * counts up the score, reveals the grade, then lights the reached-goal stars one at a time, with
 * ScaleComplete finishing each star. Role-stronger notices play a timed series of tips and update
 * the corps attack values. The retry, next and close handlers rely on the nodeID that UpdateInfo
 * stored.
 */
using UnityEngine;
using System.Collections.Generic;
using SelneRo.Fight.Enum;
using ZStart.Core.Enum;
using DG.Tweening;
using System.Collections;
using ZStart.Core.Model;
using SelneRo.IO.Manager;
using SelneRo.IO.Enum;
using ZStart.Core.Util;
using UnityEngine.UI;
using ZStart.Core;
using ZStart.Core.Manager;
using ZStart.Core.Controller;
using SelneRo.IO.Model;

/// <summary>
/// Result screen after a pop battle. Outcome, node and rewards come from the role's battleAward;
/// score, time and goals come from the window params.
/// </summary>
public class PopResultPanel : GamePanel
{
    /// <summary>
    /// Shows "LV n" on a win, and is rewritten with the localized grade text whenever an
    /// OnRoleUpdate notice arrives.
    /// </summary>
    public Text gradeLabel;
    public AnimatorComponent gradeComp;

    public LabelComponent winScore;
    /// <summary>
    /// Matched to the goal list by index; slots past the goal count get an empty label and never
    /// light up.
    /// </summary>
    public IconLabelComponent[] winStars;

    public IconLabelComponent failedScore;
    public IconLabelComponent[] failedStars;
    public Image flagImage;

    public GameObject winBox;
    public GameObject failedBox;

    public Image ringImage;
    public SliderLabelComponent expComp;

    public IconLabelComponent powerComp;
    public GameObject strongerButton;
    public WorldHorseItem horseItem;

    public IconLabelComponent gemComp;
    public IconLabelComponent robotComp;
    /// <summary>
    /// Slot i shows award.GetProp(i), so the reward order follows the award's prop order.
    /// </summary>
    public IconLabelComponent[] propComps;
    public IconLabelComponent[] cardComps;

    public float counter;
    /// <summary>
    /// Set by UpdateInfo and read later by Handler_Restart and AttackDelay, so the retry uses the
    /// node of the last shown result.
    /// </summary>
    public int nodeID;
    public bool isWin;
    public float ratationRate = 10;
    public float rotationAngle = 20;

    public override void Appear()
    {
        flagImage.enabled = false;
        // Both casts throw if the window was opened with params of other types; param1 must hold a
        // boxed Vector2.
        List<GoalInfo> infos = (List<GoalInfo>)windowInfo.param2;
        // param1 packs the score in x and the time in y.
        Vector2 mes = (Vector2)windowInfo.param1;
        // UpdateInfo takes time before score, so y is passed first and x second.
        UpdateInfo((int)mes.y, (int)mes.x, infos);
    }

    public override void Clear()
    {
        horseItem.gameObject.SetActive(false);
        winBox.SetActive(false);
        failedBox.SetActive(false);
        // Also cancels a pending AttackDelay, so a retry scheduled before the panel is cleared
        // never starts, and stops any running tip or star sequence.
        StopAllCoroutines();
    }

    public override void AddListeners()
    {
        // Both listeners are keyed by this gameObject, which is how RemoveListeners drops them
        // without the handler references.
        IONotifyManager.AddListener(IONotifyType.OnRoleStronger, gameObject, Action_Stronger);
        IONotifyManager.AddListener(IONotifyType.OnRoleUpdate, gameObject, Action_UpdateRole);
    }

    public override void RemoveListeners()
    {
        IONotifyManager.RemoveListener(IONotifyType.OnRoleStronger, gameObject);
        IONotifyManager.RemoveListener(IONotifyType.OnRoleUpdate, gameObject);
    }

    private void Action_Stronger(object data)
    {
        // A null notice is ignored before any alert is closed or any state changes.
        if (data == null)
        {
            return;
        }
        Alert.Close();
        SelneRo.IO.Model.StrongerModel stronger = (SelneRo.IO.Model.StrongerModel)data;
        bool isStrongest = false;
        horseItem.PlayWin();
        if (stronger.reason == ExceptionState.Role_Strongest)
        {
            isStrongest = true;
        }
        else
        {
            isStrongest = false;
        }

        // The tips play one per second, with the flag reveal last, while the power tip shows
        // straight away.
        StartCoroutine(StrongerInspector(stronger.events, isStrongest));
        // The gain is computed against the current totalAttack before leaderAttack and childAttack
        // are overwritten below.
        CorpsModel corps = GameSession.Instance.account.owner.corps;
        // 能力提升判断
        float attackPower = (stronger.leaderAttack + stronger.childAttack) - corps.mine.totalAttack;
        float origin = corps.mine.totalAttack;
        // Worked example: totalAttack 200, new leader 150 plus child 80 gives 230, a gain of 30,
        // and 30/200*100 rounds to a tip of 15.
        int power = Mathf.RoundToInt((attackPower / origin) * 100);

        corps.mine.leaderAttack = stronger.leaderAttack;
        corps.mine.childAttack = stronger.childAttack;
        string tip = ZLanguageManager.GetPopupwin("Corps.Stronger.Tip", power);
        Alert.ShowTip(tip);

    }

    private void Action_UpdateRole(object data)
    {
        SelneRo.IO.Model.RoleModel role = GameSession.Instance.account.owner;
        gradeLabel.text = ZLanguageManager.GetPopupwin("Home.Label.Grade", role.grade);
    }

    /// <summary>
    /// 部队更强的提示列表
    /// </summary>
    /// <param name="events"></param>
    /// <param name="strongest"></param>
    /// <returns></returns>
    private IEnumerator StrongerInspector(List<SelneRo.IO.Model.StrongEventInfo> events, bool strongest)
    {
        int index = 0;
        while (index < events.Count)
        {
            SelneRo.IO.Model.StrongEventInfo info = events[index];
            string tip = "";
            // A grade above 0 picks the upgrade tip, which also shows the cost; otherwise the
            // activation tip shows only the user.
            if (info.grade > 0)
            {
                tip = ZLanguageManager.GetPopupwin("Corps.Stronger.Upgrade", info.user, info.cost);
            }
            else
            {
                tip = ZLanguageManager.GetPopupwin("Corps.Active.Tip", info.user);
            }
            Alert.ShowTip(tip);
            index++;
            yield return new WaitForSeconds(1.0f);
        }
        // The flag is shown only for Role_Strongest, but the tween below runs in both cases.
        if (strongest)
        {
            flagImage.enabled = true;
        }
        else
        {
            flagImage.enabled = false;
        }
        // The flag starts fully transparent at 4x scale, then shrinks to normal size and fades to
        // opaque white over 0.3s.
        flagImage.color = new Color(Color.white.r, Color.white.g, Color.white.b, 0);
        flagImage.transform.localScale = new Vector3(4, 4, 4);
        flagImage.transform.DOScale(Vector3.one, 0.3f);
        flagImage.DOColor(Color.white, 0.3f);

    }

    private IEnumerator AttackDelay(float time)
    {
        yield return new WaitForSeconds(time);
        // Reads nodeID when the delay ends, not when the retry was pressed.
        GameSession.Instance.messager.world.TryAttackIsland(nodeID, null);
    }

    /// <summary>
    /// 分享
    /// </summary>
    public void Handler_Share()
    {
        IONotifyManager.SendNotify(IONotifyType.Share, null);
    }

    /// <summary>
    /// 再次挑战地利
    /// </summary>
    public void Handler_Restart()
    {
        // A node id below 1 means there is no level to retry.
        if (nodeID < 1)
        {
            return;
        }
        SelneRo.IO.Model.RoleModel role = GameSession.Instance.account.owner;
        // int.Parse throws if the config value is not an integer; the same value is shown on
        // powerComp in UpdateInfo.
        int power = int.Parse(ConfigContext.Instance.GetConfigItem(GameConfigEnum.Power_Cost));
        // Only when enough power is held are the resource fly-out and retry scheduled. Power is
        // not deducted here.
        if (role.power.basic < power)
        {
            Alert.ShowTip(ZLanguageManager.GetException("Alert.Power.NotEnough"));
            return;
        }
        List<ResourceInfo> list = new List<ResourceInfo>();
        ResourceInfo info;

        info = new ResourceInfo();
        info.worldPosition = powerComp.iconSprite.transform.position;
        info.type = AttributeType.Power;
        // Marks the power icon as flying out of the counter rather than into it.
        info.isOut = true;
        list.Add(info);
        IONotifyManager.SendNotify(IONotifyType.OnResourceUpdate, list);

        // The attack is delayed so the power icon can finish flying before the level restarts.
        float time = float.Parse(ConfigContext.Instance.GetConfigItem(GameConfigEnum.Time_Delay_Fly));
        // time comes from float.Parse and throws the same way if the config value does not parse.
        StartCoroutine(AttackDelay(time));
    }

    /// <summary>
    /// 下一个地利
    /// </summary>
    public void Handler_NextNode()
    {
        // Handler_NextNode differs from Handler_Close only in this SetAutoNext call and in the
        // order the two panels are hidden.
        GameSession.Instance.account.owner.territory.SetAutoNext();
        ZUIController.HidePanel<PopFightPanel>();
        ZUIController.HidePanel<PopResultPanel>();
        ZUIController.DisplayPanel<WorldPanel>();
    }

    /// <summary>
    /// 关闭
    /// </summary>
    public void Handler_Close()
    {
        ZUIController.HidePanel<PopResultPanel>();
        ZUIController.HidePanel<PopFightPanel>();

        ZUIController.DisplayPanel<WorldPanel>();

    }

    public void Handler_Stronger()
    {
        Alert.ShowWindow<StrongerTipWindow>();
    }

    public void UpdateInfo(int time, int score, List<GoalInfo> list)
    {
        SelneRo.IO.Model.RoleModel role = GameSession.Instance.account.owner;
        BattleAwardDetail detail = role.territory.battleAward;
        nodeID = (int)detail.node;
        isWin = detail.win;
        // The analytics field is 0 for a win and 1 for a loss. Score is sent divided by 100 and
        // time divided by 10, both rounded.
        PlatformController.Instance.UpdateBehaviour(DPBehaviourType.Level_Complete, nodeID.ToString(), isWin ? "0" : "1", detail.npc + "", Mathf.RoundToInt(score * 0.01f) + "", detail.star + "", Mathf.RoundToInt(time * 0.1f) + "");
        powerComp.UpdateLabel(ConfigContext.Instance.GetConfigItem(GameConfigEnum.Power_Cost));
        flagImage.enabled = false;
        // The grade icon is cleared here so a previous result's badge doesn't linger; WinInspector
        // clears it again before it reveals the new one.
        gradeComp.UpdateIcon(null);

        // Exactly one of the two boxes is active for the shown result.
        winBox.SetActive(isWin);
        failedBox.SetActive(!isWin);
        if (isWin)
        {
            ringImage.enabled = false;
            gradeLabel.text = ("LV " + role.grade);
            gradeComp.UpdateLabel("");

            int exp = (int)detail.attribute.GetBasic(AttributeType.EmpireExp);
            expComp.UpdateTip("+" + exp);
            // The bar shows experience after the reward as a share of nextExp. With 80 of 100 and
            // +30 it reads 1.1, and UpdateAmount must cope with values above 1.
            expComp.UpdateAmount((float)(role.master.exp + exp) / (float)role.master.nextExp);
            StartCoroutine(WinInspector(detail, score, list));
        }
        else
        {
            // Only the failure path sends this resource notice; the win path sends none here.
            IONotifyManager.SendNotify(IONotifyType.OnShowResource, new ShowInfo(true, false));
            failedScore.UpdateLabel(score + "");
            // The grade text comes from the same score-tip lookup that WinInspector uses on a win.
            failedScore.UpdateAddLabel(LogicUtil.GetScoreTip(score));

            for (int i = 0; i < failedStars.Length; i++)
            {
                IconLabelComponent comp = failedStars[i];
                // Star slots beyond the goal count are hidden.
                if (i < list.Count)
                {
                    GoalInfo info = list[i];
                    Sprite sp = ZIconController.Instance.GetGoalIcon((int)info.type);
                    comp.ShowBackgroud(false);
                    comp.UpdateIcon(sp);
                    if (info.reached)
                    {
                        comp.UpdateAddLabel(ZLanguageManager.GetPopupwin("Settlement.Goal.Reached"));
                    }
                    else
                    {
                        comp.UpdateAddLabel(ZLanguageManager.GetPopupwin("Settlement.Goal.Unreached"));
                    }
                    // The key is built from the goal type's enum name, so each goal type needs its
                    // own "Pop.Goal." entry in the language table.
                    comp.UpdateLabel(ZLanguageManager.GetPopupwin("Pop.Goal." + info.type, info.number));
                    comp.Show();
                }
                else
                {
                    comp.UnShow();
                }
            }
            // The horse item is only activated here on failure; Action_Stronger plays its win
            // animation.
            horseItem.gameObject.SetActive(true);
            horseItem.PlayFailed();
        }


    }

    private IEnumerator WinInspector(BattleAwardDetail award, int score, List<GoalInfo> list)
    {
        gradeComp.UpdateIcon(null);
        List<Image> stars = new List<Image>();
        // Each star is reset to the normal sprite, unit scale and white, because the panel is
        // reused between results; only reached goals are collected into stars, in goal order.
        for (int i = 0; i < winStars.Length; i++)
        {
            winStars[i].iconSprite.sprite = ZIconController.Instance.GetAttributeSprite(AttributeType.BatchScore, ZSpriteState.Normal);
            winStars[i].mTransform.localScale = Vector3.one;
            winStars[i].iconSprite.color = Color.white;
            // Reads list[i] only for star slots that have a matching goal.
            if (i >= list.Count)
            {
                winStars[i].UpdateLabel("");
                continue;
            }
            winStars[i].UpdateLabel(list[i].tip);
            if (list[i].reached)
            {
                stars.Add(winStars[i].iconSprite);
            }
        }

        // Coin takes priority: if the award has both coin and diamond, only the coin amount is
        // shown.
        if (award.attribute.HasAttribute(AttributeType.Coin))
        {
            gemComp.UpdateIcon(ZIconController.Instance.GetAttributeSprite(AttributeType.Coin));
            gemComp.UpdateLabel(award.attribute.GetBasic(AttributeType.Coin) + "");
            gemComp.Show();
        }
        else if (award.attribute.HasAttribute(AttributeType.Diamond))
        {
            gemComp.UpdateIcon(ZIconController.Instance.GetAttributeSprite(AttributeType.Diamond));
            gemComp.UpdateLabel(award.attribute.GetBasic(AttributeType.Diamond) + "");
            gemComp.Show();
        }
        else
        {
            gemComp.UnShow();
        }
        if (award.attribute.HasAttribute(AttributeType.ShipBasic))
        {
            robotComp.UpdateIcon(ZIconController.Instance.GetAttributeSprite(AttributeType.ShipBasic));
            // The label is always "1"; the attribute's basic value is used as a member id for the
            // corps request.
            robotComp.UpdateLabel("1");
            AttributeInfo data = award.attribute.GetInfo(AttributeType.ShipBasic);
            if (data != null)
            {
                GameSession.Instance.messager.corps.GetMember((long)data.basic);
            }
            robotComp.Show();
        }
        else
        {
            robotComp.UnShow();
        }
        for (int i = 0; i < propComps.Length; i++)
        {
            GiftInfo info = award.GetProp(i);
            IconLabelComponent comp = propComps[i];
            // Reward slots with id 0 or an unknown prop stay hidden.
            if (info.id > 0)
            {
                PropBaseModel prop = ConfigContext.Instance.GetPropAttribute(info.id);
                if (prop != null)
                {
                    comp.UpdateIcon(ZAssetController.Instance.GetSprite(prop.spritePath));
                    comp.UpdateAddLabel(prop.name);
                    comp.UpdateLabel(info.number + "");
                    comp.Show();
                }
                else
                {
                    comp.UnShow();
                }
            }
            else
            {
                comp.UnShow();
            }
        }
        yield return null;
        // The grade ring and badge wait a second for the score count-up to run.
        winScore.AnimatNumber(0, score);
        yield return new WaitForSeconds(1.0f);
        gradeComp.UpdateLabel(LogicUtil.GetScoreTip(score));
        // The ring uses the true variant of the score sprite and the badge the false variant.
        ringImage.sprite = LogicUtil.GetScoreSprite(score, true);
        gradeComp.UpdateIcon(LogicUtil.GetScoreSprite(score, false));
        ringImage.enabled = true;
        gradeComp.PlayState(FSMStateType.Idle02);
        yield return new WaitForSeconds(0.5f);
        int index = 0;
        Sprite sp = ZIconController.Instance.GetAttributeSprite(AttributeType.BatchScore, ZSpriteState.Highlighted);
        // Only reached goals light up, one every 0.3s: each star shrinks from 4x over 0.3s, then
        // turns opaque and plays the Over effect in ScaleComplete.
        while (index < stars.Count)
        {
            Image target = stars[index];
            target.sprite = sp;
            // Each star stays half transparent until ScaleComplete sets it to full white.
            target.color = new Color(1, 1, 1, 0.5f);
            target.rectTransform.localScale = new Vector3(4, 4, 4);
            // target is declared inside the loop, so each completion callback captures its own
            // star rather than the last one.
            target.rectTransform.DOScale(1, 0.3f).SetEase(Ease.InCubic).OnComplete(() => { ScaleComplete(target); });
            index++;
            yield return new WaitForSeconds(0.3f);
        }

    }

    /// <summary>
    /// Runs once for each lit star, when its shrink tween finishes.
    /// </summary>
    private void ScaleComplete(Image target)
    {
        target.color = Color.white;
        PopPhaseInfo info = ConfigContext.Instance.proxy.popEffect.GetPhaseInfo(FightPhaseType.Over);
        // The effect is created under effectPoint and then moved onto the star's position.
        ZEffectBase effect = GameObjectUtil.PlayEffect(info.effect, effectPoint, false);
        if (effect != null)
        {
            effect.mTransform.position = target.rectTransform.position;
        }
        // The sound plays only when the Over phase config gives an audio id above 0.
        if (info.audio > 0)
        {
            ZAudioManager.PlaySound(info.audio, target.gameObject);
        }
    }
}
