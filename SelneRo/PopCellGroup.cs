/*
 * Runs a grid of match-by-colour cells: it builds a row-major list of slot units, links them to
 * their neighbours, fills them with pooled cell views, and answers queries about matching groups,
 * item targets and shaped areas around a start slot. CreateSlots must run first, then BindSlots
 * and Appear, which picks the spawn slots. Refilling runs as chained coroutines that wait for cell
 * tweens, then restart or hand over until the board settles and isTweening clears. A spawn budget
 * of spawnSoldiers against maxSoldiers caps race cells. Obstacles come either from a per-slot
 * level layout or from random draws sized by skill attributes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using ZStart.Core;
using ZStart.Core.Controller;
using ZStart.Core.Enum;
using ZStart.Core.Model;
using ZStart.Core.Util;
using SelneRo.Fight;
using SelneRo.Fight.Enum;
using SelneRo.Fight.Model;
using SelneRo.IO.Model;
using SelneRo.IO.Util;

public class PopCellGroup : GameGroup
{
    /// <summary>
    /// Number of rows. CreateSlots derives row = i / totalColumn + 1, so rows run from 1 to
    /// totalRow and the grid holds totalRow * totalColumn slots.
    /// </summary>
    public int totalRow = 10;//横向有几个
    /// <summary>
    /// Number of columns. It is also the width of row 1, which HasNearColumn and InspectorClose
    /// read as the first totalColumn entries of allSlots.
    /// </summary>
    public int totalColumn = 9;
    public float space;
    /// <summary>
    /// GetSimilarSlots(slot) returns null, and TipCells returns false, when a group is smaller than
    /// this.
    /// </summary>
    public int similarCount = 2;//>=同色消
    /// <summary>
    /// Count of race cells created so far. SpawnCell raises it for every race other than None,
    /// refuses to spawn once it reaches maxSoldiers, and Clear resets it.
    /// </summary>
    public int spawnSoldiers;
    /// <summary>
    /// Spawn budget. SpawnCells returns at once when maxSoldiers - spawnSoldiers is below 1, and
    /// Clear sets it to 0, so it must be set again before cells can spawn.
    /// </summary>
    public int maxSoldiers;
    /// <summary>
    /// Only reset to 0, by Clear, in this class.
    /// </summary>
    public int deadSoldiers;
    /// <summary>
    /// Rows 1 to activeRow are active and CreateSlots marks deeper rows inactive. GetObstacleAims
    /// scans only the first activeRow * totalColumn slots.
    /// </summary>
    public int activeRow = 9;//服务器发过来的数值
    /// <summary>
    /// Size of every slot and cell view, and the step SpawnCells uses to offset the cells it
    /// stacks.
    /// </summary>
    public Vector2 cellSize = new Vector2(70, 70);
    /// <summary>
    /// Race-to-HUDText pairs that ShowDamage searches in order; the first match wins.
    /// </summary>
    public PopCellGroup.PopTextInfo[] raceHUDTools;
    /// <summary>
    /// Every slot in row-major order, so index = (row - 1) * totalColumn + (column - 1). Several
    /// methods rely on this, for example by reading row 1 as indices 0 to totalColumn - 1.
    /// </summary>
    public List<PopSlotUnit> allSlots;
    /// <summary>
    /// Source slots that SpawnCells fills from; Appear rebuilds this list.
    /// </summary>
    public List<PopSlotUnit> spawnSlots;
    /// <summary>
    /// Reused buffer filled by GetSimilarSlots(slot). The list that method returns is this same
    /// object, and the next call overwrites it.
    /// </summary>
    public List<PopSlotUnit> similarSlots;
    //服务器发过来的当前的列表
    public List<ActorRaceType> usabledRaces;
    /// <summary>
    /// Race-to-prefab pairs. SpawnCell takes the first match and falls back to the default pooled
    /// cell when none matches.
    /// </summary>
    public PopCellGroup.RaceCellInfo[] racePrefabs;

    /// <summary>
    /// Image on frontBox that dims the board. Appear and Clear fetch it from frontBox when it is
    /// unset.
    /// </summary>
    public Image maskImage;
    /// <summary>
    /// Normal parent of cell views; SpawnCell places cells here, and slot positions are local to
    /// it.
    /// </summary>
    public RectTransform backBox;
    /// <summary>
    /// Parent used to lift cells above the mask. Children of a UI graphic draw after it, so cells
    /// moved here show over the dimming image.
    /// </summary>
    public RectTransform frontBox;
    /// <summary>
    /// Handed to every slot by CreateSlots.
    /// </summary>
    public RectTransform effectPoint;
    public RectTransform jumpRect;
    public RectTransform jumpTopRect;

    /// <summary>
    /// True while a refill or move coroutine chain runs. AutoReplenish, AutoMove and InspectorMove
    /// set it, and it is cleared only when a pass ends with nothing left to move or spawn.
    /// </summary>
    public bool isTweening=false;
    /// <summary>
    /// When true, a slot's up neighbour is row - 1 and spawned cells stack below their source; when
    /// false, the reverse. It also feeds LogicUtil.GetPopSlotPosition, so positions stored by
    /// CreateSlots use the value it had at that time.
    /// </summary>
    public bool isMoveUp = true;

    /// <summary>
    /// Orders skill infos by slot: lower row first, then lower column. For example, row 2 column 7
    /// sorts before row 3 column 1, and equal row and column return 0.
    /// </summary>
    public static int CompareBySlot(PopSlotSkillInfo info1, PopSlotSkillInfo info2)
    {
        if (info1.slot.row == info2.slot.row)
        {
            if (info1.slot.column < info2.slot.column)
                return -1;
            else if (info1.slot.column == info2.slot.column)
                return 0;
            return 1;
        }
        else if (info1.slot.row > info2.slot.row)
            return 1;
        return -1;
    }
    /// <summary>
    /// Creates the empty lists and marks the group open, so later methods can use the lists without
    /// null checks.
    /// </summary>
    protected override void Init()
    {
        usabledRaces = new List<ActorRaceType>();
        allSlots = new List<PopSlotUnit>();
        similarSlots = new List<PopSlotUnit>();
        spawnSlots = new List<PopSlotUnit>();
        _isOpen=true;
    }

    /// <summary>
    /// Picks one entry of usabledRaces uniformly. The int overload of Random.Range excludes its
    /// upper bound, so the index is in range, but an empty list makes the indexer throw. Races
    /// listed twice get twice the weight.
    /// </summary>
    public ActorRaceType randomRace
    {
        get
        {
            int index = UnityEngine.Random.Range(0, usabledRaces.Count);
            return usabledRaces[index];
        }
    }

    /// <summary>
    /// Chooses this level's spawn slots. Without a server spawn list, every inactive slot (the rows
    /// past activeRow) becomes a spawn source; otherwise the listed ids are used.
    /// </summary>
    public override void Appear()
    {
        if (maskImage == null)
        {
            maskImage = frontBox.GetComponent<Image>();
        }
        int[] spawn = GameSession.Instance.fightProxy.popLevel.spawn;
        if (spawn == null)
        {
            spawnSlots.Clear();
            for (int i = 0; i < allSlots.Count; i++)
            {
                PopSlotUnit slot = allSlots[i];
                if (!slot.isActiveable)
                {
                    spawnSlots.Add(slot);
                }
            }
        }
        else
        {
            spawnSlots.Clear();
            for (int i = 0; i < spawn.Length; i++)
            {
                // Server ids are 1-based: id 3 maps to allSlots[2]. Ids past the end of the grid
                // are skipped.
                int slotID = spawn[i] - 1;
                if (slotID < allSlots.Count)
                {
                    PopSlotUnit slot = allSlots[slotID];
                    spawnSlots.Add(slot);
                }
            }
        }
    }

    public override void Disappear()
    {
    }

    /// <summary>
    /// Rebuilds the grid in row-major order. For i = 13 with 9 columns, m = 1 and n = 4, giving row
    /// 2, column 5 and the name slot-2_5. Neighbour links are not set here, so BindSlots must run
    /// afterwards.
    /// </summary>
    public void CreateSlots()
    {
        allSlots.Clear();
        similarSlots.Clear();
        int totalCell = totalRow * totalColumn;
        for (int i = 0; i < totalCell; i++)
        {
            PopSlotUnit slot = new PopSlotUnit();
            int m = i / totalColumn;
            int n = i % totalColumn;

            slot.id = i;
            slot.row = m + 1;
            slot.column = n + 1;
            //处理已经激活的
            if (slot.row > activeRow)
            {
                slot.isActiveable = false;
            }
            else
            {
                slot.isActiveable = true;
            }
            slot.name = "slot-" + slot.row + "_" + slot.column;
            slot.size = new Vector2(cellSize.x, cellSize.y);

            slot.position = LogicUtil.GetPopSlotPosition(isMoveUp, new SlotInfo(m + 1, n + 1), cellSize, new SlotInfo(activeRow, totalColumn));//根据方向计算出位置

            slot.effectPoint = effectPoint;
            allSlots.Add(slot);
        }
    }

    /// <summary>
    /// Links each slot to its four neighbours through GetSlot, which returns null past the edges,
    /// so border slots get null links. Up and down are swapped when isMoveUp is false. Each lookup
    /// scans allSlots, so the cost grows with the square of the slot count.
    /// </summary>
    public void BindSlots()
    {
        for (int i = 0; i < allSlots.Count; i++)
        {
            PopSlotUnit slot = allSlots[i];
            if (isMoveUp)
            {
                slot.upSlot = GetSlot(slot.row - 1, slot.column);
                slot.downSlot = GetSlot(slot.row + 1, slot.column);
            }
            else
            {
                slot.upSlot = GetSlot(slot.row + 1, slot.column);
                slot.downSlot = GetSlot(slot.row - 1, slot.column);
            }
            slot.leftSlot = GetSlot(slot.row, slot.column - 1);
            slot.rightSlot = GetSlot(slot.row, slot.column + 1);
        }
    }

    /// <summary>
    /// Looks up the race's config entry and resolves its normal skill id to a skill attribute;
    /// GetEnergySkill does the same with the energy skill id.
    /// </summary>
    public SkillAttributeModel GetCommonSkill(ActorRaceType race)
    {
        PopCellInfo d = ConfigContext.Instance.proxy.popEffect.GetInfo(race);
        return ConfigContext.Instance.GetSkillAttribute(d.normalSkill);
    }
    public SkillAttributeModel GetEnergySkill(ActorRaceType race)
    {
        PopCellInfo d = ConfigContext.Instance.proxy.popEffect.GetInfo(race);
        return ConfigContext.Instance.GetSkillAttribute(d.energySkill);
    }
    /// <summary>
    /// Collects the group the slot itself reports as similar. It returns null below similarCount;
    /// otherwise it returns the shared buffer, sorted by PopSlotUnit's own ordering. Callers that
    /// keep the result must copy it before calling again.
    /// </summary>
    public List<PopSlotUnit> GetSimilarSlots(PopSlotUnit slot)
    {
        similarSlots.Clear();
        similarSlots.AddRange(slot.FindSimilarCells());
        if (similarSlots.Count < similarCount)
        {
            return null;
        }
        similarSlots.Sort();
        return similarSlots;

    }

    /// <summary>
    /// Only hides the mask image.
    /// </summary>
    public void Disappear(bool win)
    {
        maskImage.enabled = false;
    }

    /// <summary>
    /// Returns true as soon as any slot, active or not, reports a similar neighbour.
    /// </summary>
    public bool HasSimilarSlots()
    {
        for (int i = 0; i < allSlots.Count; i++)
        {
            if (allSlots[i].HasSimilar())
            {
                return true;
            }
        }
        return false;
    }
    //筛选下可消除的种族(并没有过滤调已经用过的)
    public void UpdateUsableRaces(int num)
    {
        usabledRaces.Clear();
        List<ActorRaceType> ls = new List<ActorRaceType>();
        ls.Add(ActorRaceType.Diligence);
        ls.Add(ActorRaceType.Integrity);
        ls.Add(ActorRaceType.CodeStyle);
        ls.Add(ActorRaceType.Impression);
        ls.Add(ActorRaceType.Simple);

        for (int i = 0; i < num; i++)
        {
            int index = UnityEngine.Random.Range(0, ls.Count);
            usabledRaces.Add(ls[index]);
            ls.RemoveAt(index);
        }
    }

    /// <summary>
    /// Casts the integer race ids directly, keeping their order and any repeats. Null or empty
    /// input falls back to all five races in random order.
    /// </summary>
    public void UpdateUsableRaces(int[] races)
    {
        if (races != null && races.Length > 0)
        {
            usabledRaces.Clear();
            for (int i = 0; i < races.Length; i++)
            {
                usabledRaces.Add((ActorRaceType)races[i]);
            }
        }
        else {
            UpdateUsableRaces(5);
        }
    }
    //获取随机的种族(需要过滤)
    public ActorRaceType GetRandomRace(ActorRaceType except)
    {
        List<ActorRaceType> race = new List<ActorRaceType>();
        for (int i = 0; i < usabledRaces.Count; i++)
        {
            if (usabledRaces[i] != except)
            {
                race.Add(usabledRaces[i]);
            }
        }
        int index = UnityEngine.Random.Range(0, race.Count);
        return race[index];
    }

    /// <summary>
    /// Recomputes a grid cell's local position with the same formula CreateSlots used, for the
    /// current isMoveUp and activeRow.
    /// </summary>
    public Vector3 GetPosition(int row, int col)
    {
        return (Vector3)LogicUtil.GetPopSlotPosition(isMoveUp, new SlotInfo(row, col), cellSize, new SlotInfo(activeRow, totalColumn));//根据方向计算出位
    }
    //获取从点击的位置出发 上移下个格子的位置
    public Vector3 GetPosition(RectTransform trans)
    {
        if (trans == null)
        {
            return Vector3.zero;
        }
        Vector3 screenPoint = ZUIController.UIToScreen(trans.position);//先转成屏幕坐标再加上
        float xOffset = trans.rect.width * UnityEngine.Random.Range(0f, 1f) * 0.5f * (float)UnityEngine.Random.Range(-1, 2);
        float yOffset = trans.rect.height * UnityEngine.Random.Range(0f, 1f) * 0.5f * (float)UnityEngine.Random.Range(-1, 2);
        Vector3 randomTarget = new Vector3(screenPoint.x + xOffset, screenPoint.y + yOffset, screenPoint.z);
        Vector3 uiPoint = ZUIController.ScreenToUI(randomTarget);
        return new Vector3(uiPoint.x, uiPoint.y, uiPoint.z);
    }

    /// <summary>
    /// Maps each usable race id to the ability effect of its normal skill, or to null when the
    /// skill attribute is missing. SpawnCells indexes this map with races drawn from usabledRaces,
    /// so every usable race has an entry.
    /// </summary>
    public Dictionary<int, AbilityEffectModel> GetRaceEffects()
    {
        Dictionary<int, AbilityEffectModel> raceEffects = new Dictionary<int, AbilityEffectModel>();
        for (int i = 0; i < usabledRaces.Count; i++)
        {
            ActorRaceType race = usabledRaces[i];
            PopCellInfo d = ConfigContext.Instance.proxy.popEffect.GetInfo(race);
            SkillAttributeModel attribute = ConfigContext.Instance.GetSkillAttribute(d.normalSkill);
            if (attribute != null)
            {
                AbilityEffectModel abilityEffect = ConfigContext.Instance.GetAbilityEffect(attribute.effects);
                // Races from the server may repeat, so the entry is assigned rather than added.
                raceEffects[(int)race] = abilityEffect;
            }
            else {
                raceEffects[(int)race] = null;
            }
        }
        return raceEffects;
    }

    /// <summary>
    /// Shows a hint. It takes the largest group from GetSimilarSlots(false) and switches each of
    /// its slots to the merge state with tweening on. It returns false when that group is null or
    /// smaller than similarCount, and then touches no cell.
    /// </summary>
    public bool TipCells()
    {
        List<PopSlotUnit> ls = GetSimilarSlots(false);
        if (ls == null || ls.Count < similarCount)
        {
            return false;
        }
        for (int i = 0; i < ls.Count; i++)
        {
            ls[i].isTween = true;
            ls[i].SwitchCellState(FSMStateType.ZSTATE_POP_MERGER);
        }
        return true;
    }
    //asc:true从上到下：false从下到上

    public List<PopSlotUnit> GetSimilarSlots(bool asc)
    {
        if (asc)
        {
            for (int i = 0; i < allSlots.Count; i++)
            {

                if (allSlots[i].isActiveable && allSlots[i].HasSimilar())
                {
                    return allSlots[i].FindSimilarCells();
                }
            }
            return null;
        }
        else {//取最多的
            // Keeps the biggest group seen so far. Only a strictly larger group replaces it, so
            // ties keep the earlier group. exceptSoltus collects the slots of each group that
            // became the best, so those slots are not used as start points again.
            List<PopSlotUnit> ls = new List<PopSlotUnit>();
            List<PopSlotUnit> slots = GetActiveRaceSlots();
            List<PopSlotUnit> exceptSoltus = new List<PopSlotUnit>();
            for (int i = 0; i < slots.Count; i++)
            {
                PopSlotUnit slot = slots[i];
                if (!exceptSoltus.Contains(slot))
                {//不在已经比较过的list里
                    List<PopSlotUnit> maxLs = slot.FindSimilarCells();
                    if (maxLs.Count > ls.Count)
                    {
                        exceptSoltus.AddRange(ls.ToArray());
                        exceptSoltus.AddRange(maxLs.ToArray());
                        ls.Clear();
                        ls.AddRange(maxLs);
                    }
                }
            }
            return ls;
        }
    }
    //重新设置父类是不行的
    public void UpdateCellState(bool act)
    {
        for (int i = 0; i < allSlots.Count; i++)
        {
            PopSlotUnit cell = allSlots[i];
            if (cell.isActiveable && cell.state != PopStateEnum.None && cell.state != PopStateEnum.Bomb)
            {
                if (act)
                {
                    cell.SwitchCellState(FSMStateType.Idle);
                }
                else
                {
                    cell.SwitchCellState(FSMStateType.ZSTATE_FALL);
                }
            }
        }
    }

    /// <summary>
    /// Moves every slot's view under frontBox or backBox; HighlightCells does the same for a subset
    /// of slots.
    /// </summary>
    public void SwitchParents(bool front)
    {
        RectTransform root = null;
        if (front)
        {
            root = frontBox;
        }
        else
        {
            root = backBox;
        }
        for (int i = 0; i < allSlots.Count; i++)
        {
            allSlots[i].SwitchParent(root);
        }
    }
    //全部洗牌重排
    public void ResortCells(float time)
    {
        // Shuffles the movable filled cells among their own slots. Each cell goes to a random slot
        // drawn without replacement from the same set, so every slot receives exactly one cell;
        // for cells A, B and C, A might go to B's slot, B to C's and C to A's. Cells are lifted to
        // frontBox first, so they draw above cells still under backBox.
        List<PopSlotUnit> ls = new List<PopSlotUnit>();
        List<PopCellComponent> cells = new List<PopCellComponent>();
        for (int i = 0; i < allSlots.Count; i++)
        {
            PopSlotUnit slot = allSlots[i];
            if (slot.isActiveable && slot.isFilled && AttributeUtil.IsMobileBlock(slot.blockType))
            {
                cells.Add(slot.view);
                ls.Add(slot);
                slot.SwitchParent(frontBox);
            }
        }

        for (int i = 0; i < cells.Count; i++)
        {
            int index = UnityEngine.Random.Range(0, ls.Count);
            PopCellComponent cell = cells[i];
            PopSlotUnit targetSlot = ls[index];
            cell.MoveTo(targetSlot, time);
            ls.Remove(targetSlot);
        }
    }

    /// <summary>
    /// Starts a refill pass. StopAllCoroutines cancels any running pass first, so a new chain does
    /// not overlap an older one, and isTweening stays true until the chain finishes.
    /// </summary>
    public void AutoReplenish(UnityAction<PopSlotUnit, bool> callFun)
    {
        isTweening = true;
        StopAllCoroutines();
        StartCoroutine(InspectorSpawanMove(true, callFun));
    }
    //和AutoReplenish相比，不生成新棋子而已
    public void AutoMove()
    {
        // Uses the same cancel-then-start rule as AutoReplenish.
        isTweening = true;
        StopAllCoroutines();
        StartCoroutine(InspectorMove());
    }

    /// <summary>
    /// Calls ActiveObstacle on every active slot whose block type is an obstacle.
    /// </summary>
    public void ActiveObstacles()
    {
        for (int i = 0; i < allSlots.Count; i++)
        {
            PopSlotUnit cell = allSlots[i];
            if (cell.isActiveable && AttributeUtil.IsObstacleBlock(cell.blockType))
            {
                cell.ActiveObstacle();
            }
        }
    }
    /// <summary>
    /// Counts active slots that are neither empty nor props; bombs are counted.
    /// </summary>
    public int GetStageSoldiers()
    {
        int result = 0;
        for (int i = 0; i < allSlots.Count; i++)
        {
            PopSlotUnit node = allSlots[i];
            PopStateEnum state = node.state;
            if (node.isActiveable && (state != PopStateEnum.None && state != PopStateEnum.Prop))
            {
                result++;
            }
        }
        return result;
    }

    /// <summary>
    /// Linear search for the first skill whose templet matches; returns null for a null array or
    /// when nothing matches.
    /// </summary>
    SkillAttributeModel GetSkill(SkillAttributeModel[] skills, int templet)
    {
        if (skills == null)
        {
            return null;
        }
        for (int i = 0; i < skills.Length; i++)
        {
            if (skills[i].templet == templet)
            {
                return skills[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Returns the first active, filled bomb slot in row-major order, or null.
    /// </summary>
    public PopSlotUnit GetDefaultBombSlot()
    {
        for (int i = 0; i < allSlots.Count; i++)
        {
            PopSlotUnit slot = allSlots[i];
            if (slot.isActiveable && slot.isFilled && slot.state == PopStateEnum.Bomb)
            {
                return slot;
            }
        }
        return null;
    }

    /// <summary>
    /// Shows the score as floating text from the HUDText paired with the race; when no pair
    /// matches, nothing is shown.
    /// </summary>
    public void ShowDamage(ActorRaceType race, int score, Vector3 pos)
    {
        HUDText hudText = null;
        for (int i = 0; i < raceHUDTools.Length; i++)
        {
            if (raceHUDTools[i].race == race)
            {
                hudText = raceHUDTools[i].tool;
                break;
            }
        }
        if (hudText == null)
        {
            return;
        }
        hudText.Add(string.Empty + score, 0, pos);
    }

    /// <summary>
    /// Scans from index totalColumn - 1 (index 8 for 9 columns, the last slot of row 1) to the end
    /// for an active slot that reports blank space. InspectorSpawanMove starts another pass while
    /// this returns true.
    /// </summary>
    public bool HasBlankSpace()
    {
        for (int i = totalColumn - 1; i < allSlots.Count; i++)
        {
            if (allSlots[i].isActiveable && allSlots[i].HaveBlankSpace())
            {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// Returns true while any active filled cell view is still moving; the coroutines poll this
    /// once per frame to wait for tweens.
    /// </summary>
    public bool HasTweeningCell()
    {
        for (int i = 0; i < allSlots.Count; i++)
        {
            if (allSlots[i].isActiveable && allSlots[i].isFilled && allSlots[i].view.isMoving)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Creates one cell view for the slot. It returns null when the slot is null or the budget is
    /// used up, and race None does not count toward spawnSoldiers. The view is sized to the slot,
    /// bound to it, given the listener and placed at the slot's position in backBox before
    /// UpdateInfo runs and before Spawn receives the slot's active flag.
    /// </summary>
    public PopCellComponent SpawnCell(ActorRaceType race, PopSlotUnit slot, AbilityEffectModel effect, UnityAction<PopSlotUnit, bool> callFun)
    {
        if (slot == null || spawnSoldiers >= maxSoldiers)
        {
            return null;
        }
        if(race != ActorRaceType.None) {
            spawnSoldiers++;//统计数量-用于过滤掉特殊棋子（障碍物,不生成障碍物）的生成。其实用groups的长度也可以判断
        }
        PopCellComponent prefab = null;
        for (int i = 0; i < racePrefabs.Length; i++)
        {
            if (racePrefabs[i].race == race)
            {
                prefab = racePrefabs[i].prefab;
                break;
            }
        }
        PopCellComponent pcc = null;
        // No prefab matched this race, so the default pooled PopCellComponent is used.
        if (prefab == null)
        {
            pcc = ZAssetController.Instance.ActivateAsset<PopCellComponent>(backBox);
        }
        else
        {
            pcc = ZAssetController.Instance.ActivateAsset<PopCellComponent>(prefab, backBox);
        }
        pcc.mTransform.sizeDelta = new Vector2(slot.size.x, slot.size.y);
        slot.UpdateCell(pcc);
        pcc.AddListener(callFun);
        //设置位置
        pcc.mTransform.localPosition = slot.position;//相对于backbox的？
        pcc.effectModel = (effect);
        pcc.UpdateInfo(slot, race);
        pcc.Spawn(slot.isActiveable);
        return pcc;
    }

    /// <summary>
    /// Each new cell is created at the source slot's position, then shifted one cell further per
    /// index so the cells start stacked in a column, and UpdateAimSlot is called with the target
    /// slot and 0. With isMoveUp and cellSize 70, the cell for i = 2 starts 140 units below the
    /// source.
    /// </summary>
    public void SpawnCells(PopSlotUnit slot, Dictionary<int, AbilityEffectModel> raceEffects, UnityAction<PopSlotUnit, bool> callFun)
    {
        //假设下面为空全部生成，但我们优化成能生成--剩余空间的值。
        //注意生成的相对位置不一样isMoveup true 是从底部开始生成的
        if ((maxSoldiers - spawnSoldiers) < 1)
        {
            return;
        }
        List<PopSlotUnit> slots = slot.GetEmptySlots(isMoveUp);
        //for example:column=1的时候，用底部的第一个掉下来，数组位置原本是【1,  0】
        slots.Reverse();
        for (int i = 0; i < slots.Count; i++)
        {
            //(总格 - 底部取出 - 目前用了 >0 生成)
            //防止数量溢出
            if (slots[i] != slot)
            {
                ActorRaceType race = randomRace;
                PopCellComponent pcc = SpawnCell(race, slot, raceEffects[(int)race], callFun);
                //处理相对位置---方向引起的
                if (pcc != null)
                {
                    if (isMoveUp)
                    {
                        pcc.mTransform.localPosition = pcc.mTransform.localPosition + i * new Vector3(0, -cellSize.y, 0);
                    }
                    else
                    {
                        pcc.mTransform.localPosition = pcc.mTransform.localPosition + i * new Vector3(0, cellSize.y, 0);
                    }
                }
                slot.UpdateAimSlot(slots[i], 0);
            }
        }
    }

    /// <summary>
    /// Closes gaps in row 1 outward from the middle: the left half from index floor(totalColumn /
    /// 2) down to 0, then the right half from ceil(totalColumn / 2) up to totalColumn - 1, which
    /// for 9 columns is 4 to 0, then 5 to 8. Each column whose top slot reports HasClose runs
    /// AutoCloseCenter on all its slots, one column per frame. It then waits for tweens and starts
    /// InspectorMove, which may call back here until no gaps remain.
    /// </summary>
    IEnumerator InspectorClose()
    {
        if (HasNearColumn(true))
        {
            int num = Mathf.FloorToInt((float)totalColumn * 0.5f);
            while (num > -1)
            {
                PopSlotUnit node = allSlots[num];
                if (node.HasClose())
                {
                    List<PopSlotUnit> columns = node.GetColumnSlots(isMoveUp);
                    for (int i = 0; i < columns.Count; i++)
                    {
                        columns[i].AutoCloseCenter();
                    }
                }
                num--;
                yield return null;
            }
        }
        if (HasNearColumn(false))
        {
            int num = Mathf.CeilToInt((float)totalColumn * 0.5f);
            while (num < totalColumn)
            {
                PopSlotUnit node = allSlots[num];
                if (node.HasClose())
                {
                    List<PopSlotUnit> columns = node.GetColumnSlots(isMoveUp);
                    for (int i = 0; i < columns.Count; i++)
                    {
                        columns[i].AutoCloseCenter();
                    }
                }
                num++;
                yield return null;
            }
        }
        while (HasTweeningCell())
        {
            yield return null;
        }
        StartCoroutine(InspectorMove());
        yield break;
    }

    /// <summary>
    /// Moves every active movable slot, starting from index totalColumn - 1, after yielding one
    /// frame, then waits until no cell is moving. If row 1 still has a closable column on either
    /// side, it hands over to InspectorClose and leaves isTweening true; otherwise the chain ends
    /// here.
    /// </summary>
    IEnumerator InspectorMove()
    {
        isTweening = true;
        List<PopSlotUnit> actSlots = new List<PopSlotUnit>();
        for (int m = totalColumn - 1; m < allSlots.Count; m++)
        {
            PopSlotUnit slot = allSlots[m];
            if (slot.isActiveable && AttributeUtil.IsMobileBlock(slot.blockType))
            {
                actSlots.Add(slot);
            }
        }
        yield return null;
        for (int i = 0; i < actSlots.Count; i++)
        {
            actSlots[i].AutoMove(isMoveUp, 0);
        }
        while (HasTweeningCell())
        {
            yield return null;
        }
        if (HasNearColumn(true) || HasNearColumn(false))
        {
            StartCoroutine(InspectorClose());
            yield break;
        }
        isTweening = false;
    }

    /// <summary>
    /// Only row 1, the first totalColumn entries of allSlots, is checked.
    /// </summary>
    public bool HasNearColumn(bool left)
    {
        // The left check starts just below mid and the right check starts at mid. For example,
        // with 9 columns mid is 5, so left checks 4 to 0 and right checks 5 to 8.
        int mid = Mathf.CeilToInt((float)totalColumn * 0.5f);
        if (left)
        {
            for (int i = mid - 1; i > -1; i--)
            {
                if (allSlots[i].HasClose())
                {
                    return true;
                }
            }
        }
        else
        {
            for (int i = mid; i < totalColumn; i++)
            {
                if (allSlots[i].HasClose())
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// One refill pass spread over three frames: AutoMove on movable slots, then AutoCrowd(true),
    /// then AutoCrowd(false), with SpawnCells run on every spawn slot after each step and the loop
    /// index passed to each move. The race-effect map is built once per pass. After tweens finish,
    /// it starts a fresh pass while HasBlankSpace is true. Otherwise it moves bomb views to the
    /// last sibling so they draw over their siblings, then clears isTweening.
    /// </summary>
    IEnumerator InspectorSpawanMove(bool up, UnityAction<PopSlotUnit, bool> callFun)
    {
        Dictionary<int, AbilityEffectModel> raceEffects = GetRaceEffects();
        List<PopSlotUnit> actSlots = new List<PopSlotUnit>();
        for (int m = totalColumn - 1; m < allSlots.Count; m++)
        {
            PopSlotUnit slot = allSlots[m];
            if (slot.isActiveable && AttributeUtil.IsMobileBlock(slot.blockType))
            {
                actSlots.Add(slot);
            }
        }
        yield return null;
        for (int i = 0; i < actSlots.Count; i++)
        {
            actSlots[i].AutoMove(up, i);
        }
        for (int i = 0; i < spawnSlots.Count; i++)
        {
            SpawnCells(spawnSlots[i], raceEffects, callFun);
        }
        yield return null;
        for (int i = 0; i < actSlots.Count; i++)
        {
            actSlots[i].AutoCrowd(true, i);
        }
        for (int i = 0; i < spawnSlots.Count; i++)
        {
            SpawnCells(spawnSlots[i], raceEffects, callFun);
        }
        yield return null;
        for (int i = 0; i < actSlots.Count; i++)
        {
            actSlots[i].AutoCrowd(false, i);
        }
        for (int i = 0; i < spawnSlots.Count; i++)
        {
            SpawnCells(spawnSlots[i], raceEffects, callFun);
        }
        while (HasTweeningCell())
        {
            yield return null;
        }
        if (HasBlankSpace())
        {
            StartCoroutine(InspectorSpawanMove(up, callFun));
            yield break;
        }
        for (int i = 0; i < actSlots.Count; i++)
        {
            PopSlotUnit node = actSlots[i];
            if (node.state == PopStateEnum.Bomb)
            {
                node.view.mTransform.SetAsLastSibling();
            }
        }
        isTweening = false;
    }

    /// <summary>
    /// 新玩法开始时生成障碍物
    /// </summary>
    /// <param name="templets"></param>
    /// <param name="callFun"></param>
    public void SpawnFixedObstacles(List<Int32[]> templets, UnityAction<PopSlotUnit, bool> callFun)
    {
        if (templets == null)
        {
            return;
        }
        // The three obstacle skill ids are looked up once and resolved at level 1 before the loop.
        int skillLocked = ConfigContext.Instance.proxy.popMap.GetSkillTemplete(AttributeType.BlockLocked);
        int skillFill = ConfigContext.Instance.proxy.popMap.GetSkillTemplete(AttributeType.BlockFill);
        int skillMobile = ConfigContext.Instance.proxy.popMap.GetSkillTemplete(AttributeType.BlockMovable);
        SkillAttributeModel skillMobileM = ConfigContext.Instance.GetSkillAttribute(skillMobile, 1);
        SkillAttributeModel skillFillM = ConfigContext.Instance.GetSkillAttribute(skillFill, 1);
        SkillAttributeModel skillLockedM = ConfigContext.Instance.GetSkillAttribute(skillLocked, 1);

        for (int i = 0; i < allSlots.Count; i++)
        {
            PopSlotUnit slot = allSlots[i];
            if (slot.isActiveable && templets.Count > i)
            {
                Int32[] templet = templets[i];
                if (templet != null && templet.Length > 0 && templet[0] > 6)
                {
                    ActorRaceType race = 0;
                    int szie = (int)templet[templet.Length - 1];
                    if (szie < 6)
                    {
                        race = (ActorRaceType)szie;
                    }
                    else
                    {
                        race = randomRace;
                    }
                    for (int j = 0; j < templet.Length; j++)
                    {
                        AttributeType type = 0;
                        // Values of 6 or less leave type at 0.
                        if (templet[j] > 6)
                        {
                            type = (AttributeType)(byte)templet[j];
                        }

                        if (type == AttributeType.BlockFill)
                        {
                            SpawnFixedObstacle(skillFillM, race, type, slot, callFun);
                        }
                        else if (type == AttributeType.BlockMovable)
                        {
                            SpawnFixedObstacle(skillMobileM, race, type, slot, callFun);
                        }
                        else if (type == AttributeType.BlockLocked)
                        {
                            SpawnFixedObstacle(skillLockedM, race, type, slot, callFun);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// 玩法还未开始 障碍物属性
    /// </summary>
    /// <param name="skills">技能克制</param>
    /// <param name="templet"></param>
    public void SpawnFixedObstacles(SkillAttributeModel[] skills, PopLevelInfo templet, UnityAction<PopSlotUnit, bool> callFun)
    {
        if (ListUtil.IsNull<SkillAttributeModel>(skills))
        {
            return;
        }
        int skillFill = ConfigContext.Instance.proxy.popMap.GetSkillTemplete(AttributeType.BlockFill);
        int skillLocked = ConfigContext.Instance.proxy.popMap.GetSkillTemplete(AttributeType.BlockLocked);
        int skillMobile = ConfigContext.Instance.proxy.popMap.GetSkillTemplete(AttributeType.BlockMovable);

        int fillNum = 0, lockedNum = 0, mobileNum = 0;
        for (int i = 0; i < skills.Length; i++)
        {
            if (skills[i].templet == skillFill)
            {
                fillNum = (int)skills[i].GetAttribute(AttributeType.BlockFill);
            }
            else if (skills[i].templet == skillLocked)
            {
                lockedNum = (int)skills[i].GetAttribute(AttributeType.BlockLocked);
            }
            else if (skills[i].templet == skillMobile)
            {
                mobileNum = (int)skills[i].GetAttribute(AttributeType.BlockMovable);
            }
        }
        List<PopSlotUnit> slots = new List<PopSlotUnit>();//获取当前激活的
        //数量大于实际的时候取全部
        for (int i = 0; i < allSlots.Count; i++)
        {
            if (allSlots[i].isActiveable && templet.IsObstacle(allSlots[i].id))
            {
                slots.Add(allSlots[i]);
            }
        }

        List<PopSlotUnit> fillLS = new List<PopSlotUnit>();
        List<PopSlotUnit> lockedLS = new List<PopSlotUnit>();
        List<PopSlotUnit> mobileLS = new List<PopSlotUnit>();
        List<PopSlotUnit> origins = new List<PopSlotUnit>();
        List<PopSlotUnit> temp = new List<PopSlotUnit>();
        temp.AddRange(slots);
        origins.AddRange(slots);
        int num = mobileNum;
        if (temp.Count < mobileNum)
        {
            num = temp.Count;
        }
        for (int i = 0; i < num; i++)
        {
            int index = UnityEngine.Random.Range(0, temp.Count);
            PopSlotUnit target = temp[index];
            mobileLS.Add(target);
            origins.Remove(target);
            temp.RemoveAt(index);
        }
        //生成墙的时候允许重叠
        if (fillNum > temp.Count)
        {
            temp.Clear();
            temp.AddRange(slots);
        }
        num = fillNum;
        if (temp.Count < fillNum)
        {
            num = temp.Count;
        }
        for (int i = 0; i < num; i++)
        {
            int index = UnityEngine.Random.Range(0, temp.Count);
            PopSlotUnit target = temp[index];
            fillLS.Add(target);
            origins.Remove(target);
            temp.RemoveAt(index);
        }
        num = lockedNum;
        if (origins.Count < lockedNum)
        {
            num = origins.Count;
        }
        for (int i = 0; i < num; i++)
        {
            int index = UnityEngine.Random.Range(0, origins.Count);
            lockedLS.Add(origins[index]);
            origins.RemoveAt(index);
        }

        SkillAttributeModel skillFillM = GetSkill(skills, skillFill);
        SkillAttributeModel skillLockedM = GetSkill(skills, skillLocked);
        SkillAttributeModel skillMobileM = GetSkill(skills, skillMobile);
        // The spawn order is movable, then fill, then locked. SpawnFixedObstacle creates a cell
        // only while slot.isSpawn is false, and it adds the obstacle either way.
        SpawnFixedObstacles(skillMobileM, AttributeType.BlockMovable, mobileLS, callFun);
        SpawnFixedObstacles(skillFillM, AttributeType.BlockFill, fillLS, callFun);
        SpawnFixedObstacles(skillLockedM, AttributeType.BlockLocked, lockedLS, callFun);
    }

    /// <summary>
    /// Adds the same obstacle to each slot with a random usable race, except that locked obstacles
    /// use race 0. Nothing happens when skill is null or ListUtil.IsNull reports the list.
    /// </summary>
    public void SpawnFixedObstacles(SkillAttributeModel skill, AttributeType type, List<PopSlotUnit> slots, UnityAction<PopSlotUnit, bool> callFun)
    {
        if (skill == null || ListUtil.IsNull<PopSlotUnit>(slots))
        {
            return;
        }
        for (int i = 0; i < slots.Count; i++)
        {
            ActorRaceType race = randomRace;
            if (type == AttributeType.BlockLocked)
            {
                race = 0;
            }
            SpawnFixedObstacle(skill, race, type, slots[i], callFun);
        }
    }

    /// <summary>
    /// Resolves the skill's effect, creates a cell through SpawnCell only when the slot has not
    /// spawned yet, and then always adds the obstacle.
    /// </summary>
    public void SpawnFixedObstacle(SkillAttributeModel skill, ActorRaceType race, AttributeType type, PopSlotUnit slot, UnityAction<PopSlotUnit, bool> callFun)
    {
        if (slot == null || skill == null)
        {
            return;
        }
        AbilityEffectModel effect = ConfigContext.Instance.GetAbilityEffect(skill.effects);
        if (!slot.isSpawn)
        {
            PopCellComponent pcc = SpawnCell(race, slot, effect, callFun);
            slot.UpdateCell(pcc);
        }
        slot.AddObstacle(type, skill, effect);
    }

    /// <summary>
    /// Acts only on a slot that has not spawned yet. A HideBlock gets a bare default cell with race
    /// None and a null listener, built outside SpawnCell so the spawn budget is untouched; other
    /// types only add the obstacle, with no view.
    /// </summary>
    public void SpawnTerrain(SkillAttributeModel skill, AttributeType type, PopSlotUnit slot)
    {
        if (skill == null || slot == null)
        {
            return;
        }
        if (!slot.isSpawn)
        {
            if (type == AttributeType.HideBlock)
            {
                PopCellComponent cell = ZAssetController.Instance.ActivateAsset<PopCellComponent>(backBox);
                cell.mTransform.sizeDelta = new Vector2(slot.size.x, slot.size.y);
                cell.mTransform.localPosition = slot.position;
                cell.AddListener(null);
                cell.Show();
                cell.UpdateInfo(slot, ActorRaceType.None);
                slot.UpdateCell(cell);
            }
            slot.AddObstacle(type, skill, null);
        }
    }

    /// <summary>
    /// Adds an attack obstacle to the slot unless slot or skill is null, the slot is empty, or bomb
    /// is true and the slot holds a bomb.
    /// </summary>
    public void SpawnMobileObstacles(float attack, PopSlotUnit slot, AbilityEffectModel model, SkillAttributeModel skill, bool bomb)
    {
        if (slot == null || skill == null || (bomb && slot.state == PopStateEnum.Bomb) || slot.state == PopStateEnum.None)
        {
            return;
        }
        slot.AddObstacle(AttributeType.Attack, skill, model);
    }

    /// <summary>
    /// Unknow clears highlighting: every filled active cell returns to backBox with its effect off,
    /// the mask follows the mask argument, and the method returns false. Any other item lifts the
    /// slots GetSlots(type) allows into frontBox, above the mask, turns their effect on and returns
    /// whether there was at least one.
    /// </summary>
    public bool HighlightCells(PopItemTypeEnum type, bool mask)
    {
        if (type == PopItemTypeEnum.Unknow)
        {
            for (int i = 0; i < allSlots.Count; i++)
            {
                PopSlotUnit cell = allSlots[i];
                if (cell.isActiveable && cell.isFilled)
                {
                    cell.activeEffect = false;
                    cell.SwitchParent(backBox);
                }
            }
            maskImage.enabled = mask;
            return false;
        }

        List<PopSlotUnit> slots = GetSlots(type);
        if (slots.Count < 1)
        {
            return false;
        }
        maskImage.enabled = true;
        for (int i = 0; i < slots.Count; i++)
        {
            slots[i].SwitchParent(frontBox);
            slots[i].activeEffect = true;
        }
        return true;
    }

    /// <summary>
    /// Lists the active slots an item may target, always skipping BlockFall slots. MagicStick,
    /// Assimilate, Discolor and Bomb take race cells; Filling takes locked blocks; Hammer takes
    /// anything but bombs, props and locked blocks, including empty slots. Other items get an empty
    /// list, and Unknow gets null.
    /// </summary>
    public List<PopSlotUnit> GetSlots(PopItemTypeEnum item)
    {
        if (item == PopItemTypeEnum.Unknow)
        {
            return null;
        }
        List<PopSlotUnit> result = new List<PopSlotUnit>();
        List<AttributeType> others = new List<AttributeType>();
        others.Add(AttributeType.BlockFall);
        List<PopSlotUnit> beens = GetActiveSlotsExcept(others);
        if (item == PopItemTypeEnum.MagicStick || item == PopItemTypeEnum.Assimilate || item == PopItemTypeEnum.Discolor || item == PopItemTypeEnum.Bomb)
        {
            for (int i = 0; i < beens.Count; i++)
            {
                PopSlotUnit slot = beens[i];
                PopStateEnum s = slot.state;
                if (s != PopStateEnum.Bomb && s != PopStateEnum.None && s != PopStateEnum.Prop)
                {
                    result.Add(slot);
                }
            }
        }
        else if (item == PopItemTypeEnum.Filling)
        {
            for (int i = 0; i < beens.Count; i++)
            {
                PopSlotUnit slot = beens[i];
                if (slot.blockType == AttributeType.BlockLocked)
                {
                    result.Add(slot);
                }
            }
        }
        if (item == PopItemTypeEnum.Hammer)
        {
            for (int i = 0; i < beens.Count; i++)
            {
                PopSlotUnit slot = beens[i];
                PopStateEnum s = slot.state;
                if (s != PopStateEnum.Bomb && s != PopStateEnum.Prop && slot.blockType != AttributeType.BlockLocked)
                {
                    result.Add(slot);
                }
            }
        }
        return result;
    }

    /// <summary>
    /// The basic value of the attack attribute gives the target count. Candidates are race cells in
    /// the active rows only, picked without repeats, so the result holds min(attack, candidates)
    /// slots. With 9 active rows of 9 columns, the scan stops at index 81.
    /// </summary>
    public List<PopSlotUnit> GetObstacleAims(SkillAttributeModel skill)
    {
        if (skill == null)
        {
            return null;
        }

        int attack = (int)skill.actAttribute.GetBasic(AttributeType.Attack);

        List<PopSlotUnit> list = new List<PopSlotUnit>();
        int count = activeRow * totalColumn;
        for (int i = 0; i < allSlots.Count; i++)
        {
            if (i >= count)
            {
                break;
            }
            PopStateEnum s = allSlots[i].state;
            if (s != PopStateEnum.None && s != PopStateEnum.Bomb && s != PopStateEnum.Prop)
            {
                list.Add(allSlots[i]);
            }
        }

        List<PopSlotUnit> targets = new List<PopSlotUnit>();
        for (int i = 0; i < attack; i++)
        {
            if (list.Count > 0)
            {
                int num = UnityEngine.Random.Range(0, list.Count);
                targets.Add(list[num]);
                list.RemoveAt(num);
            }
        }
        return targets;
    }

    /// <summary>
    /// Manhattan distance: row 2 column 3 to row 4 column 4 gives 2 + 1 = 3.
    /// </summary>
    private int GetDistance(PopSlotUnit start, PopSlotUnit end)
    {
        return Mathf.Abs(start.row - end.row) + Mathf.Abs(start.column - end.column);
    }


    /// <summary>
    /// Returns every filled active slot whose block can be eliminated, in random order, by
    /// repeatedly removing a random entry.
    /// </summary>
    public List<PopSlotUnit> GetRandomSlots()
    {
        //先取所有可用格子
        List<PopSlotUnit> results = new List<PopSlotUnit>();
        List<PopSlotUnit> allArraies = new List<PopSlotUnit>();
        for (int i = 0; i < allSlots.Count; i++)
        {
            PopSlotUnit slot = allSlots[i];
            if (slot.isActiveable && slot.isFilled && AttributeUtil.IsEliminateBlock(slot.blockType))
            {
                allArraies.Add(slot);
            }
        }
        // total is captured before the loop because each step removes an entry from allArraies.
        for (int i = 0, total = allArraies.Count; i < total; i++)
        {
            int one = UnityEngine.Random.Range(0, allArraies.Count);
            results.Add(allArraies[one]);
            allArraies.RemoveAt(one);
        }
        return results;
    }
    /// <summary>
    /// 随机生成几的参数为
    /// </summary>
    /// <param name="num"></param>
    /// <returns></returns>
    public List<PopSlotUnit> GetRandomSlots(int num)
    {
        //先取所有可用格子
        List<PopSlotUnit> results = new List<PopSlotUnit>();
        List<PopSlotUnit> allArraies = new List<PopSlotUnit>();
        for (int i = 0; i < allSlots.Count; i++)
        {
            PopSlotUnit slot = allSlots[i];
            if (slot.isActiveable && slot.state != PopStateEnum.Bomb && slot.state != PopStateEnum.None)
            {
                allArraies.Add(slot);
            }
        }
        int endIndex = num;
        if (allArraies.Count < num)
        {
            endIndex = allArraies.Count;
        }
        //再取制定几的可用格子 | 格子不足时取全部
        for (int i = 0; i < endIndex; i++)
        {
            int one = UnityEngine.Random.Range(0, allArraies.Count);
            results.Add(allArraies[one]);
            allArraies.RemoveAt(one);
        }
        return results;
    }

    /// <summary>
    /// Uses the shape set on the start slot's view, so start and its view must not be null here.
    /// </summary>
    public List<PopSlotUnit> GetSlots(PopSlotUnit start)
    {
        PopShapeEnum shape = start.view.shape;
        return GetSlots(start, shape);
    }

    /// <summary>
    /// Chooses race slots by row offset, column offset and their sum d. A Null shape returns start
    /// plus every slot of the same race. The other shapes write d into each chosen slot's distance,
    /// then sort the list and reorder it by ascending distance. start.distance is reset to 0, and
    /// the chosen units keep the written distance after the call.
    /// </summary>
    public List<PopSlotUnit> GetSlots(PopSlotUnit start, PopShapeEnum shape)
    {
        if (start == null)
        {
            return null;
        }
        List<PopSlotUnit> list = new List<PopSlotUnit>();
        start.distance = 0;
        //不能排除空道具的--因为会导致队列混乱(方法的触发是按list的顺序排序)
        List<PopSlotUnit> beans = GetActiveRaceSlots();
        if (shape == PopShapeEnum.Null)
        {
            list.Add(start);
            for (int i = 0; i < beans.Count; i++)
            {
                if (beans[i].race == start.race)
                {
                    list.Add(beans[i]);
                }
            }
            return list;
        }
        // 十字棋盘
        if (shape == PopShapeEnum.Cross)
        {
            // Takes every slot at distance 2, plus slots 3 steps straight along the start's row or
            // column.
            for (int i = 0; i < beans.Count; i++)
            {
                PopSlotUnit slot = beans[i];
                int d = GetDistance(start, slot);
                if (d == 2 || (d == 3 && (slot.row == start.row || slot.column == start.column)))
                {
                    slot.distance = d;
                    list.Add(slot);
                }
            }
        }
        else if (shape == PopShapeEnum.Diamond)
        {// 菱形
            // Exactly the ring at distance 2: offsets (2,0), (1,1) and their mirrors.
            for (int i = 0; i < beans.Count; i++)
            {
                PopSlotUnit slot = beans[i];
                int d = GetDistance(start, slot);
                if (d == 2)
                {
                    slot.distance = d;
                    list.Add(slot);
                }
            }
        }
        else if (shape == PopShapeEnum.Square_NoCornor)
        {// 没角的正方形
            // Distance 2 plus offsets (1,2) and (2,1); the check for nonzero row and column
            // offsets keeps (3,0) out.
            for (int i = 0; i < beans.Count; i++)
            {
                PopSlotUnit slot = beans[i];
                int rowD = Mathf.Abs(slot.row - start.row);
                int colD = Mathf.Abs(slot.column - start.column);
                int d = GetDistance(start, slot);
                if (d == 2 || (colD != 0 && rowD != 0 && d == 3))
                {
                    slot.distance = d;
                    list.Add(slot);
                }
            }
        }
        else if (shape == PopShapeEnum.Square_Cornor)
        {// 有角的正方形
            // Distance 1 plus offsets (1,2), (2,1) and (2,2), whose d is 3 or 4 with both offsets
            // between 1 and 2.
            for (int i = 0; i < beans.Count; i++)
            {
                PopSlotUnit slot = beans[i];
                int rowD = Mathf.Abs(slot.row - start.row);
                int colD = Mathf.Abs(slot.column - start.column);
                int d = GetDistance(start, slot);
                if (d == 1 || (rowD < 3 && rowD > 0 && colD < 3 && colD > 0 && (d > 2 && d < 5)))
                {//此项判断是区域内的角格子-需要减去无角的正方形的格子
                    slot.distance = d;
                    list.Add(slot);
                }
            }
        }
        else if (shape == PopShapeEnum.X)
        {// 米字
            // Diagonal slots 1, 2 and 3 steps away, where d is 2, 4 or 6.
            for (int i = 0; i < beans.Count; i++)
            {
                PopSlotUnit slot = beans[i];
                int rowD = Mathf.Abs(slot.row - start.row);
                int colD = Mathf.Abs(slot.column - start.column);
                int d = GetDistance(start, slot);
                if (rowD == colD)
                {
                    if (d == 2 || d == 4 || d == 6)
                    {
                        slot.distance = d;
                        list.Add(slot);
                    }
                }
            }
        }
        else if (shape == PopShapeEnum.Vertical)
        {// 竖线
            // Covers the whole column of start, including start itself at distance 0 when it is a
            // race slot.
            for (int i = 0; i < beans.Count; i++)
            {
                PopSlotUnit slot = beans[i];
                if (slot.column == start.column)
                {
                    slot.distance = GetDistance(start, slot);
                    list.Add(slot);
                }
            }
        }
        else if (shape == PopShapeEnum.Horizontal)
        {// 横线
            // Covers the whole row of start, with each slot's distance equal to its column offset.
            for (int i = 0; i < beans.Count; i++)
            {
                PopSlotUnit slot = beans[i];
                if (start.row == slot.row)
                {
                    slot.distance = GetDistance(start, slot);
                    list.Add(slot);
                }
            }
        }
        else if (shape == PopShapeEnum.X3)
        {// 米字3
            // && binds tighter than ||, so this reads as a diagonal at one step or an orthogonal
            // neighbour at d 1.
            for (int i = 0; i < beans.Count; i++)
            {
                PopSlotUnit slot = beans[i];
                int rowD = Mathf.Abs(slot.row - start.row);
                int colD = Mathf.Abs(slot.column - start.column);
                int d = GetDistance(start, slot);
                if (rowD == colD && d == 2 || d == 1)
                {
                    slot.distance = d;
                    list.Add(slot);
                }
            }
        }
        // Sort uses PopSlotUnit's own ordering. The swap pass after it moves lower distances to
        // the front, but the pass is not stable, so slots with equal distance may change order.
        list.Sort();
        for (int i = 0; i < list.Count; i++)
        {
            for (int j = i + 1; j < list.Count; j++)
            {
                if (list[j].distance < list[i].distance)
                {
                    PopSlotUnit swap = list[j];
                    list[j] = list[i];
                    list[i] = swap;
                }
            }
        }
        return list;
    }

    /// <summary>
    /// Filled active slots that hold race cells; empty, bomb and prop states are left out.
    /// </summary>
    public List<PopSlotUnit> GetActiveRaceSlots()
    {
        //只允许棋子这种特殊块可以被交换(BUG：点击辣味小鸡被交换=场景出现闪烁的错误)
        //炸弹/棋子/道具 均可被交换
        List<PopSlotUnit> result = new List<PopSlotUnit>();
        for (int i = 0; i < allSlots.Count; i++)
        {
            PopStateEnum state = allSlots[i].state;
            if (allSlots[i].isActiveable && allSlots[i].isFilled && (state != PopStateEnum.None && state != PopStateEnum.Bomb && state != PopStateEnum.Prop))
            {
                result.Add(allSlots[i]);
            }
        }
        return result;
    }
    /// <summary>
    /// Same filter as above, limited to one row.
    /// </summary>
    public List<PopSlotUnit> GetActiveRaceSlots(int row)
    {
        List<PopSlotUnit> result = new List<PopSlotUnit>();
        for (int i = 0; i < allSlots.Count; i++)
        {
            PopSlotUnit slot = allSlots[i];
            PopStateEnum state = slot.state;
            if (slot.isActiveable && slot.row == row && slot.isFilled && (state != PopStateEnum.None && state != PopStateEnum.Bomb && state != PopStateEnum.Prop))
            {
                result.Add(allSlots[i]);
            }
        }
        return result;
    }

    /// <summary>
    /// Active slots whose block type is not in others.
    /// </summary>
    public List<PopSlotUnit> GetActiveSlotsExcept(List<AttributeType> others)
    {
        List<PopSlotUnit> result = new List<PopSlotUnit>();
        for (int i = 0; i < allSlots.Count; i++)
        {
            if (allSlots[i].isActiveable && !others.Contains(allSlots[i].blockType))
            {
                result.Add(allSlots[i]);
            }
        }
        return result;
    }

    /// <summary>
    /// Inactive slots, which are the rows beyond activeRow at CreateSlots time.
    /// </summary>
    public List<PopSlotUnit> GetDeActiveSlots()
    {
        List<PopSlotUnit> result = new List<PopSlotUnit>();
        for (int i = 0; i < allSlots.Count; i++)
        {
            if (!allSlots[i].isActiveable)
            {
                result.Add(allSlots[i]);
            }
        }
        return result;
    }
    /// <summary>
    /// Active slots whose state equals the state LogicUtil maps the race to.
    /// </summary>
    public List<PopSlotUnit> GetSlots(ActorRaceType race)
    {
        List<PopSlotUnit> result = new List<PopSlotUnit>();
        PopStateEnum state = LogicUtil.GetPopCellState(race);//种族的state
        for (int i = 0; i < allSlots.Count; i++)
        {
            PopSlotUnit slot = allSlots[i];
            if (slot.isActiveable && state == slot.state)//state为空或者不同的话不一样丢果实
            {
                result.Add(allSlots[i]);
            }
        }
        return result;
    }


    /// <summary>
    /// Linear search by row and column. It returns null outside the grid, which gives BindSlots its
    /// null edge links.
    /// </summary>
    public PopSlotUnit GetSlot(int row, int col)
    {
        for (int i = 0; i < allSlots.Count; i++)
        {
            if (allSlots[i].row == row && allSlots[i].column == col)
            {
                return allSlots[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Stops any running refill chain, destroys bombs, deactivates every slot, hides the mask and
    /// zeroes the spawn counters. The null check fetches maskImage when Clear runs before Appear
    /// has set it.
    /// </summary>
    public override void Clear()
    {
        StopAllCoroutines();
        similarSlots.Clear();
        for (int i = 0; i < allSlots.Count; i++)
        {
            allSlots[i].DestroyBomb();
            allSlots[i].Deactive();
        }
        if (maskImage == null)
        {
            maskImage = frontBox.GetComponent<Image>();
        }
        maskImage.enabled = false;
        maxSoldiers = 0;
        spawnSoldiers = 0;
        deadSoldiers = 0;
    }

    /// <summary>
    /// Inspector-editable pair linking a race to the HUDText that ShowDamage uses.
    /// </summary>
    [System.Serializable]
    public struct PopTextInfo
    {
        public ActorRaceType race;
        public HUDText tool;
    }

    /// <summary>
    /// Inspector-editable pair linking a race to the cell prefab that SpawnCell uses.
    /// </summary>
    [System.Serializable]
    public struct RaceCellInfo
    {
        public ActorRaceType race;
        public PopCellComponent prefab;
    }
}
