/*
 * A number-limited bubble-pop battle panel: the player has a soldier budget, and the panel drives
 * that budget, its labels and the win and lose sequences on top of PopFightPanel. Appear sets the
 * budget in the Init phase, InspectorReady plays the intro and enters Fighting, and FixedUpdate
 * runs combo expiry and hint timers while fighting or refreshing. CheckSlotsState decides what
 * happens when no matches remain: a countdown if soldiers are left, otherwise a buy window that
 * holds the Pause phase. BattleOver runs once per battle and starts the failure or win coroutine,
 * and the win sequence chains bombs through CheckPerformance.
 */
using UnityEngine;
using System.Collections;
using SelneRo.Fight.Enum;
using System.Collections.Generic;
using UnityEngine.UI;
using DG.Tweening;
using System;
using SelneRo.IO.Manager;
using SelneRo.IO.Enum;
using ZStart.Core.Enum;
using ZStart.Core;
using ZStart.Core.Model;
using ZStart.Core.Controller;
using ZStart.Core.Manager;

public class PopNumberPanel : PopFightPanel
{
    public IconLabelComponent goalComp;
    public CountDownComponent cdComp;
    public IconLabelComponent soldierComp;

    public Vector2 soldierSize = new Vector2(27, 31);

    /// <summary>
    /// Soldiers still available, as the cap minus those already spawned; the cap can grow later
    /// through props or purchases.
    /// </summary>
    public int surplusSoldiers
    {
        get
        {
            return popGroup.maxSoldiers - popGroup.spawnSoldiers;
        }
    }

    /// <summary>
    /// In FixedUpdate, Time.deltaTime returns the fixed step, so both timers advance by that step.
    /// Both are frozen outside Fighting and Refresh, and the hint timer also stops while tipPause
    /// is set.
    /// </summary>
    void FixedUpdate()
    {
        if (phase == FightPhaseType.Fighting || phase == FightPhaseType.Refresh)
        {
            caromTime += Time.deltaTime;
            if (!tipPause)
            {
                tipCounter += Time.deltaTime;
            }
            // Once the combo window has passed, the combo count and its race are dropped, so the
            // next pop starts a fresh combo.
            if (caromTime > caromInterval)
            {
                caromCounter = 0;
                caromRace = ActorRaceType.None;
            }
            if (tipCounter > tipTime)
            {
                popGroup.TipCells();
                tipCounter = 0;
            }
        }

    }

    public override void Appear()
    {
        base.Appear();
        soldierComp.UnShow();
        cdComp.UnShow();
        goalComp.UnShow();
        // The cap is set only in Init, so showing the panel again mid-battle keeps the current
        // budget. For example, a level number of 30 plus two ready props worth 5 each gives a cap
        // of 40. Props without config are skipped.
        if (phase == FightPhaseType.Init)
        {
            goalComp.UpdateLabel(ZLanguageManager.GetPopupwin("PopCell.Win.Condition"));
            popGroup.maxSoldiers = GameSession.Instance.fightProxy.popLevel.number;
            List<long> props = GameSession.Instance.fightProxy.readyProps;
            for (int i = 0; i < props.Count; i++)
            {
                PropBaseModel prop = ConfigContext.Instance.GetPropAttribute(props[i]);
                if (prop != null)
                {
                    popGroup.maxSoldiers += (int)prop.attribute.GetBasic(AttributeType.PropPopnum);
                }
            }
            StartCoroutine(InspectorInit());
        }
    }

    /// <summary>
    /// While paused on the buy window, any notification that reaches this handler reopens the
    /// window.
    /// </summary>
    protected override void CustomNotifyHandler(bool data)
    {
        if (phase == FightPhaseType.Pause)
        {
            ShowBuyWindow();
        }
    }

    protected override IEnumerator InspectorReady()
    {
        UpdateSoldiers();
        PlayEffect(FightPhaseType.Ready);
        maskBox.SetActive(true);
        goalComp.Show();
        // The goal banner grows from a flat Y scale to full over 0.2s, stays visible for about a
        // second, then shrinks back and hides itself in GoalScaleComplete.
        goalComp.mTransform.localScale = new Vector3(1, 0.01f, 1);
        goalComp.mTransform.DOScaleY(1, 0.2f);

        yield return new WaitForSeconds(1.0f);

        // Kills any unfinished grow tween first, so it cannot fight the shrink tween.
        DOTween.Kill(goalComp.mTransform);
        goalComp.mTransform.localScale = new Vector3(1, 1, 1);
        goalComp.mTransform.DOScaleY(0.01f, 0.2f).OnComplete(GoalScaleComplete);
        yield return new WaitForSeconds(0.2f);
        soldierComp.Show();
        maskBox.SetActive(false);

        yield return null;

        PlayEffect(FightPhaseType.Start);
        yield return new WaitForSeconds(0.05f);

        SwitchState(FightPhaseType.Fighting);

        GuideController.Instance.CheckGuide(true);
    }

    IEnumerator InspectorFailed()
    {
        // Waits for a running refill or bomb to finish, so Over is never overwritten by a later
        // state change.
        while (phase == FightPhaseType.Refresh)
            yield return null;
        // Cells are turned off one frame before the result is sent.
        SwitchState(FightPhaseType.Over);
        hpComp.UnShow();
        popGroup.UpdateCellState(false);
        yield return null;
        isWin = false;
        SendResult();
    }

    /// <summary>
    /// 胜利表现
    /// </summary>
    /// <returns></returns>
    IEnumerator InspectorWin()
    {
        while (phase == FightPhaseType.Refresh)
            yield return null;
        // Entering Over here stops FixedUpdate from running its combo and hint timers during the
        // win sequence.
        SwitchState(FightPhaseType.Over);
        hpComp.UnShow();
        List<PopSlotUnit> units = popGroup.GetRandomSlots();
        int count = 0;
        int number = units.Count;
        int group = 8;
        // Batch size for clearing the board. With 8 or fewer slots the group equals the count and
        // one slot goes per batch. Above 8 the division number / group is integer division, so the
        // ceiling has no effect: 20 slots give group 3 and batches of 6.
        if (number > 8)
        {
            group = Mathf.CeilToInt(number / 8f);
        }
        else
        {
            group = number;
        }
        if (group < 1)
        {
            group = 1;
        }
        int level = Mathf.CeilToInt(number / group);
        List<PopSlotUnit> flyUnits = new List<PopSlotUnit>();
        // 顺序消除士兵
        while (units.Count > 0)
        {
            for (int i = 0; i < level; i++)
            {
                if (units.Count > 0)
                {
                    PopSlotUnit slot = units[0];
                    if (slot.state != PopStateEnum.Normal)
                    {
                        Vector3 topPos = popGroup.GetPosition(popGroup.jumpTopRect);
                        slot.SwitchParent(popGroup.frontBox);
                        slot.JumpOff(topPos, false, false);
                        flyUnits.Add(slot);
                    }
                    else
                    {
                        slot.Deactive();
                    }
                    units.RemoveAt(0);
                }
            }
            yield return new WaitForSeconds(0.04f);
        }

        List<PopSlotUnit> deactiveSlots = popGroup.GetDeActiveSlots();
        count = 0;
        // Deactivates the remaining inactive slots one per frame, then waits until no cell is
        // still tweening before the flight starts.
        while (count < deactiveSlots.Count)
        {
            deactiveSlots[count].Deactive();
            count++;
            yield return null;
        }

        while (popGroup.HasTweeningCell())
        {
            yield return null;
        }

        // 飞跃士兵到大营
        count = 0;
        number = flyUnits.Count;
        group = 8;
        if (number > 8)
        {
            // Rounded up: 20 units gives group 3 and batch size 7. With 8 or fewer units group
            // stays 8, so the batch size is at most 1.
            group = Mathf.CeilToInt(number / 8f);
        }
        if (group < 1)
        {
            group = number;
        }
        level = Mathf.CeilToInt(number / (float)group);

        // Integer division, so fewer than 16 flyers give 0 or 1 here. Random.Range(0, 0) returns
        // 0, so batch 0 can still be picked for the effect.
        int effectNum = Mathf.CeilToInt(number / 8);
        // Always runs group batches of level units, so group times level covers every flyer. For
        // 20 flyers that is 3 times 7 = 21, and the count check skips the extra pass. At most one
        // unit per chosen batch flies with the effect flag, and only when its random index
        // matches.
        while (count < group)
        {
            int tmpIndex = UnityEngine.Random.Range(0, effectNum);
            bool eff = false;
            if (count == tmpIndex)
            {
                eff = true;
            }
            for (int i = 0; i < level; i++)
            {
                int iind = UnityEngine.Random.Range(0, level);
                if (flyUnits.Count > 0)
                {
                    PopSlotUnit slot = flyUnits[0];
                    Vector3 aimPos = popGroup.GetPosition(popGroup.jumpRect);
                    if (iind == i && eff)
                    {
                        eff = false;
                        slot.JumpOff(aimPos, true, true);
                    }
                    else
                    {
                        slot.JumpOff(aimPos, true, false);
                    }

                    flyUnits.RemoveAt(0);
                }
            }
            count++;
            yield return new WaitForSeconds(0.1f);
        }
        yield return new WaitForSeconds(0.1f);
        isWin = true;
        SendResult();
    }

    /// <summary>
    /// 爆弹表现
    /// </summary>
    /// <param name="bomb"></param>
    /// <returns></returns>
    IEnumerator InspectorBomb(PopSlotUnit bomb)
    {
        // A prop-triggered bomb keeps the UseItem phase; any other bomb blocks input by entering
        // Refresh.
        if (phase != FightPhaseType.UseItem)
        {
            SwitchState(FightPhaseType.Refresh);
        }
        // The affected slots are collected before the bomb itself is cleared below.
        List<PopSlotUnit> slots = popGroup.GetSlots(bomb);
        PopSpecialInfo specInfo = ConfigContext.Instance.proxy.popEffect.GetInfo(bomb.view.skill);
        SkillAttributeModel skill = ConfigContext.Instance.GetSkillAttribute(specInfo.skill);
        // A bomb resets the combo, so its own chain starts counting from zero.
        caromRace = ActorRaceType.None;
        caromCounter = 0;
        long damage = 0;
        yield return null;
        ActorRaceType race = bomb.race;
        // The bomb's own hit uses the base skill of its effect config and flies from the bomb
        // toward hitPoint.
        damage = CalculateDamage(skill, null, 1, 1, race);
        popGroup.ShowDamage(race, (int)damage, bomb.position);
        // 播放子弹爆炸
        TriggerSkill(skill, bomb, bomb.view.mTransform.position, hitPoint.position, false, damage, false, true, 1, bomb.race);
        bomb.DestroyBomb();
        bomb.UnShow();
        bomb.Clear();
        yield return new WaitForSeconds(0.2f);
        List<PopSlotSkillInfo> fillList = new List<PopSlotSkillInfo>();
        int index = 0;
        while (index < slots.Count)
        {
            PopSlotSkillInfo tmp = new PopSlotSkillInfo();
            PopSlotUnit slot = slots[index];
            // Each hit slot gets the follow-up skill that the bomb's effect config assigns to that
            // slot's race.
            PopAddInfo addInfo = specInfo.GetInfo(slot.race);
            SkillAttributeModel tmpSkill = ConfigContext.Instance.GetSkillAttribute(addInfo.skill);
            tmp.slot = slot;
            tmp.skill = tmpSkill;
            fillList.Add(tmp);
            index++;
        }
        // 以距离中心点距离为权重排序
        fillList.Sort(PopCellGroup.CompareBySlot);

        yield return null;
        index = 0;
        int maxLength = fillList.Count;
        while (index < maxLength)
        {
            PopSlotSkillInfo info = fillList[index];
            Vector3 toPos = popGroup.GetPosition(hitPoint);
            // The fourth argument grows with sort order: the first slot passes 1, the second 2,
            // and so on.
            damage = CalculateDamage(info.skill, null, 1, index + 1, race);
            // Normal slots only clear their obstacle, with no hit effect. Their damage is still
            // computed and added below, and they also raise deadSoldiers.
            if (info.slot.state == PopStateEnum.Normal)
            {
                info.slot.PopObstacle();
            }
            else
            {
                popGroup.ShowDamage(race, (int)damage, info.slot.position);
                TriggerSkill(info.skill, info.slot, info.slot.worldPosition, toPos, false, damage, false, false, caromCounter, race);
                info.slot.UnShow();
                info.slot.Clear();
            }
            index++;
            popGroup.deadSoldiers++;
            UpdateDamage(damage);

            yield return new WaitForSeconds(popInterval);
        }

        // Runs only after every slot in the blast has been handled, one per popInterval.
        CheckReplenish();
    }

    private void GoalScaleComplete()
    {
        goalComp.UnShow();
    }

    protected override void CheckPerformance()
    {
        // Keeps chaining bombs while a default bomb slot exists, and starts the win sequence once
        // none remain.
        PopSlotUnit slot = popGroup.GetDefaultBombSlot();
        if (slot == null)
        {
            StartCoroutine(InspectorWin());
        }
        else
        {
            StartCoroutine(InspectorBomb(slot));
        }
    }

    public override void Clear()
    {
        // Goes back to Init so the next Appear sets the soldier cap again.
        SwitchState(FightPhaseType.Init);
        popGroup.Clear();
        tipCounter = 0;
        ZAssetController.Instance.RecoverEffect();
        redArmy.Dispose();
        blueArmy.Dispose();
        for (int i = 0; i < items.Length; i++)
        {
            items[i].Clear();
        }
    }

    protected override void AddBattleNumber(float number, PopItemTypeEnum type)
    {
        // The amount is truncated to int before it is added to the cap, then a refill is run to
        // spend it.
        popGroup.maxSoldiers += (int)number;
        StartCoroutine(InspectorReplenish());
    }

    private void UpdateSoldiers()
    {
        soldierComp.UpdateLabel(surplusSoldiers + "");
    }

    /// <summary>
    /// Called when the board changes. It is skipped during settlement and while matches remain.
    /// Otherwise the player gets a countdown from the PopCell_Time_CD config, which must parse as
    /// an integer, or the buy window if the budget is spent.
    /// </summary>
    protected override void CheckSlotsState()
    {
        UpdateSoldiers();
        if (isSettlement)
        {
            return;
        }
        if (popGroup.HasSimilarSlots())
        {
            return;
        }
        if (surplusSoldiers > 0)
        {
            int time = int.Parse(ConfigContext.Instance.GetConfigItem(GameConfigEnum.PopCell_Time_CD));
            cdComp.Show();
            cdComp.UpdateInfo(time, CDEndHandle);
            pauseButton.SetActive(false);
        }
        else
        {
            ShowBuyWindow();
        }
    }

    /// <summary>
    /// Using an item cancels a running countdown, so the timeout cannot end the battle while the
    /// item acts.
    /// </summary>
    protected override void TriggerItemBefore()
    {
        if (cdComp.isActiveAndEnabled)
        {
            cdComp.UnShow();
            pauseButton.SetActive(false);
        }
    }

    private void ShowBuyWindow()
    {
        StoreItemInfo info = ConfigContext.Instance.proxy.store.GetPropByGainType(AttributeType.PropPopnum);
        // The price depends on buyNumber, and the window shows how many soldiers one purchase
        // adds, taken from the prop's PropPopnum attribute.
        int gem = info.GetPrice(buyNumber);
        PropAttributeModel prop = ConfigContext.Instance.GetPropAttribute(info.prop);
        PopBuyWindow buyWindow = Alert.ShowWindow<PopBuyWindow>();
        buyWindow.UpdateInfo(gem, (int)prop.attribute.GetBasic(AttributeType.PropPopnum), BuySoldierHandler, PopItemTypeEnum.AddSoldiers);
        DestroyItem();
        // Pausing last lets CustomNotifyHandler reopen this window while the state is Pause.
        SwitchState(FightPhaseType.Pause);
    }

    private void BuySoldierHandler(bool sure)
    {
        if (sure)
        {
            StoreItemInfo info = ConfigContext.Instance.proxy.store.GetPropByGainType(AttributeType.PropPopnum);
            int gem = info.GetPrice(buyNumber);
            SelneRo.IO.Model.RoleModel role = GameSession.Instance.account.owner;
            // A price equal to the gem balance is allowed. If gems run short, the window closes
            // but the phase stays Pause, and the gem-purchase request goes out through
            // IONotifyManager.
            if (gem > role.gem.basic)
            {
                Alert.Close();
                IONotifyManager.SendNotify(IONotifyType.OnBuyGem, null);
                return;
            }
            // If the prop fails to trigger, the window stays open.
            bool success = TriggerProp(PopItemTypeEnum.AddSoldiers);
            if (success)
            {
                Alert.Close();
            }
        }
        else
        {
            // Declining the purchase ends the battle through the exit handler.
            Alert.Close();
            Handler_ExitPop();
        }
    }

    /// <summary>
    /// The countdown ran out with no matches left, so the battle is exited.
    /// </summary>
    private void CDEndHandle()
    {
        Handler_ExitPop();
        cdComp.UnShow();
    }

    /// <summary>
    /// 表现PopCell胜利
    /// </summary>
    protected override void BattleOver(bool win)
    {
        // isSettlement makes this run once per battle. It also stops CheckSlotsState from opening
        // a countdown or buy window during the ending.
        if (isSettlement)
        {
            return;
        }
        if (cdComp.isActiveAndEnabled)
        {
            cdComp.UnShow();
            pauseButton.SetActive(false);
        }
        isSettlement = true;
        caromRace = ActorRaceType.None;
        caromCounter = 0;
        popGroup.Disappear(win);
        DestroyItem();
        if (win)
        {
            // A win runs InspectorHappyTime first, while a loss goes straight to InspectorFailed.
            StartCoroutine(InspectorHappyTime());
        }
        else
        {
            StartCoroutine(InspectorFailed());
        }
    }
}
