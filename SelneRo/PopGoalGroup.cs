using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using DG.Tweening;

using ZStart.Core;
using ZStart.Core.Util;
using ZStart.Core.Enum;
using ZStart.Core.Model;
using ZStart.Core.Manager;
using ZStart.Core.Controller;
using SelneRo.Fight.Enum;
using UnityEngine.UI;
using SelneRo.Fight.Manager;

/// <summary>
/// Shows a level's star goals, flies each goal icon from the large goal list into its star slot,
/// and tracks progress as pops and caroms come in.
/// </summary>
public class PopGoalGroup : GameGroup
{
    public Transform effectBox;

    public Transform contentBox;

    public Text winTipLabel;

    /// <summary>
    /// 血量成员
    /// </summary>
    public SliderLabelComponent hpComp;

    /// <summary>
    /// Index-matched with starComps and goalList: entry i of each describes the same goal, so the
    /// arrays must have the same length and order.
    /// </summary>
    public IconLabelComponent[] starGoals;

    public IconLabelComponent[] starComps;

    /// <summary>
    /// 星级条件列表
    /// </summary>
    public List<GoalDetail> goalList;

    public float stayTime;

    /// <summary>
    /// 当前得取的星级
    /// </summary>
    public int star
    {
        get
        {
            int count = 0;
            for (int i = 0; i < goalList.Count; i++)
            {
                if (goalList[i].hadReached)
                {
                    count++;
                }
            }
            return count;
        }
    }

    protected override void Init()
    {
        goalList = new List<GoalDetail>();
        // The config value is parsed as seconds. A missing or non-numeric entry throws here during
        // Init.
        stayTime = float.Parse(ConfigContext.Instance.GetConfigItem(GameConfigEnum.PopCell_Time_Goal));
    }

    /// <summary>
    /// 显示窗体
    /// </summary>
    public override void Appear()
    {
        if (!contentBox.gameObject.activeInHierarchy)
        {
            contentBox.gameObject.SetActive(true);
        }
        // Starts almost flat (0.01 rather than 0) and tweens to full height, which gives the open
        // animation.
        contentBox.localScale = new Vector3(1, 0.01f, 1);
        contentBox.DOScaleY(1, 0.2f);
    }

    /// <summary>
    /// 关闭窗体
    /// </summary>
    public override void Disappear()
    {
        for (int i = 0; i < starComps.Length; i++)
        {
            starComps[i].UnShow();
        }
        if (contentBox.gameObject.activeInHierarchy)
        {
            contentBox.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Waits stayTime, then launches one fly per goal 0.1s apart, then closes the box. With 3 goals
    /// the box starts shrinking at stayTime + 0.3 + 0.5 seconds.
    /// </summary>
    private IEnumerator FlyInspector(int length)
    {
        yield return new WaitForSeconds(stayTime);
        
        float time = 0.5f;

        int index = 0;
        while (index < length)
        {
            FlyToTarget(starGoals[index], starComps[index], time);
            index++;
            yield return new WaitForSeconds(0.1f);
        }
        yield return new WaitForSeconds(0.5f);

        // Kills any open tween still running so the close tween does not fight it.
        DOTween.Kill(contentBox);
        contentBox.localScale = new Vector3(1, 1, 1);
        contentBox.DOScaleY(0, 0.2f).OnComplete(ScaleComplete);
        
    }

    public List<GoalInfo> GetSettlements()
    {
        List<GoalInfo> list = new List<GoalInfo>();
        for (int i = 0; i < goalList.Count; i++)
        {
            GoalDetail detail = goalList[i];
            GoalInfo goal = new GoalInfo
            {
                type = detail.type,
                reached = detail.hadReached,
                number = detail.aimNumber,
                tip = ZLanguageManager.GetPopupwin("Pop.Goal." + detail.type,detail.aimNumber)
            };
            list.Add(goal);
        }
        return list;
    }

    /// <summary>
    /// Uses a pooled icon that copies the source sprite and size, moves it to the star slot, and
    /// hides the source at once. If the pool returns nothing, the source stays visible and the star
    /// is never shown.
    /// </summary>
    private void FlyToTarget(IconLabelComponent fromComp, IconLabelComponent toComp, float time)
    {
        IconLabelComponent comp = ZAssetController.Instance.ActivateAsset<IconLabelComponent>(mTransform);
        if (comp == null)
        {
            return;
        }
        comp.UpdateIcon(fromComp.iconSprite.sprite);
        comp.mTransform.sizeDelta = fromComp.iconSprite.rectTransform.sizeDelta;
        comp.mTransform.position = fromComp.mTransform.position;
        comp.mTransform.DOMove(toComp.mTransform.position, time).OnComplete(() => FlyComplete(comp, toComp));
        fromComp.UnShow();
    }

    /// <summary>
    /// 飞行结束
    /// </summary>
    private void FlyComplete(GoalDetail goal, Transform target, IconLabelComponent comp)
    {
    	PopPhaseInfo info = ConfigContext.Instance.proxy.popEffect.GetPhaseInfo(FightPhaseType.Pop_Collect_Goal);
        ZEffectBase effect = GameObjectUtil.PlayEffect(info.effect, effectBox);
        if (effect != null)
        {
            effect.mTransform.position = comp.mTransform.position;
        }
        if (info.audio > 0)
        {
            ZAudioManager.PlaySound(info.audio, comp.gameObject);
        }
        if (!goal.hadReached && LogicUtil.IsConditioned(goal.type,goal.nowNumber,goal.aimNumber))
        {
            goal.hadReached = true;

            comp.UpdateLabel(string.Empty);
            comp.ShowBackgroud(true);
            comp.bgSprite.rectTransform.localScale = new Vector3(4, 4, 4);
            comp.bgSprite.rectTransform.DOScale(1, 0.3f).SetEase(Ease.InCubic);
        }
        // The effect is recycled, so its move tween is killed first to stop it running on a reused
        // object.
        DOTween.Kill(target);
        ZAssetController.Instance.DeActivateEffect(target);
    }

    private void ScaleComplete()
    {
        if (contentBox.gameObject.activeInHierarchy)
        {
            contentBox.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 飞行结束
    /// </summary>
    /// <param name="star">当前对应的星级组件</param>
    /// <param name="comp">当前icon组件</param>
    private void FlyComplete(IconLabelComponent comp, IconLabelComponent star)
    {
        int id = int.Parse(ConfigContext.Instance.GetConfigItem(GameConfigEnum.Effect_Resource_Update));
        ZEffectBase effect = GameObjectUtil.PlayEffect(id, effectBox);
        if (effect != null)
        {
            effect.mTransform.position = comp.mTransform.position;
        }
        // Kills the move tween before the icon goes back to the pool.
        DOTween.Kill(comp.gameObject);
        ZAssetController.Instance.DeActivateAsset(comp.mTransform);
        star.Show();
        // Only the first star's arrival fills the hp bar, from 0 to 1.
        if (star == starComps[0])
        {
            hpComp.UpdateAmount(0);
            hpComp.Show();
            hpComp.AnimationAmout(1);
        }
    }

    /// <summary>
    /// Rebuilds goalList from the current level. Goals beyond starComps.Length are dropped, and
    /// extra slots are hidden. If goals is null, goalList stays empty and no fly-in runs.
    /// </summary>
    public void UpdateGoals()
    {
        goalList.Clear();
        PopLevelInfo info = GameSession.Instance.fightProxy.popLevel;
        winTipLabel.text = info.description;
        GoalInfo[] goals = GameSession.Instance.fightProxy.popLevel.goals;
        if(goals == null)
        {
            return;
        }

        int where = 0;

        for (int i = 0; i < starComps.Length; i++)
        {
            if (i < goals.Length)
            {
                starComps[i].UnShow();
                GoalInfo goal = goals[i];

                Sprite goalSprite = ZIconController.Instance.GetGoalIcon((int)goal.type);

                starComps[i].UpdateIcon(goalSprite);
                if (goalSprite == null)
                {
                    // With no icon the count is left blank.
                    starComps[i].UpdateLabel(string.Empty);
                }
                else
                {
                    starComps[i].UpdateLabel(string.Empty + goal.number);
                }
                starComps[i].ShowBackgroud(false);
                starGoals[i].UpdateIcon(goalSprite);
                starGoals[i].UpdateLabel(ZLanguageManager.GetPopupwin("Pop.Goal." + goal.type, goal.number));
                starGoals[i].Show();

                where++;

                GoalDetail detail = new GoalDetail();
                detail.type = goal.type;
                detail.nowNumber = 0;
                detail.aimNumber = goal.number;
                goalList.Add(detail);
            }
            else
            {
                starGoals[i].UnShow();
            }
        }

        if (where > 0)
        {
            // Runs only when at least one goal exists, because FlyInspector indexes starGoals and
            // starComps up to this count.
            StartCoroutine(FlyInspector(where));
        }
    }

    /// <summary>
    /// 更新撞库条件
    /// </summary>
    /// <param name="num">撞库宝石个数</param>
    public void UpdateCaromGoal(int num)
    {
        PopGoalTypeEnum type = GameSession.Instance.fightProxy.popLevel.GetCaromType();
        //当前撞库的条件信息
        GoalDetail detail = GetGoalData(type);
        // Thresholds run from highest to lowest, and a stronger carom also satisfies weaker carom
        // goals. For example, num 14 counts for Carom_3, Carom_2 and Carom_1 goals but not for
        // Carom_4. Counts of 5 or fewer do nothing.
        if (num > 15)
        {
            if (detail != null)
            {
                detail.AddNumber(1);
            }
            PlayGoalEffect(PopGoalTypeEnum.Carom_4, type);
        }
        else if (num > 12)
        {
            if (detail != null && type != PopGoalTypeEnum.Carom_4)
            {
                detail.AddNumber(1);
            }
            PlayGoalEffect(PopGoalTypeEnum.Carom_3, type);
        }
        else if (num > 9)
        {
            if (detail != null)
            {
                if (type == PopGoalTypeEnum.Carom_2 || type == PopGoalTypeEnum.Carom_1)
                {
                    detail.AddNumber(1);
                }
            }
            PlayGoalEffect(PopGoalTypeEnum.Carom_2, type);
        }
        else if (num > 5)
        {
            if (detail != null)
            {
                if (type == PopGoalTypeEnum.Carom_1)
                {
                    detail.AddNumber(1);
                }
            }
            PlayGoalEffect(PopGoalTypeEnum.Carom_1, type);
        }
    }

    /// <summary>
    /// Plays the effect of effectType but updates the star of the aimType goal, so a Carom_4 effect
    /// can credit a Carom_1 goal. Only the first matching goal is handled.
    /// </summary>
    public void PlayGoalEffect(PopGoalTypeEnum effectType,PopGoalTypeEnum aimType)
    {
        PopEffectModel popModel = ConfigContext.Instance.proxy.popEffect;
        PopGoalInfo info = popModel.GetGoalEffectInfo(effectType);
        ZEffectBase effect = GameObjectUtil.PlayEffect(info.effect,effectBox);
        if (effect != null)
        {
            effect.mTransform.position = mTransform.position;
        }

        GoalDetail detail;
        for (int i = 0; i < goalList.Count; i++)
        {
            detail = goalList[i];
            if (detail.type == aimType)
            {
                IconLabelComponent starComp = starComps[i];
                // The remaining count is shown and is blank once it reaches zero. Here the label
                // is written after the caller has already added to the count.
                if (detail.surplus > 0)
                {
                    starComp.UpdateLabel(detail.surplus + string.Empty);
                }
                else
                {
                    starComp.UpdateLabel(string.Empty);
                }

                // With an effect, reaching is settled when the fly lands. Without one, it is
                // settled at once.
                if (effect != null)
                {
                    if (!detail.hadReached)
                    {
                        effect.mTransform.DOMove(starComp.mTransform.position, 0.5f).SetDelay(0.5f).OnComplete(() => FlyComplete(detail, effect.mTransform, starComp));
                    }
                }
                else if (!detail.hadReached && LogicUtil.IsConditioned(detail.type, detail.nowNumber, detail.aimNumber))
                {
                    detail.hadReached = true;
                    starComp.ShowBackgroud(true);
                }
                ZAudioManager.PlaySound(info.audio, starComp.gameObject);
                break;
            }
        }
    }

    public GoalDetail GetGoalData(PopGoalTypeEnum type)
    {
        for (int i = 0; i < goalList.Count; i++)
        {
            if (goalList[i].type == type)
            {
                return goalList[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Returns false when the level has no goal of this type, otherwise whether that goal is now
    /// reached.
    /// </summary>
    public bool UpdateGoal(PopGoalTypeEnum type, int num)
    {
        GoalDetail data = GetGoalData(type);
        if (data == null)
        {
            return false;
        }
        PopEffectModel popModel = ConfigContext.Instance.proxy.popEffect;
        GoalDetail detail;
        for (int i = 0; i < goalList.Count; i++)
        {
            detail = goalList[i];
            if (detail.type == type)
            {
                IconLabelComponent starComp = starComps[i];
                detail.AddNumber(num);
                if (detail.surplus > 0)
                {
                    starComp.UpdateLabel(detail.surplus + string.Empty);
                }
                else
                {
                    starComp.UpdateLabel(string.Empty);
                }
                PopGoalInfo info = popModel.GetGoalEffectInfo(type);
                ZEffectBase effect = GameObjectUtil.PlayEffect(info.effect,effectBox);
                if (effect != null)
                {
                    effect.mTransform.position = mTransform.position;
                    if (!detail.hadReached)
                    {
                        // The lambda captures detail, which is reassigned by the loop; the break
                        // right after keeps the captured value fixed.
                        effect.mTransform.DOMove(starComp.mTransform.position, 0.5f).SetDelay(0.5f).OnComplete(() => FlyComplete(detail, effect.mTransform, starComp));
                    }
                }
                else if (!detail.hadReached && LogicUtil.IsConditioned(detail.type, detail.nowNumber, detail.aimNumber))
            	{
            		detail.hadReached = true;
                    starComp.UpdateLabel(string.Empty);
                    starComp.ShowBackgroud(true);
		            starComp.bgSprite.rectTransform.localScale = new Vector3(4, 4, 4);
		            starComp.bgSprite.rectTransform.DOScale(1, 0.3f).SetEase(Ease.InCubic);
            	}
                ZAudioManager.PlaySound(info.audio, starComp.gameObject);
                break;
            }
        }
        return data.hadReached;
    }

    /// <summary>
    /// One star goal's progress. hadReached is set only by the group and is not recomputed from the
    /// counts.
    /// </summary>
    [System.Serializable]
    public class GoalDetail
    {
        public PopGoalTypeEnum type;

        public int nowNumber;

        public int aimNumber;

        public bool hadReached;

        /// <summary>
        /// 是否完成
        /// </summary>
        public bool isComplete
        {
        	get
        	{
        		return nowNumber >= aimNumber ? true : false;
        	}
        }

        /// <summary>
        /// 剩余量
        /// </summary>
        public int surplus
        {
            get
            {
                // Clamped at zero, so overshooting the aim shows as none remaining. For example,
                // aim 10 and now 13 gives 0.
                int count = aimNumber - nowNumber;
                if(count < 0)
                {
                    count = 0;
                }
                return count;
            }
        }

        public void AddNumber(int num)
        {
            nowNumber += num;
        }

        public void ReduceNumber(int num)
        {
            nowNumber -= num;
        }
    }

}
