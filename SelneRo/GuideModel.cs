/*
 * Describes tutorial guides. A GuideModel holds ordered GuidePhaseInfo phases, and each phase
 * carries conditions and GuideSpecialInfo entries keyed by step. GuideTargetDetail finds the UI
 * transforms a step points at: GetTargets resolves them under initialParent once and caches them
 * in targets, and ContainTarget and SwitchParent both work on that cached list. GuideModel keeps a
 * cursor, index, so that GetNextPhaseInfo walks phases forward across calls until Reset puts it
 * back before the first phase.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using ZStart.Core;
using ZStart.Core.Util;

[Serializable]
public class GuideTargetDetail
{
    /// <summary>
    /// 提示框数据id
    /// </summary>
    public int id;

    /// <summary>
    /// 引导步骤数据id
    /// </summary>
    public int step;

    /// <summary>
    /// The type.
    /// </summary>
    public TargetType type;

    /// <summary>
    /// 引导物件序号数组
    /// </summary>
    public int[] slots;

    /// <summary>
    /// 提示控件理论父节点(找到该节点下需要的所有引导物件)
    /// </summary>
    public Transform initialParent;

    /// <summary>
    /// Targets.
    /// </summary>
    public TargetInfo[] targets;

    [Serializable]
    public struct TargetInfo
    {
        public RectTransform target;
        public Vector3 anchoredPosition;
    }

    public enum TargetType
    {
        Default,
        PopCell,
        WorldNode
    }

    public Transform GetDefaultTarget()
    {
        var ls = this.GetTargets();
        if (ls.Count > 0)
        {
            return ls[0];
        }

        return null;
    }

    /// <summary>
    /// Once targets is non-empty it is returned as is, so later changes to the hierarchy or to
    /// slots are not seen. Setting targets to null forces a new lookup.
    /// </summary>
    public List<RectTransform> GetTargets()
    {
        List<RectTransform> values = new List<RectTransform>();
        List<TargetInfo> list = new List<TargetInfo>();

        if (targets != null && targets.Length > 0)
        {
            for (int i = 0; i < this.targets.Length; i++)
            {
                values.Add(targets[i].target);
            }

            return values;
        }

        // With no parent nothing is found and targets stays unchanged, so the next call searches
        // again.
        if (this.initialParent == null)
        {
            return values;
        }

        //没有设置序号
        if (this.slots == null || (this.slots != null && this.slots.Length < 1))
        {
            // Null or empty slots make the first child of initialParent the target. The parent
            // must have at least one child, and that child must be a RectTransform.
            var point = this.initialParent.GetChild(0) as RectTransform;

            var info = new TargetInfo();
            info.target = point;
            info.anchoredPosition = point.anchoredPosition;
            list.Add(info);
        }
        else
        {
            if (this.type == TargetType.Default)
            {
                for (int i = 0; i < slots.Length; i++)
                {
                    // For Default, slots are child indexes, and an index at or past childCount is
                    // skipped. Example: slots {0, 5} under three children yield only child 0.
                    if (slots[i] < this.initialParent.childCount)
                    {
                        var point = this.initialParent.GetChild(slots[i]) as RectTransform;

                        var info = new TargetInfo();
                        info.target = point;
                        info.anchoredPosition = point.anchoredPosition;
                        list.Add(info);
                    }
                }
            }
            else if(this.type == TargetType.PopCell)
            {
                // For PopCell and WorldNode, slots hold ids matched against components anywhere
                // below the parent. The result follows component order rather than slots order,
                // and the stored position is localPosition.
                var arr = this.initialParent.GetComponentsInChildren<PopCellComponent>();

                if(arr != null && arr.Length > 0)
                {
                    var idxs = new List<int>();
                    idxs.AddRange(this.slots);

                    for (int i = 0; i < arr.Length; i++)
                    {
                        var item = arr[i];
                        if (idxs.Contains(item.slot.id))
                        {
                            var info = new TargetInfo();
                            info.target = item.mTransform;
                            info.anchoredPosition = item.mTransform.localPosition;
                            list.Add(info);
                        }
                    }
                }
            }
            else if (this.type == TargetType.WorldNode)
            {
                var arr = this.initialParent.GetComponentsInChildren<IslandComponent>();

                if (arr != null && arr.Length > 0)
                {
                    var idxs = new List<int>();
                    idxs.AddRange(this.slots);

                    for (int i = 0; i < arr.Length; i++)
                    {
                        var item = arr[i];
                        if (idxs.Contains(item.id))
                        {
                            var info = new TargetInfo();
                            info.target = item.mTransform;
                            info.anchoredPosition = item.mTransform.localPosition;
                            list.Add(info);
                        }
                    }
                }
            }
        }

        // Caches the result. SwitchParent relies on targets[i] lining up with the i-th transform
        // returned here.
        this.targets = list.ToArray();

        for (int i = 0; i < this.targets.Length; i++)
        {
            values.Add(targets[i].target);
        }

        return values;
    }

    /// <summary>
    /// True when the selected object's transform is a target or lies below one, so a click on a
    /// child of a highlighted control counts.
    /// </summary>
    public bool ContainTarget(GameObject selected)
    {
        if(selected == null)
        {
            return false;
        }

        var parent = selected.transform as RectTransform;

        var ls = this.GetTargets();

        if(ls.Contains(parent))
        {
            return true;
        }

        for(int i =0; i<ls.Count;i++)
        {
            if(parent.IsChildOf(ls[i]))
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Moving back to initialParent keeps the local layout and restores each saved anchored
    /// position. Any other box keeps the world position, so the target stays where it was on
    /// screen. Scale is reset to one in both cases.
    /// </summary>
    public void SwitchParent(Transform box)
    {
        var arr = this.GetTargets();

        if(arr == null)
        {
            return;
        }

        for (int i = 0; i < arr.Count; i++)
        {
            if (box == this.initialParent)
            {
                arr[i].SetParent(box, false);
                arr[i].anchoredPosition = targets[i].anchoredPosition;
            }
            else
            {
                arr[i].SetParent(box, true);
            }

            arr[i].localScale = Vector3.one;
        }
    }
}

/// <summary>
/// One guide phase; battle decides whether GuideModel.GetNextPhaseInfo offers it in the battle
/// flow. Because this is a struct, AddSpecial or AddCondition called on a copy read from a list
/// changes only that copy.
/// </summary>
[Serializable]
public struct GuidePhaseInfo
{
    public int id;
    public Dictionary<int, int> conditons;
    public string asset;
    public string data;
    public bool battle;
    public int[] openMneus;
    public int[] openProps;
    public List<GuideSpecialInfo> special;

    public void Clear()
    {

    }

    /// <summary>
    /// Returns the first special entry whose step equals st, or the default value when the list is
    /// null or has no match.
    /// </summary>
    public GuideSpecialInfo GetSpecialSlots(int st)
    {
        if (this.special == null)
        {
            return default(GuideSpecialInfo);
        }

        for (int i = 0; i < this.special.Count; i++)
        {
            if (this.special[i].step == st)
            {
                return this.special[i];
            }
        }

        return default(GuideSpecialInfo);
    }

    public void AddSpecial(GuideSpecialInfo info)
    {
        if (this.special == null)
        {
            this.special = new List<GuideSpecialInfo>();
        }

        this.special.Add(info);
    }

    /// <summary>
    /// Conditions are keyed by the enum's integer value, and adding the same type again replaces
    /// its value instead of adding a second entry.
    /// </summary>
    public void AddCondition(ConditionTypeEnum type, int val)
    {
        if (this.conditons == null)
        {
            conditons = new Dictionary<int, int>();
        }

        if (this.conditons.ContainsKey((int)type))
        {
            this.conditons[(int)type] = val;
        }
        else
        {
            this.conditons.Add((int)type, val);
        }
    }
}

[Serializable]
public class GuideModel : ZDataBase
{
    public List<GuidePhaseInfo> phaseList;

    /// <summary>
    /// -1 means no phase has been handed out yet; GetNextPhaseInfo moves it to the position of each
    /// phase it returns.
    /// </summary>
    private int index = -1;

    public GuideModel()
    {
        phaseList = new List<GuidePhaseInfo>();
    }

    public int totalPhase
    {
        get
        {
            if (this.phaseList == null)
            {
                return 0;
            }

            return this.phaseList.Count;
        }
    }

    public void AddStep(GuidePhaseInfo info)
    {
        phaseList.Add(info);
    }

    public void Reset()
    {
        index = -1;
    }

    public bool HasGuide(int id)
    {
        if (phaseList == null)
        {
            return false;
        }

        for (int i = 0; i < phaseList.Count; i++)
        {
            if (phaseList[i].id == id)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Returns the first phase after the cursor whose battle flag matches and whose id is not in
    /// completed, then moves the cursor there. The cursor is shared by battle and non-battle calls,
    /// so returning a later phase of one kind skips earlier phases of the other kind until Reset.
    /// Example: positions 0, 1, 2, all non-battle, with position 1 completed: the first call
    /// returns 0, the second returns 2, and the third returns the default (id 0). completed must
    /// not be null when phaseList has entries.
    /// </summary>
    public GuidePhaseInfo GetNextPhaseInfo(bool battle, List<int> completed)
    {
        if (phaseList == null)
        {
            return default(GuidePhaseInfo);
        }
        
        for (int i = 0; i < this.phaseList.Count; i++)
		{
			var info = this.phaseList[i];
            if (!completed.Contains(info.id) && info.battle == battle && i > index)
			{
				index = i;

                return this.phaseList[i];
			}
		}

        return default(GuidePhaseInfo);
    }

    /// <summary>
    /// Looks up by id without touching the cursor, and returns the default value when nothing
    /// matches.
    /// </summary>
    public GuidePhaseInfo GetPhaseInfo(int id)
    {
        if (this.phaseList == null)
        {
            return default(GuidePhaseInfo);
        }

        for (int i = 0; i < this.phaseList.Count; i++)
        {
            if (this.phaseList[i].id == id)
            {
                return this.phaseList[i];
            }
        }

        return default(GuidePhaseInfo);
    }
}
