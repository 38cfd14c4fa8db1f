/*
 * Runs a timed round of the pop fight. When Appear starts in the Init phase, it sets the time
 * limit from the level number plus the battle-time bonus of each ready prop. InspectorReady then
 * plays the intro and moves the round to Fighting. FixedUpdate counts elapsed time, drives the
 * alarm, tip and combo counters, and opens a buy window when time runs out. Buying adds seconds
 * through AddBattleNumber and resumes the round, while declining exits the fight. BattleOver
 * settles once and hands off to a win or fail coroutine, and each of these ends in SendResult with
 * isWin set.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using SelneRo.IO.Enum;
using SelneRo.IO.Manager;
using SelneRo.IO.Model;
using ZStart.Core.Controller;
using ZStart.Core.Enum;
using ZStart.Core.Manager;
using ZStart.Core.Model;
using ZStart.Core.Util;
using SelneRo.Fight.Enum;
using SelneRo.Fight.Manager;

public class PopTimePanel : PopFightPanel
{
    public HUDText timeHUDTool;
    public IconLabelComponent timeComp;
    public Image timeAlarmImage;

    public IconLabelComponent clockComp;
    public IconLabelComponent goalComp;

    /// <summary>
    /// Set to true in Appear and cleared only by Action_GuideOver; while it is true, FixedUpdate
    /// counts nothing.
    /// </summary>
    public bool timePause;
    /// <summary>
    /// Seconds elapsed in the Fighting or CreateEx phase; it is zeroed in Appear and never lowered
    /// when time is bought.
    /// </summary>
    public float timeCounter;

    /// <summary>
    /// Remembers whether the alarm image is on, so UpdateAlarm is called only when that state
    /// changes.
    /// </summary>
    public bool isAlarm;

    /// <summary>
    /// Anchored position the clock is put back to on each setup, because the intro tweens it to
    /// (0,0).
    /// </summary>
    public Vector2 clockDefPos = new Vector2(-185, 450);

    /// <summary>
    /// Time limit in seconds; it is overwritten in Appear and raised by AddBattleNumber.
    /// </summary>
    public float battleTime = 60f;

    /// <summary>
    /// Rounds up, so the label reads 1s until the limit is fully used: with a limit of 60 and 59.3
    /// elapsed, 0.7 becomes 1, and at 60 or more elapsed the value is 0 or below.
    /// </summary>
    public int surplusTime { get { return Mathf.CeilToInt(battleTime - timeCounter); } }

	public override void Appear ()
	{
		base.Appear ();

        // Setup runs only from Init; appearing in any other phase leaves the running round as it
        // is.
        if (phase == FightPhaseType.Init)
        {
            isAlarm = false;
            UpdateAlarm(timeAlarmImage, false);

            timeCounter = 0;
            timePause = true;

            // The level number is the base limit in seconds; for example, 45 plus two props worth
            // 10 each gives 65.
            battleTime = GameSession.Instance.fightProxy.popLevel.number;

            List<long> readyProps = GameSession.Instance.fightProxy.readyProps;
            for (int i = 0; i < readyProps.Count; i++)
            {
                PropBaseModel propAttribute = ConfigContext.Instance.GetPropAttribute(readyProps[i]);
                if (propAttribute != null)
                {
                    // Each prop bonus is cut to a whole number before it is added, and props with
                    // no config are skipped.
                    battleTime += (int)propAttribute.attribute.GetBasic(AttributeType.BattleTime);
                }
            }

            goalComp.Show();
            clockComp.mTransform.anchoredPosition = clockDefPos;
            clockComp.UpdateLabel(battleTime + "s");
            timeComp.UpdateLabel(battleTime + "s");

            goalComp.UpdateLabel(ZLanguageManager.GetPopupwin("PopCell.Time.Tip", battleTime));

            popGroup.maxSoldiers = int.MaxValue;

            StartCoroutine(InspectorInit());
        }
	}

    void FixedUpdate()
    {
        // Nothing ticks while the guide holds the pause or outside Fighting and CreateEx, so the
        // Pause set by ShowBuyWindow freezes the clock. Inside FixedUpdate, Time.deltaTime yields
        // the fixed step.
        if (!timePause && (phase == FightPhaseType.Fighting || phase == FightPhaseType.CreateEx))
        {
            caromTime += Time.deltaTime;
            if (!tipPause)
            {
                tipCounter += Time.deltaTime;
            }

            // A combo lapses once caromInterval has passed; clearing the count and the race lets
            // the next chain start fresh.
            if (caromTime > caromInterval)
            {
                caromCounter = 0;
                caromRace = ActorRaceType.None;
            }

            // After tipTime seconds of unpaused play, cells are hinted and the tip timer restarts.
            if (tipCounter > tipTime)
            {
                popGroup.TipCells();
                tipCounter = 0f;
            }

            timeCounter += Time.deltaTime;

            int surltime = surplusTime;

            // Both comparisons are strict, so at exactly alarmTime the alarm keeps its current
            // state, and bought time that lifts the value above alarmTime turns it off again.
            if (surltime < alarmTime && !isAlarm)
            {
                isAlarm = true;
                UpdateAlarm(timeAlarmImage, true);
            }
            else if (surltime > alarmTime && isAlarm)
            {
                isAlarm = false;
                UpdateAlarm(timeAlarmImage, false);
            }

            timeComp.UpdateLabel(surltime + "s");
            
            // Time is up once the remaining time drops below 1; isSettlement stops this from
            // firing after BattleOver has begun.
            if (surltime < 1 && !isSettlement)
            {
                ShowBuyWindow();
            }
        }
    }

    /// <summary>
    /// The intro runs in a fixed order: goal banner, clock pop-in, banner collapse, clock shrinks
    /// away, then the Fighting phase. Each wait matches the 0.2s tween before it.
    /// </summary>
    protected override IEnumerator InspectorReady()
    {
        PlayEffect(FightPhaseType.Guide);

        maskBox.SetActive(true);
        goalComp.transform.localScale = new Vector3(1, 0.01f, 1);
        goalComp.transform.DOScaleY(1f, 0.2f);

        yield return new WaitForSeconds(0.2f);

        clockComp.gameObject.SetActive(true);

        clockComp.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
        clockComp.transform.DOScale(new Vector3(1.3f, 1.3f, 1.3f), 0.2f);

        yield return new WaitForSeconds(0.8f);

        goalComp.transform.DOScaleY(0.01f, 0.2f);
        yield return new WaitForSeconds(0.2f);
        goalComp.UnShow();

        timeComp.Show();

        // One frame passes after the time label is shown, before the clock tweens back to full
        // size and moves to the centre.
        yield return null;

        clockComp.transform.DOScale(Vector3.one, 0.2f);
        clockComp.mTransform.DOAnchorPos(new Vector2(0, 0), 0.2f);

        yield return new WaitForSeconds(0.2f);

        clockComp.transform.DOScale(0.01f, 0.2f);

        yield return new WaitForSeconds(0.2f);

        clockComp.gameObject.SetActive(false);

        maskBox.SetActive(false);

        yield return null;

        PlayEffect(FightPhaseType.Ready);

        yield return new WaitForSeconds(0.05f);

        SwitchState(FightPhaseType.Fighting);

		// Guide checking comes only after the state is Fighting. Control is then handed to the
		// guide, whose end unpauses the timer.
		GuideController.Instance.CheckGuide(true);
    }

    /// <summary>
    /// Fail path: waits while the phase is CreateEx, then moves to Over, hides the HP bar and
    /// disables the cells, and one frame later sends a lost result.
    /// </summary>
    IEnumerator InspectorFailed()
    {
        while (phase == FightPhaseType.CreateEx)
        {
            yield return null;
        }

        SwitchState(FightPhaseType.Over);

        hpComp.UnShow();

        popGroup.UpdateCellState(false);

        yield return null;

        isWin = false;
        SendResult();
    }
	
	/// <summary>
	/// Win path, also used whenever the guide is incomplete: once CreateEx ends, every slot from
	/// GetRandomSlots is cleared in batches, then the non-normal slots that jumped to the top fly
	/// off again before a won result is sent.
	/// </summary>
	IEnumerator InspectorWin()
    {
        while (phase == FightPhaseType.CreateEx)
        {
            yield return null;
        }

        SwitchState(FightPhaseType.Over);

        hpComp.UnShow();

        List<PopSlotUnit> units = popGroup.GetRandomSlots();

        int count = 0;
        int number = units.Count;

        // Batch sizing: above 8 slots, group is ceil(n/8f) and the batch size is the integer
        // n/group, so 20 slots give group 3 and batches of 6, 6, 6 and 2. With 8 or fewer slots,
        // each batch holds one slot, and an empty list skips the loop.
        int group = 8;
        if(number > 8)
        {
            group = Mathf.CeilToInt(number / 8f);
        }
        else
        {
            group = number;
        }
        if (group < 1) group = 1;

        int index = Mathf.CeilToInt(number / group);

        List<PopSlotUnit> flyUnits = new List<PopSlotUnit>();

        while(units.Count > 0)
        {
            for (int i = 0; i < index; i++)
            {
                if (units.Count > 0)
                {
                    PopSlotUnit slot = units[0];

                    // Slots not in the Normal state jump to the top rect inside the front box and
                    // are kept for the second flight; Normal slots are simply deactivated.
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

        // Slots still on the deactive list are deactivated one per frame, then the coroutine waits
        // until no cell is tweening before the second flight begins.
        List<PopSlotUnit> deactiveSlots = popGroup.GetDeActiveSlots();

        count = 0;
        while (count < deactiveSlots.Count)
        {
            deactiveSlots[count].Deactive();
            ++count; yield return null;
        }

        while (popGroup.HasTweeningCell())
        {
            yield return null;
        }

        count = 0;
        number = flyUnits.Count;
        group = 8;

        if (number > 8)
        {
            // Integer division here: 20 fly units gives group 2, index 10 and effectNum 2. With 8
            // or fewer, group stays 8 and index is at most 1.
            group = Mathf.CeilToInt(number / 8);
        }

        if (group < 1)
        {
            group = number;
        }

        index = Mathf.CeilToInt(number / (float)group);

        // effectNum is the integer n/8, so 20 units give 2. With 8 or fewer units it is 0, and
        // Random.Range(0, 0) returns 0, so the first round gets the effect.
        int effectNum = Mathf.CeilToInt(number / 8);

        while (count < group)
        {
            int tmpIndex = UnityEngine.Random.Range(0, effectNum);

            bool eff = false;
            // Only the round whose count equals the random tmpIndex can show the effect. Within
            // that round, only the first unit whose random iind matches its position gets it, and
            // eff is then cleared, so a round gives at most one effect jump.
            if (count == tmpIndex) eff = true;

            for (int i = 0; i < index; i++)
            {
                int iind = UnityEngine.Random.Range(0, index);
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
            // Rounds are spaced 0.1s apart, and a final 0.1s passes before the result is sent.
            ++count; yield return new WaitForSeconds(0.1f);
        }

        yield return new WaitForSeconds(0.1f);

        isWin = true;
        SendResult();
    }

	public override void Clear ()
	{
		// The state goes back to Init, so the next Appear runs the full setup again.
		SwitchState(FightPhaseType.Init);
		popGroup.Clear();

        // The tip timer starts again from zero for the next round.
        tipCounter = 0f;

        ZAssetController.Instance.RecoverEffect();

        // Both armies are disposed here and again in BattleOver.
        redArmy.Dispose();
        blueArmy.Dispose();

        for (int i = 0; i < items.Length; i++)
        {
            items[i].Clear();
        }
	}

    /// <summary>
    /// A custom bool notice that arrives while the round is paused, which is the state
    /// ShowBuyWindow leaves, shows the buy window again.
    /// </summary>
    protected override void CustomNotifyHandler(bool data)
    {
        if (phase == FightPhaseType.Pause)
        {
            ShowBuyWindow();
        }
    }

    protected override void Action_GuideOver(object data)
    {
        tipPause = false;
        timePause = false;
    }

    /// <summary>
    /// Receives the player's choice from the buy window. On yes, if the price for buyNumber exceeds
    /// the owner's gems, the window closes and a gem purchase is requested; otherwise the add-time
    /// item is triggered, and the window closes only if that call returns true. On no, the window
    /// closes and the pop fight is exited.
    /// </summary>
    void BuyTimeHandler(bool sure)
    {
        if (sure)
        {
            StoreItemInfo storeProp = ConfigContext.Instance.proxy.store.GetPropByGainType(AttributeType.BattleTime);
            int price = storeProp.GetPrice(buyNumber);
            RoleModel owner = GameSession.Instance.account.owner;
            if (price > owner.gem.basic)
            {
                Alert.Close();
                IONotifyManager.SendNotify(IONotifyType.OnBuyGem, null);
            }
            else
            {
                bool result = TriggerProp(PopItemTypeEnum.AddTime);
                if (result)
                {
                    Alert.Close();
                }
            }
        }
        else
        {
            Alert.Close();
            Handler_ExitPop();
        }
    }

    protected override void AddBattleNumber(float number, PopItemTypeEnum type)
    {
        // Bought seconds extend the limit and do not reset the counter, so the time left grows by
        // exactly `number`. Switching back to Fighting resumes the clock.
        battleTime += number;

        timeHUDTool.Add("+" + number, 0, Vector3.zero);
        timeComp.UpdateLabel(surplusTime + "s");

        SwitchState(FightPhaseType.Fighting);
    }

    /// <summary>
    /// Finds the store item that grants battle time, fills the window with its price for buyNumber
    /// and its seconds, then removes the held item and pauses so that FixedUpdate stops counting.
    /// </summary>
    void ShowBuyWindow()
    {
        StoreItemInfo storeProp = ConfigContext.Instance.proxy.store.GetPropByGainType(AttributeType.BattleTime);
        PropAttributeModel attrInfo = ConfigContext.Instance.GetPropAttribute(storeProp.prop);
        int price = storeProp.GetPrice(buyNumber);

        PopBuyWindow popWin = Alert.ShowWindow<PopBuyWindow>();
        popWin.UpdateInfo(price, (int)attrInfo.attribute.GetBasic(AttributeType.BattleTime), new UnityEngine.Events.UnityAction<bool>(BuyTimeHandler), PopItemTypeEnum.AddTime);

        DestroyItem();
        SwitchState(FightPhaseType.Pause);
    }

    /// <summary>
    /// After the win's performance the soldiers leave the board and the result is sent.
    /// </summary>
    protected override void CheckPerformance()
    {
        StartCoroutine(InspectorWin());
    }

    /// <summary>
    /// isSettlement makes this run only once. It clears combo state, removes the items and armies,
    /// and fades the defender. With the guide complete, a win plays InspectorHappyTime and a loss
    /// plays InspectorFailed; with the guide incomplete, InspectorWin runs whatever the outcome.
    /// </summary>
    protected override void BattleOver(bool win)
    {
        if (isSettlement) return;
        isSettlement = true;

        caromRace = ActorRaceType.None;
        caromCounter = 0;

        popGroup.Disappear(win);

        DestroyItem();

        redArmy.Dispose();
        blueArmy.Dispose();
        defender.DOFade(0, 0.5f);

        if (GuideController.Instance.isComplete)
        {
            if(win)
            {
                StartCoroutine(InspectorHappyTime());
            }
            else
            {
                StartCoroutine(InspectorFailed());
            }
        }
        else
        {
            StartCoroutine(InspectorWin());
        }
    }
}
