/*
 * Runs a batch-based match-and-pop fight panel. Tapping a group of similar slots removes them with
 * damage, score and effects, then the board settles and its state is checked. The usual flow is
 * ClickSlotHandle, then InspectorFire (or InspectorFireworks once settlement has begun), then
 * CheckReplenish and InspectorMove, and finally CheckSlotsState. CheckSlotsState either pauses for
 * the next batch, offers props, or ends the fight. The coroutines share phase (set through
 * SwitchState), score, nowBatch, isSettlement and isWin. BattleOver sets isSettlement, after which
 * CheckSlotsState and ClickSlotHandle take their settlement branches.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using SelneRo.Fight.Enum;
using SelneRo.Fight.Model;
using SelneRo.IO.Enum;
using SelneRo.IO.Model;
using ZStart.Core;
using ZStart.Core.Enum;
using ZStart.Core.Util;
using ZStart.Core.Model;
using ZStart.Core.Manager;
using ZStart.Core.Controller;

public class PopAssistPanel : PopFightPanel
{
    /// <summary>
    /// Countdown shown between batches; while it is visible, a downward swipe or its expiry starts
    /// the next batch.
    /// </summary>
    public CountDownComponent batchCDComp = null;

    /// <summary>
    /// Countdown shown after the last batch when stage soldiers remain but the owner's menus lack
    /// the prop function; it ends through CDEndHandle.
    /// </summary>
    public CountDownComponent overCDComp = null;

    public IconLabelComponent batchComp = null;

    public IconLabelComponent awardComp = null;

    public LabelComponent scoreLabel = null;

    public AnimatorComponent scoreComp = null;

    /// <summary>
    /// Panel that tells the player props can still help; it appears instead of ending the fight
    /// when prop use is possible.
    /// </summary>
    public PopNoGroup popNoGroup = null;

    /// <summary>
    /// Pooled prefab for the flying score labels that TriggerScoreBullet emits.
    /// </summary>
    public LabelComponent labelPrefab = null;

    /// <summary>
    /// Overwritten in Appear from the level's batch number while the panel is in the Init phase.
    /// </summary>
    public int totalBatch = 3;

    public int nowBatch = 1;

    public int surplusBatch
    {
        get
        {
            // Batches still to come, clamped at zero; totalBatch 3 and nowBatch 1 give 2, and
            // nowBatch 4 gives 0 rather than -1.
            int tmp = totalBatch - nowBatch;
            if (tmp < 0) tmp = 0;
            return tmp;
        }
    }

    void FixedUpdate()
    {
        // Timers advance only while the board is in play or an attack is resolving.
        if (phase == FightPhaseType.Fighting || phase == FightPhaseType.Attacking)
        {
            caromTime += Time.deltaTime;
            if (!tipPause)
            {
                tipCounter += Time.deltaTime;
            }
            // Once caromInterval passes, the chain counter and its race reset, so later pops no
            // longer count as part of the same chain.
            if (caromTime > caromInterval)
            {
                caromCounter = 0;
                caromRace = ActorRaceType.Normal;
            }

            // When no tap has reset tipCounter for tipTime, the board is asked to hint at cells,
            // and the timer restarts.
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
        batchComp.UnShow();
        batchCDComp.UnShow();
        overCDComp.UnShow();
        goalGroup.Disappear();
        popNoGroup.Disappear();
        scoreComp.UnShow();
        awardComp.UnShow();
        // Batch and score are reset on every appearance, but only the Init phase reloads the batch
        // count and starts InspectorInit.
        nowBatch = 1;
        score = 0;
        scoreLabel.UpdateNumber(0);

        if (phase == FightPhaseType.Init)
        {
            // Lifts the soldier cap on the pop group so it is not limited during this mode.
            popGroup.maxSoldiers = int.MaxValue;
            totalBatch = GameSession.Instance.fightProxy.popLevel.number;
            batchComp.UpdateLabel(nowBatch + "/" + totalBatch);
            StartCoroutine(InspectorInit());
        }
    }

    public void Handler_Settlement()
    {
        // Stops any running fire, move or replenish sequence so it cannot change phase or score
        // during the result sequence.
        StopAllCoroutines();
        popNoGroup.Disappear();
        if (isWin)
        {
            StartCoroutine(InspectorWin());
        }
        else
        {
            StartCoroutine(InspectorFailed());
        }
    }

    public override void Handler_ExitPop()
    {
        pauseBox.SetActive(false);
        maskBox.SetActive(false);
        batchCDComp.UnShow();
        overCDComp.UnShow();
        // During settlement a win still plays the win sequence; every other case goes through
        // BattleOver(false).
        if (isSettlement)
        {
            if (isWin)
            {
                StartCoroutine(InspectorWin());
            }
            else 
            {
                BattleOver(false);
            }
        }
        else
        {
            BattleOver(false);
        }
    }

    protected override void CustomNotifyHandler(bool data)
    {
    }

    public override void Clear()
    {
        batchComp.UnShow();
        batchCDComp.UnShow();
        overCDComp.UnShow();
        scoreComp.UnShow();
        goalGroup.Disappear();
        popNoGroup.Disappear();
        awardComp.UnShow();
        loadingComp.Show();
        // Returns the panel to Init so that the next Appear reloads the batch count and runs
        // InspectorInit.
        SwitchState(FightPhaseType.Init);
        popGroup.Clear();
        tipCounter = 0;
        if (enemyItem != null)
        {
            enemyItem.Dispose();
        }
        enemyItem = null;
        ZAssetController.Instance.RecoverEffect();
        score = 0;
        redArmy.Dispose();
        blueArmy.Dispose();
        for (int i = 0; i < items.Length; i++)
        {
            items[i].Clear();
        }
    }

    protected override void CheckProps()
    {
        base.CheckProps();
        // Passes the player's fight props to the no-prop panel in addition to the base check.
        popNoGroup.CheckProps(redArmy.data.fightProps);
    }
    protected override void CheckReplenish()
    {
        // Runs the board move sequence, which ends in CheckSlotsState once tweens finish.
        StartCoroutine(InspectorMove());
    }

    void ScoreBulletHandle(LabelComponent item)
    {
        if (item == null) return;
        // Treats item.offset as the points the bullet carries; score was already raised when the
        // bullet was fired, so subtracting gives the old total to animate from.
        int tmp = score - (int)item.offset;
        UpdateScore(tmp, (int)item.offset);
    }

    protected override void ClickSlotHandle(PopSlotUnit slot, bool pressed)
    {
        // Input counts only while fighting or while choosing a target for an item.
        if (slot == null ||
            (phase != FightPhaseType.Fighting && 
            phase != FightPhaseType.UseItem)) return;
        // Any touch restarts the hint timer so hints do not appear while the player is active.
        tipCounter = 0;
        if (pressed)
        {
            // Pressing only highlights the group under the finger; it is skipped in item mode or
            // on slots in the Normal state.
            if (phase == FightPhaseType.UseItem || slot.state == PopStateEnum.Normal) return;
            List<PopSlotUnit> similars = popGroup.GetSimilarSlots(slot);
            if (similars == null) return;
            for (int i = 0; i < similars.Count; i++)
            {
                similars[i].isTween = true;
                similars[i].SwitchCellState(FSMStateType.Select);
            }
        }
        else
        {
            selectedSlot = slot;
            // On release in item mode with a chosen prop, the slot is the item's target instead of
            // a group to pop.
            if (phase == FightPhaseType.UseItem && usingProp != null && usingProp.ID > 0)
            {
                StartCoroutine(InspectorUseItem(slot));
            }
            else if (slot.state != PopStateEnum.Normal)
            {
                List<PopSlotUnit> similars = popGroup.GetSimilarSlots(slot);
                if (similars == null) return;
                // After settlement has begun, groups pop as scoring fireworks rather than as
                // attacks.
                if (isSettlement)
                {
                    StartCoroutine(InspectorFireworks(slot.race, similars));
                }
                else
                {
                    StartCoroutine(InspectorFire(slot.race, similars,true));
                }
            }
        }
    }

    IEnumerator InspectorFireworks(ActorRaceType race,List<PopSlotUnit> similars)
    {
        blueArmy.UpdateRound(1);
        SwitchState(FightPhaseType.Attacking);
        // The visual and audio come from the configured win skill's Select state; when the skill
        // or its effect is missing, IDs stay 0.
        long winSkillID = ConfigContext.Instance.proxy.popEffect.winSkill;

        AbilityEffectModel model = null;
        var winSkill = ConfigContext.Instance.GetSkillAttribute(winSkillID);
        if (winSkill != null)
        {
            model = ConfigContext.Instance.GetAbilityEffect(winSkill.effects);
        }
        long effectID = 0;
        long audioID = 0;
        if (model != null)
        {
            effectID = model.GetEffectByState(FSMStateType.Select);
            audioID = model.GetAudioByState(FSMStateType.Select);
        }

        int length = similars.Count;
        int tmpIndex = 0;
        // Energy is read once, so the component's visibility at the start decides energy for the
        // whole group.
        bool energy = energyComp.isActiveAndEnabled;
        while (tmpIndex < length)
        {
            PopSlotUnit slot = similars[tmpIndex];
            // Each successive slot is worth one more baseScore; with baseScore 10, three slots
            // give 10, 20 and 30, for 60 in total.
            int tmpScore = (tmpIndex + 1) * baseScore;
            ZEffectBase effect = GameObjectUtil.PlayEffect(effectID, effectPoint);
            if (effect != null)
            {
                effect.mTransform.position = slot.worldPosition;
            }
            // The flying label carries the points to the score display, where ScoreBulletHandle
            // updates the shown score.
            TriggerScoreBullet(slot.worldPosition, scoreComp.label.rectTransform.position, tmpScore);
            if (energy)
            {
                SkillAttributeModel energySkill = popGroup.GetEnergySkill(race);
                TriggerSkill(energySkill, slot, slot.worldPosition,
                    energyComp.mTransform.position,
                    false, 0, true, false, 0, race);
            }
            ZAudioManager.PlaySound(audioID, slot.view.gameObject);
            slot.CheckAroundObstacle();
            slot.UnShow();
            ++tmpIndex;
            // score is raised at once, and the displayed value catches up through the bullet
            // handler.
            score += tmpScore;
            yield return new WaitForSeconds(popInterval);
        }
        yield return new WaitForSeconds(0.2f);
        // Reports the group size as a chain for the goals before the board moves.
        goalGroup.UpdateCaromGoal(length);
        similars.Clear();
        CheckReplenish();
    }

    protected override IEnumerator InspectorReady()
    {
        scoreLabel.Show();
        // Spawns the enemy, activates obstacles, then shows the goals for their stay time before
        // the start effects.
        enemyItem.Spawn();
        yield return new WaitForSeconds(0.5f);
        popGroup.ActiveObstacles();
        yield return new WaitForSeconds(0.5f);
        PlayEffect(FightPhaseType.Ready);
        maskBox.SetActive(false);
        goalGroup.Appear();
        goalGroup.UpdateGoals();
        yield return new WaitForSeconds(goalGroup.stayTime + 1f);

        batchComp.Show();
        yield return null;
        PlayEffect(FightPhaseType.Start);
        yield return null;
        PlayBatchEffects();

        yield return new WaitForSeconds(1.6f);
        // One fight mode skips the guide check and goes straight to Fighting with the guide marked
        // over; otherwise the guide is checked first.
        if (GameSession.Instance.fightProxy.isFB)
        {
            SwitchState(FightPhaseType.Fighting);
            Action_GuideOver(null);
        }
        else
        {
            GuideController.Instance.CheckGuide();
            yield return new WaitForSeconds(0.1f);
            SwitchState(FightPhaseType.Fighting);
        }
    }

    protected override IEnumerator InspectorHappyTime()
    {
        // Waits for any running attack to finish so the performance does not overlap slot removal.
        while (phase == FightPhaseType.Attacking)
        {
            yield return null;
        }
        SwitchState(FightPhaseType.Performance);
        int count = 0;
        int stage = popGroup.activeRow;
        // Rows from activeRow down to 1 switch to Prepare, one row per frame; the second loop does
        // the same with Rising.
        while (count < stage)
        {
            List<PopSlotUnit> slots = popGroup.GetActiveRaceSlots(stage - count);
            for (int j = 0; j < slots.Count; j++)
            {
                slots[j].SwitchCellState(FSMStateType.Prepare);
            }
            count++;
            yield return 1;
        }
        yield return new WaitForSeconds(1f);

        PlayEffect(FightPhaseType.Performance);

        enemyItem.PlayState(FSMStateType.Victory);
        hpComp.UnShow();
        yield return new WaitForSeconds(2.5f);

        scoreLabel.UnShow();
        scoreComp.UpdateLabel(score + string.Empty);
        scoreComp.Show();
        scoreComp.PlayState(FSMStateType.Select);
        // Setting tipCounter to tipTime makes a hint fire on the first tick after the phase
        // returns to Fighting.
        tipCounter = tipTime;

        yield return new WaitForSeconds(2.5f);

        count = 0;
        while (count < stage)
        {
            List<PopSlotUnit> slots = popGroup.GetActiveRaceSlots(stage - count);
            for (int j = 0; j < slots.Count; j++)
            {
                slots[j].SwitchCellState(FSMStateType.Rising);
            }
            count++;
            yield return 1;
        }

        yield return new WaitForSeconds(1f);

        SwitchState(FightPhaseType.Fighting);
        // The board is back in play, and the check may now pause for a batch, offer props, or
        // start the result.
        CheckSlotsState();
    }

    IEnumerator InspectorWin()
    {
        SwitchState(FightPhaseType.Over);
        DestroyItem();

        List<PopSlotUnit> slots = popGroup.GetActiveRaceSlots();
        slots.Reverse();   // 从下往上销毁
        yield return null;
        int count = slots.Count;
        // The number of slots left on the board is reported as the Batch_Max goal.
        goalGroup.UpdateGoal(PopGoalTypeEnum.Batch_Max, count);
        awardComp.UpdateAddLabel(ZLanguageManager.GetPopupwin("PopCell.Number.Tip", count));
        awardComp.UpdateLabel(maxScore + string.Empty);
        awardComp.Show();

        yield return null;
        int index = 0;
        int countLength = 10;   // 行 满分排数
        int addScore = maxScore;    // 此次销毁的总分值
        // At most the first ten slots are removed one by one, with the bonus shrinking each time;
        // with fewer slots, all of them are used.
        if (countLength > count) countLength = count;
        long winSkillID = ConfigContext.Instance.proxy.popEffect.winSkill;

        AbilityEffectModel model = null;
        var winSkill = ConfigContext.Instance.GetSkillAttribute(winSkillID);
        if (winSkill != null)
        {
            model = ConfigContext.Instance.GetAbilityEffect(winSkill.effects);
        }
        while (index < countLength)
        {
            PopSlot(slots[0], model, false);
            index++;
            // Bonus decays quadratically; with maxScore 1000, one slot leaves 980 and five leave
            // 500, and it reaches 0 once 20 times index squared reaches maxScore.
            addScore = maxScore - 20 * index * index;
            if (addScore < 0) addScore = 0;
            awardComp.UpdateLabel(addScore + string.Empty);
            // Always takes slot 0, so the slots pop in the reversed order, and the later loop sees
            // only the rest.
            slots.RemoveAt(0);
            yield return new WaitForSeconds(0.2f);
        }
        count = slots.Count;

        index = 0;
        // Remaining slots pop one per frame with no further bonus change.
        while (index < count)
        {
            // pop is false, so neighbouring obstacles are not checked while the board is cleared.
            PopSlot(slots[index], model, false);
            index++;
            yield return null;
        }

        yield return new WaitForSeconds(1.0f);
        awardComp.UnShow();
        // The remaining bonus is added even when it is 0, but the flying label is only sent for a
        // positive bonus.
        score += addScore;
        if (addScore > 0)
        {
            TriggerScoreBullet(awardComp.label.rectTransform.position, scoreComp.label.rectTransform.position, addScore);
            yield return new WaitForSeconds(0.2f);
        }

        SendResult();
    }

    IEnumerator InspectorFailed()
    {
        SwitchState(FightPhaseType.Over);
        DestroyItem();
        hpComp.UnShow();
        // Passes false to UpdateCellState before the result is sent.
        popGroup.UpdateCellState(false);
        yield return null;
        SendResult();
    }

    IEnumerator InspectorMove()
    {
        popGroup.AutoMove();
        yield return null;
        while (popGroup.isTweening)
        {
            yield return null;
        }
        // If the fight ended while cells were moving, the phase is left as Over and no check runs.
        if (phase == FightPhaseType.Over) yield break;
        SwitchState(FightPhaseType.Fighting);
        yield return null;
        CheckSlotsState();
    }

    protected override IEnumerator InspectorFire(
        ActorRaceType race,
        List<PopSlotUnit> similars,
        bool carom)
    {
        blueArmy.UpdateRound(1);
        SwitchState(FightPhaseType.Attacking);
        int length = similars.Count;
        SkillAttributeModel defSkill = popGroup.GetCommonSkill(race);
        int tmpIndex = 0;
        long tmpOffset = 0;
        bool energy = energyComp.isActiveAndEnabled;
        int tmpScore = 0;
        while (tmpIndex < length)
        {
            PopSlotUnit slot = similars[tmpIndex];
            Vector3 toPos = popGroup.GetPosition(hitPoint);
            int tmpCount = tmpIndex + 1;
            // The chain position used for damage is capped at 16, so the seventeenth and later
            // slots deal the same as the sixteenth.
            if (tmpCount > 16) tmpCount = 16;
            if (carom)
            {
                // With carom, damage grows with position in the group; without it, each slot is
                // scored as a single pop.
                tmpOffset = CalculateDamage(defSkill, null, 0, tmpCount, race);
            }
            else
            {
                tmpOffset = CalculateDamage(defSkill, null, 0, 1, race);
            }
            // Every fifth slot (indices 0, 5, 10…) triggers the skill with the eighth flag set,
            // and the others leave it false.
            if (tmpIndex % 5 == 0)
            {
                TriggerSkill(defSkill, slot, slot.worldPosition,
                     toPos,
                     false, tmpOffset, false, true, 0, race);
            }
            else
            {
                TriggerSkill(defSkill, slot, slot.worldPosition,
                     toPos,
                     false, tmpOffset, false, false, 0, race);
            }
            if (energy)
            {
                SkillAttributeModel energySkill = popGroup.GetEnergySkill(race);
                TriggerSkill(energySkill, slot, slot.worldPosition,
                    energyComp.mTransform.position,
                    false, 0, true, false, 0, race);
            }
            popGroup.ShowDamage(slot.race, (int)tmpOffset, slot.position);
            slot.CheckAroundObstacle();
            slot.UnShow();
            UpdateDamage(tmpOffset);
            ++tmpIndex;
            // Counts each removed slot as a dead soldier on the pop group.
            popGroup.deadSoldiers++;
            // Points grow with position: the slots add 5, 10, 15…, so three slots give 30.
            tmpScore += tmpIndex * 5;
            yield return new WaitForSeconds(popInterval);
        }
        // The whole group's points are shown in one animation from the old score before score
        // itself is raised.
        UpdateScore(score, tmpScore);
        score += tmpScore;
        yield return new WaitForSeconds(0.2f);
        goalGroup.UpdateCaromGoal(length);
        CheckReplenish();
    }

    protected override IEnumerator InspectorReplenish()
    {
        Dictionary<int, AbilityEffectModel> raceEffects = popGroup.GetRaceEffects();
        // Fills every spawn slot with new cells and wires their clicks back to ClickSlotHandle.
        for (int j = 0; j < popGroup.spawnSlots.Count; j++)
        {
            popGroup.SpawnCells(popGroup.spawnSlots[j], raceEffects, ClickSlotHandle);
        }
        yield return null;
        // Waits until every new cell has finished tweening before the board is checked.
        while (popGroup.HasTweeningCell())
        {
            yield return null;
        }
        if (phase == FightPhaseType.Over) yield break;
        // The batch effect plays for the batch just incremented in UpdateBatch.
        PlayBatchEffects();
        SwitchState(FightPhaseType.Fighting);
        CheckSlotsState();
    }

    void PopSlot(PopSlotUnit slot, AbilityEffectModel model, bool pop)
    {
        if (slot == null) return;
        // The effect and sound play only for filled slots with a model; unfilled slots are just
        // hidden.
        if (model != null&& slot.isFilled)
        {
            long effectID = model.GetEffectByState(FSMStateType.Victory);
            long audioID = model.GetAudioByState(FSMStateType.Victory);
            ZEffectBase effect = GameObjectUtil.PlayEffect(effectID, effectPoint);
            if (effect != null)
            {
                effect.mTransform.position = slot.worldPosition;
            }
            ZAudioManager.PlaySound(audioID, slot.view.gameObject);
        }
        // Only a real pop checks the obstacles around the slot; the win sweep skips that step.
        if (pop)
        {
            slot.CheckAroundObstacle();
        }
        slot.UnShow();
    }

    protected override void CheckSlotsState()
    {
        // Nothing is decided while a poppable group remains or while the performance runs.
        if (popGroup.HasSimilarSlots() || phase == FightPhaseType.Performance) return;
        // The countdown length comes from config text; int.Parse throws if the value is not a
        // whole number.
        int CD = int.Parse(ConfigContext.Instance.GetConfigItem(
            GameConfigEnum.PopCell_Time_CD));
        if (isSettlement)
        {
            // In settlement, remaining batches still pause for the batch countdown.
            if(surplusBatch > 0)
            {
                batchCDComp.Show();
                batchCDComp.UpdateInfo(CD, CDEndHandle);
                SwitchState(FightPhaseType.Pause);
            }
            else
            {
                int stageSoldiers = popGroup.GetStageSoldiers();
                RoleModel owner = GameSession.Instance.account.owner;
                bool functionItems = owner.funMenus.Contains(
                    MenuFunctionType.Prop);
                // With soldiers left on the stage and the prop menu unlocked, the player is
                // offered props instead of ending at once.
                if (stageSoldiers > 0 && functionItems)
                {
                    if (isWin)
                    {
                        popNoGroup.UpdateTip(ZLanguageManager.GetPopupwin("PopCell.Prop.Win"));
                    }
                    else
                    {
                        popNoGroup.UpdateTip(ZLanguageManager.GetPopupwin("PopCell.Prop.Failed"));
                    }
                    popNoGroup.Appear();
                }
                else
                {
                    if (isWin)
                    {
                        StartCoroutine(InspectorWin());
                    }
                    else
                    {
                        StartCoroutine(InspectorFailed());
                    }
                }
            }
        }
        else
        {
            // Outside settlement, remaining batches pause for the countdown; SwitchState moves the
            // phase to Pause, which FixedUpdate does not time.
            if (surplusBatch > 0)
            {
                batchCDComp.Show();
                batchCDComp.UpdateInfo(CD, CDEndHandle);
                SwitchState(FightPhaseType.Pause);
            }
            else
            {
                int stageSoldiers = popGroup.GetStageSoldiers();
                // If stage soldiers reach similarCount, the fight is not lost yet: props are
                // offered, or without them an over countdown runs. Otherwise the fight is lost.
                if (stageSoldiers >= popGroup.similarCount)
                {
                    RoleModel owner = GameSession.Instance.account.owner;
                    bool functionItems = owner.funMenus.Contains(
                        MenuFunctionType.Prop);
                    if (functionItems)
                    {
                        popNoGroup.UpdateTip(ZLanguageManager.GetPopupwin("PopCell.Prop.Failed"));
                        popNoGroup.Appear();
                    }
                    else
                    {
                        overCDComp.Show();
                        overCDComp.UpdateInfo(CD, CDEndHandle);
                    }
                }
                else
                {
                    BattleOver(false);
                }
            }
        }
    }

    protected override void TriggerItemBefore()
    {
        // Using an item hides any running countdown and restores the pause button, so the
        // countdown cannot expire during the item.
        if (batchCDComp.isActiveAndEnabled)
        {
            batchCDComp.UnShow();
            pauseButton.SetActive(true);
        }
        if (overCDComp.isActiveAndEnabled)
        {
            overCDComp.UnShow();
            pauseButton.SetActive(true);
        }
    }

    protected override void TriggerItemAfter()
    {
    }

    protected void TriggerScoreBullet(Vector3 emitPos, Vector3 aimPos, int num)
    {
        // The label comes from the asset pool under effectPoint, and ScoreBulletHandle is
        // registered on each activation.
        LabelComponent bullet = ZAssetController.Instance.ActivateAsset<LabelComponent>(labelPrefab, effectPoint);
        bullet.AddListener(ScoreBulletHandle);
        bullet.mTransform.position = emitPos;
        bullet.UpdateInfo(aimPos, effectPoint, num);
    }

    void UpdateScore(int start, int num)
    {
        scoreLabel.AnimatNumber(start, num);
        // The Score goal advances by the amount gained, not by the new total.
        goalGroup.UpdateGoal(PopGoalTypeEnum.Score, num);
        if (this.scoreComp.isActiveAndEnabled)
        {
            // The large score display, shown during the performance, is kept at the new total.
            scoreComp.UpdateLabel((start + num) + string.Empty);
        }
    }

    void PlayBatchEffects()
    {
        PopLevelInfo info = GameSession.Instance.fightProxy.popLevel;
        AbilityEffectModel model = ConfigContext.Instance.GetAbilityEffect(info.effects);
        if (model == null) return;
        // The batch number is cast to FSMStateType, so batch 1 uses the effect configured for the
        // state with value 1, and so on.
        long effectID = model.GetEffectByState((FSMStateType)nowBatch);
        long audioID = model.GetAudioByState((FSMStateType)nowBatch);

        ZEffectBase effect = GameObjectUtil.PlayEffect(effectID, effectPoint);
        if (effect != null)
        {
            effect.mTransform.localPosition = Vector3.zero;
        }
        ZAudioManager.PlaySound(audioID, popGroup.gameObject);
    }

    void PlaySkillEffect(SkillAttributeModel skill)
    {
        if (skill == null) return;
        AbilityEffectModel model = ConfigContext.Instance.GetAbilityEffect(skill.effects);
        if (model == null) return;
        long effectID = model.GetEffectByState(FSMStateType.Select);
        long audioID = model.GetAudioByState(FSMStateType.Select);

        ZEffectBase effect = GameObjectUtil.PlayEffect(effectID, effectPoint);
        if (effect != null)
        {
            effect.mTransform.localPosition = Vector3.zero;
        }
        ZAudioManager.PlaySound(audioID, popGroup.gameObject);
    }

    public void Handler_PointerDown()
    {

    }

    public void Handler_PointerUp(BaseEventData data)
    {
        // A swipe counts only while the batch countdown is visible.
        if (!batchCDComp.isActiveAndEnabled) return;
        PointerEventData eventData = (PointerEventData)data;
        MoveDirection direction = MathUtil.GetDirection(eventData.pressPosition, eventData.position);

        // Swiping down skips the wait when a batch remains, and any other direction is ignored.
        if (direction == MoveDirection.Down && surplusBatch > 0)
        {
            batchCDComp.UnShow();
            UpdateBatch();
        }
    }
    void CDEndHandle()
    {
        // When the countdown ends, the next batch starts if one remains; otherwise the fight
        // exits.
        if (surplusBatch > 0)
        {
            batchCDComp.UnShow();
            UpdateBatch();
        }
        else
        {
            Handler_ExitPop();
        }
    }

    void UpdateBatch()
    {
        // Cancel is set before the increment and before stopping coroutines, so no old sequence
        // resumes.
        SwitchState(FightPhaseType.Cancel);
        nowBatch++;
        batchComp.UpdateLabel(nowBatch + "/" + totalBatch);
        // Stops every running sequence, including the move that scheduled the countdown, before
        // the board refills.
        StopAllCoroutines();
        StartCoroutine(InspectorReplenish());
    }

    protected override void BattleOver(bool win)
    {
        // Runs only once per fight, and later calls return at once because isSettlement stays true
        // until the panel is reset.
        if (isSettlement) return;
        batchCDComp.UnShow();
        overCDComp.UnShow();
        pauseButton.SetActive(false);
        isSettlement = true;
        // popGroup.Disappear receives the result before isWin is stored.
        popGroup.Disappear(win);
        isWin = win;
        if (win)
        {
            // A win plays the performance and returns to Fighting for fireworks pops; a loss goes
            // straight to the failure result.
            StartCoroutine(InspectorHappyTime());
        }
        else
        {
            StartCoroutine(InspectorFailed());
        }
    }
}
