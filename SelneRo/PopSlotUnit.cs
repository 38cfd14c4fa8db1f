/*
 * Models one cell of the pop-block board. Each slot links to its four neighbours and holds an
 * optional view for a piece plus a list of fixed obstacle models. Derived properties read the
 * first obstacle before the view, so obstacles mask the piece. Movement methods walk the neighbour
 * links to pick a target, call UpdateAimSlot on the view and then drop their own reference, so a
 * view belongs to one slot at a time. Matching walks the same links by state. The shared grid base
 * and a world-map node slot are defined alongside.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using SelneRo.Fight.Enum;
using SelneRo.Fight.Model;
using ZStart.Core.Enum;
using ZStart.Core.Manager;
using ZStart.Core.Controller;
using SelneRo.IO.Manager;
using SelneRo.IO.Util;

[Serializable]
public class PopSlotUnit : SlotBaseUnit, IComparable<PopSlotUnit>
{
    /// <summary>
    /// A null neighbour marks the board edge, and every walk below stops on null.
    /// </summary>
    public PopSlotUnit upSlot;
    public PopSlotUnit downSlot;
    public PopSlotUnit rightSlot;
    public PopSlotUnit leftSlot;

    public RectTransform effectPoint;

    public PopCellComponent view;

    public int distance;

    /// <summary>
    /// Obstacle layers on this cell. Only index 0 drives blockType, state and the block on screen;
    /// later layers show only after earlier ones are removed.
    /// </summary>
    public List<PopBlockModel> fixedBlocks;

    /// <summary>
    /// An inactive slot is skipped by FindDownFilledSlot and by the matching checks.
    /// </summary>
    public bool isActiveable = true;

    public PopSlotUnit()
    {
        // The list is created here so every Count check below can rely on it.
        fixedBlocks = new List<PopBlockModel>();
    }

    public PopSlotUnit upLeft
    {
        // Diagonals are reached through the vertical neighbour, so a missing up slot gives null
        // even when a side neighbour has its own up slot.
        get
        {
            if (upSlot != null)
            {
                return upSlot.leftSlot;
            }
            return null;
        }
    }

    public PopSlotUnit downLeft
    {
        get
        {
            if (downSlot != null)
            {
                return downSlot.leftSlot;
            }
            return null;
        }
    }

    public PopSlotUnit upRight
    {
        get
        {
            if (upSlot != null)
            {
                return upSlot.rightSlot;
            }
            return null;
        }
    }

    public PopSlotUnit downRight
    {
        get
        {
            if (downSlot != null)
            {
                return downSlot.rightSlot;
            }
            return null;
        }
    }

    public AttributeType blockType
    {
        get
        {
            // The first obstacle wins over the view's block; an empty slot gives None.
            if (fixedBlocks.Count > 0) return fixedBlocks[0].type;
            if (view != null)
            {
                return view.block;
            }
            return AttributeType.None;
        }
    }

    public Vector3 worldPosition
    {
        get
        {
            if (view == null) return Vector3.zero;
            else
                return view.mTransform.position;
        }
    }

    public PopBlockModel fixedBlock
    {
        get
        {
            return fixedBlocks.Count > 0 ? fixedBlocks[0] : null;
        }
    }

    public ActorRaceType race
    {
        get
        {
            if (view != null)
            {
                return view.race;
            }
            return ActorRaceType.None;
        }
    }

    public PopStateEnum state
    {
        get
        {
            // A slot with an obstacle and an empty slot both report Block.
            if (fixedBlocks.Count > 0) return PopStateEnum.Block;
            if (view == null) return PopStateEnum.Block;
            else
                return view.state;
        }
    }

    public bool interactable
    {
        set
        {
            if (view != null)
            {
                view.interactable = value;
            }
        }
    }

    public bool isTween
    {
        set
        {
            if (view != null)
            {
                view.isTween = value;
            }
        }
    }

    public bool activeEffect
    {
        set
        {
            if (view != null)
            {
                view.isActEffect = value;
            }
        }
    }

    public bool isFilled
    {
        get
        {
            // Filled means a view is attached; obstacles alone do not count.
            if (view != null) return true;
            return false;
        }
    }

    public bool isSpawn
    {
        get
        {
            // Here spawn means occupied for movement: the slot has a view, or its top obstacle is
            // IRON or ROCK. Other obstacles on an empty slot leave it free.
            if (view!=null || blockType == AttributeType.IRON || blockType == AttributeType.ROCK) return true;
            return false;
        }
    }

    public void TipCell(bool act)
    {
        if (view == null) 
        {
            return;
        }
        // Turns the hint effect on or off and switches the view between the tip and idle states.
        view.isActEffect = act;
        if (act)
        {
            view.SwitchState(FSMStateType.TISP);
        }
        else 
        {
            view.SwitchState(FSMStateType.Idle);
        }

        return;
    }

    public void SwitchCellState(FSMStateType state)
    {
        if (view == null)
        {
            return;
        }

        view.SwitchState(state);
    }

    public void UpdateRace(Sprite sp)
    {
        if (view == null)
            return;
        view.UpdateRaceSprite(sp);
    }

    public bool HasObstacle(AttributeType type)
    {
        // Checks every obstacle layer, not only the top one that blockType reports.
        for (int i=0;i< fixedBlocks.Count;i++)
        {
            if (fixedBlocks[i].type == type) return true;
        }

        return false;
    }

    #region 比较

    public int CompareTo(PopSlotUnit unit)
    {
        // Orders by row, then by column, e.g. (2,5) < (2,7) < (3,1), so sorting gives row-major
        // order.
        if (this.row == unit.row)
        {
            if (this.column < unit.column)
                return -1;
            else if (this.column == unit.column)
                return 0;
            else
                return 1;
        }

        if (this.row > unit.row)
            return 1;
        return -1;
    }

    #endregion

    public void UnShow() 
    {
        // Hides the view and forgets it without clearing it or returning its asset, and keeps the
        // obstacles, unlike Deactive and Clear.
        if (view != null)
        {
            view.UnShow();
        }

        view = null;
    }

    public void Destroy()
    {
        // Without a view nothing happens here, obstacles included.
        if (view == null)
        {
            return;
        }

        view.UnShow();

        Deactive();
    }

    public void Deactive()
    {
        if (view != null)
        {
            // The view is cleared, then its transform goes back through DeActivateAsset. After
            // that every obstacle is disposed and the list emptied.
            view.Clear();
            ZStart.Core.Controller.ZAssetController.Instance.DeActivateAsset(view.mTransform);
        }

        this.view = null;

        for (int i = 0; i < fixedBlocks.Count; i++)
        {
            fixedBlocks[i].Dispose();
        }

        fixedBlocks.Clear();
    }

    public override void Clear()
    {
        // Same as Deactive except that the view's transform is not handed back to the asset
        // controller.
        if (view != null)
        {
            view.Clear();
        }

        this.view = null;

        for (int i = 0; i < fixedBlocks.Count; i++)
        {
            fixedBlocks[i].Dispose();
        }

        fixedBlocks.Clear();
    }

    public void JumpOff(Vector3 topPos,Vector3 aimPos)
    {
        if (view == null)
        {
            return;
        }
        // The view's JumpOut takes the aim position first, the reverse of this method's
        // parameters.
        view.JumpOut(aimPos, topPos);
    }

    public void JumpOff(Vector3 toPos, bool destroy, bool speEff)
    {
        if (view == null)
        {
            return;
        }
        view.JumpOff(toPos, destroy, speEff);
    }

    public void SwitchParent(RectTransform box)
    {
        if (view == null)
        {
            return;
        }

        // Re-parenting is skipped when already under box. Passing true keeps the world position,
        // so the piece does not jump on screen.
        if (view.mTransform.parent != box)
        {
            view.mTransform.SetParent(box, true);
        }
    }

    public void ChangeRace(ActorRaceType race)
    {
        if (view == null)
        {
            return;
        }
        view.UpdateInfo(race);
    }

    public void UpdateCell(PopCellComponent comp)
    {
        // Attaches the view without touching any view it replaces.
        view = comp;
    }

    public void UpdateAimSlot(PopSlotUnit slot, float delay)
    {
        // Does nothing for a null target, the slot itself or an empty slot; otherwise the piece
        // moves and this slot lets go of it.
        if (slot == null || slot == this || !isFilled)
        {
            return;
        }
        view.UpdateAimSlot(slot, true, delay);

        this.view = null;
    }

    /// <summary>
    /// 自动靠拢
    /// </summary>
    public bool HasClose()
    {
        if (!isFilled || !AttributeUtil.IsMobileBlock(blockType))
        {
            return false;
        }

        // Only columns above 6 or below 5 look toward the centre: column 3 checks rightSlot,
        // column 8 checks leftSlot, and columns 5 and 6 never move.
        PopSlotUnit closeSlot = null;
        if (this.column > 6)
        {
            closeSlot = this.leftSlot;
        }
        else if (this.column < 5)
        {
            closeSlot = this.rightSlot;
        }

        // Gives the same answer AutoCloseCenter would act on, except that a filled CROSS target
        // counts as no move here.
        if (closeSlot == null || closeSlot.isFilled)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// 自动靠拢
    /// </summary>
    public void AutoCloseCenter()
    {
        if (!isFilled || !AttributeUtil.IsMobileBlock(blockType))
        {
            return;
        }

        // Picks its target the same way as HasClose.
        PopSlotUnit closeSlot = null;
        if (this.column > 6)
        {
            closeSlot = this.leftSlot;
        }
        else if (this.column < 5)
        {
            closeSlot = this.rightSlot;
        }

        if (closeSlot == null)
        {
            return;
        }

        if (closeSlot.isFilled)
        {
            //判定是否为开合，如果相邻开合开启，可以融合
            if (closeSlot.blockType == AttributeType.CROSS)
            {
                view.UpdateAimSlot(closeSlot, true);

                this.view = null;
            }
            return;
        }
        
        view.UpdateAimSlot(closeSlot, false);

        this.view = null;
    }

    public void AutoMove(bool up,float delay)
    {
        if (!isFilled || !AttributeUtil.IsMobileBlock(blockType))
        {
            return;
        }

        // The target is the farthest reachable free slot straight up or down. A result equal to
        // this slot means there is no room.
        PopSlotUnit aimSlot = null;
        if (up)
        {
            aimSlot = FindUpEmptySlot(this, upSlot);
        }
        else
        {
            aimSlot = FindDownEmptySlot(this, downSlot);
        }

        if (aimSlot == null || aimSlot == this)
        {
            return;
        }
        
        view.UpdateAimSlot(aimSlot, true, delay);

        this.view = null;
    }

    public void AutoCrowd(bool left, float delay)
    {
        if (!isFilled || !AttributeUtil.IsMobileBlock(blockType))
        {
            return;
        }

        // Slides only diagonally upward; an up-left or up-right slot that holds a view, IRON or
        // ROCK blocks the move.
        PopSlotUnit aimSlot = null;
        if (left)
        {
            aimSlot = upLeft;
        }
        else
        {
            aimSlot = upRight;
        }

        if (aimSlot == null || aimSlot.isSpawn)
        {
            return;
        }

        view.UpdateAimSlot(aimSlot, true, delay);

        this.view = null;
    }

    public void AutoReplenish()
    {
        // Fills only a slot that is empty and not blocked by IRON or ROCK.
        if (isSpawn)
        {
            return;
        }

        PopSlotUnit aimSlot = null;
        // When nothing is found the walk returns this slot or an empty slot below, and that fails
        // the isSpawn test, so down-left and then down-right are tried. The slot that supplies the
        // piece loses its view.
        PopSlotUnit normalSlot = FindDownFilledSlot(this, downSlot);
        if (normalSlot != null && normalSlot.isSpawn)
        {
            aimSlot = normalSlot;
        }
        else if (downLeft != null && downLeft.isFilled)
        {
            aimSlot = downLeft;
        }
        else if (downRight != null && downRight.isFilled)
        {
            aimSlot = downRight;
        }

        if (aimSlot == null)
        {
            return;
        }
        aimSlot.view.UpdateAimSlot(this, true, 0f);
        aimSlot.view = null;
    }

    public List<PopSlotUnit> GetEmptySlots(bool up) 
    {
        // Collects free slots in a column, going upward from upSlot or downward from downSlot.
        List<PopSlotUnit> empties = new List<PopSlotUnit>();
        if (up)
        {
            FindUpEmptySlots(upSlot, ref empties);
        }
        else 
        {
            FindDownEmptySlots(downSlot, ref empties);
        }

        return empties;
    }

    public List<PopSlotUnit> GetColumnSlots(bool up) 
    {
        // Column 5 gets null rather than an empty list, so callers must check for null.
        if (this.column == 5)
        {
            return null;
        }

        List<PopSlotUnit> empties = new List<PopSlotUnit>();
        FindColumnSlots(this, up, ref empties);

        return empties;
    }

    /// <summary>
    /// Starting at slot itself, collects the run of filled movable slots, walking down when up is
    /// true and up otherwise. Filled non-movable cells are stepped over without being added, and
    /// the first empty cell ends the run.
    /// </summary>
    void FindColumnSlots(PopSlotUnit slot, bool up, ref List<PopSlotUnit> empties) 
    {
        if (slot == null) 
        {
            return;
        }
        if (slot.isFilled) 
        {
            if (!AttributeUtil.IsMobileBlock(slot.blockType))
            {
                //contine to search
                if (up)
                {
                    FindColumnSlots(slot.downSlot, up, ref empties);
                }
                else 
                {
                    FindColumnSlots(slot.upSlot, up, ref empties);
                }


                return;
            }

            empties.Add(slot);

            if (up)
            {
                FindColumnSlots(slot.downSlot, up, ref empties);
            }
            else
            {
                FindColumnSlots(slot.upSlot, up, ref empties);
            }
        }
    }

    private void FindUpEmptySlots(PopSlotUnit slot, ref List<PopSlotUnit> empties)
    {
        if (slot == null)
        {
            return;
        }
        // Free slots are added and the walk goes on. An occupied slot passes the walk through only
        // when its block is crossable and not movable; any other occupied slot ends it.
        if (slot.isSpawn)
        {
            if (!AttributeUtil.IsCrossBlock(slot.blockType))
            {
                return;
            }
            if (!AttributeUtil.IsMobileBlock(slot.blockType))
            {
                //contine to search
                FindUpEmptySlots(slot.upSlot, ref empties);
                return;
            }
        }
        else
        {
            empties.Add(slot);
            FindUpEmptySlots(slot.upSlot, ref empties);
        }
    }

    private void FindDownEmptySlots(PopSlotUnit slot, ref List<PopSlotUnit> empties)
    {
        if (slot == null) 
        {
            return;
        }
        if (slot.isSpawn)
        {
            if (!AttributeUtil.IsCrossBlock(slot.blockType))
            {
                return;
            }
            if (!AttributeUtil.IsMobileBlock(slot.blockType))
            {
                //contine to search
                FindDownEmptySlots(slot.downSlot, ref empties);
                return;
            }
        }
        else 
        {
            empties.Add(slot);
            FindDownEmptySlots(slot.downSlot, ref empties);
        }
    }

    /// <summary>
    /// Returns the last free slot reached walking left or right from slot. Crossable non-movable
    /// blocks are passed over, and slot itself comes back when the first neighbour stops the walk.
    /// </summary>
    public PopSlotUnit FindCloseEmptySlot(PopSlotUnit slot,PopSlotUnit next,bool left) 
    {
        if (next == null)
        {
            return slot;
        }
        if (next.isSpawn)
        {
            if (!AttributeUtil.IsCrossBlock(next.blockType))
            {
                return slot;
            }
            if (!AttributeUtil.IsMobileBlock(next.blockType))
            {
                //contine to search
                if (left)
                {
                    return FindCloseEmptySlot(slot, next.leftSlot, left);
                }
                else
                {
                    return FindCloseEmptySlot(slot, next.rightSlot, left);
                }
            }
            return slot;
        }
        else 
        {
            if (left)
            {
                return FindCloseEmptySlot(next, next.leftSlot, left);
            }
            else
            {
                return FindCloseEmptySlot(next, next.rightSlot, left);
            }
        }
    }

    /// <summary>
    /// The vertical form of the same walk: with the next two slots down free and the third blocked,
    /// it returns the second.
    /// </summary>
    public PopSlotUnit FindDownEmptySlot(PopSlotUnit slot, PopSlotUnit down)
    {
        if (down == null) 
        {
            return slot;
        }
        if (down.isSpawn) 
        {
            if (!AttributeUtil.IsCrossBlock(down.blockType))
            {
                return slot;
            }
            if (!AttributeUtil.IsMobileBlock(down.blockType))
            {
                //contine to search
                return FindDownEmptySlot(slot, down.downSlot);
            }
            return slot;
        }
        else
        {
            return FindDownEmptySlot(down, down.downSlot);
        }
    }

    /// <summary>
    /// The upward mirror; GetAimSlot and HaveBlankSpace read a result equal to the start as no
    /// space.
    /// </summary>
    public PopSlotUnit FindUpEmptySlot(PopSlotUnit slot, PopSlotUnit up) 
    {
        if (up == null)
        {
            return slot;
        }

        if (up.isSpawn) 
        {
            if (!AttributeUtil.IsCrossBlock(up.blockType))
            {
                return slot;
            }
            if (!AttributeUtil.IsMobileBlock(up.blockType))
            {
                //contine to search
                return FindUpEmptySlot(slot, up.upSlot);
            }
            return slot;
        }
        else 
        {
            return FindUpEmptySlot(up, up.upSlot);
        }
    }

    /// <summary>
    /// Looks downward for a piece to pull up and returns the first occupied slot holding a movable
    /// piece. Free slots become the new fallback, inactive slots end the search, and crossable
    /// non-movable blocks are passed over. With nothing found, the last fallback is returned.
    /// </summary>
    public PopSlotUnit FindDownFilledSlot(PopSlotUnit slot, PopSlotUnit down)
    {
        if (down == null || !down.isActiveable)
        {
            return slot;
        }
        if (down.isSpawn)
        {
            if (down.isFilled && AttributeUtil.IsMobileBlock(down.blockType))
            {
                return down;
            }
            if (!AttributeUtil.IsCrossBlock(down.blockType))
            {
                return slot;
            }
            if (!AttributeUtil.IsMobileBlock(down.blockType))
            {
                //contine to search
                return FindDownFilledSlot(slot, down.downSlot);
            }
            return slot;
        }
        else
        {
            return FindDownFilledSlot(down, down.downSlot);
        }
    }

    /// <summary>
    /// Each neighbour gets one PopObstacle call; a neighbour without an eliminable block ignores
    /// it.
    /// </summary>
    public void CheckAroundObstacle()
    {
        if (upSlot!=null)
        {
            upSlot.PopObstacle();
        }
        if (downSlot!=null)
        {
            downSlot.PopObstacle();
        }
        if (rightSlot!=null)
        {
            rightSlot.PopObstacle();
        }
        if (leftSlot!=null)
        {
            leftSlot.PopObstacle();
        }
    }

    private void RemoveFixedBlock(AttributeType type) 
    {
        for (int i = 0; i < fixedBlocks.Count; i++)
        {
            if (fixedBlocks[i].type == type)
            {
                fixedBlocks.RemoveAt(i);
            }
        }
    }

    private PopBlockModel GetFixedBlock(AttributeType type)
    {
        for (int i = 0; i < fixedBlocks.Count; i++)
        {
            if (fixedBlocks[i].type == type)
            {
                return fixedBlocks[i];
            }
        }
        return null;
    }

    /// <summary>
    /// 激活阻碍物
    /// </summary>
    public void ActiveObstacle()
    {
        if (view == null)
        {
            return;
        }
        view.ActiveBlock();
    }

    /// <summary>
    /// 减少可消除阻碍物
    /// </summary>
    public void PopObstacle()
    {
        // Acts only on an eliminable top block with a view attached.
        if (!AttributeUtil.IsEliminateBlock(blockType) || view == null)
        {
            return;
        }

        int round;
        // The view reduces the block and reports the remaining rounds; the layer is removed only
        // when that count reaches zero.
        AttributeType type = view.PopBlock(out round);

        if (round == 0)
        {
            if (type == AttributeType.ICE)
                IONotifyManager.SendNotify(SelneRo.IO.Enum.IONotifyType.OnGoalUpdate, PopGoalTypeEnum.Block_Ice);
            else if (type == AttributeType.SNOW)
                IONotifyManager.SendNotify(SelneRo.IO.Enum.IONotifyType.OnGoalUpdate, PopGoalTypeEnum.Block_Snow);
            // ICE and SNOW clears are reported as goal updates first. Any next layer is then
            // shown, drawn from its attribute sprite when its skill has no asset path and loaded
            // from the path otherwise.
            RemoveFixedBlock(type);

            PopBlockModel model = fixedBlock;
            if (model == null)
            {
                return;
            }
            if (string.IsNullOrEmpty(model.skill.assetPath))
            {
                Sprite sp = ZStart.Core.Controller.ZIconController.Instance.GetAttributeSprite(model.type);
                view.SpawnBlock(model.type, sp, model.effect);
            }
            else
            {
                view.SpawnBlock(model.type, model.skill.assetPath, model.effect, true);
            }
        }
    }

    /// <summary>
    /// 获取瞄准物
    /// </summary>
    public PopSlotUnit GetAimSlot()
    {
        // Tries the farthest free slot straight up first, then up-left, then up-right. It returns
        // null when none is free or this slot is empty, and unlike HaveBlankSpace it does not
        // require a movable piece.
        if(!isFilled)
        {
            return null;
        }
        PopSlotUnit aimSlot = FindUpEmptySlot(this, upSlot);
        if (aimSlot != null && aimSlot != this)
        {
            return aimSlot;
        }
        if (upLeft != null && !upLeft.isSpawn)
        {
            return upLeft;
        }
        if (upRight != null && !upRight.isSpawn)
        {
            return upRight;
        }
        return null;
    }

    /// <summary>
    /// 上方是否存在空位
    /// </summary>
    public bool HaveBlankSpace()
    {
        // The yes/no form of GetAimSlot, limited to movable pieces.
        if (!isFilled || !AttributeUtil.IsMobileBlock(blockType))
        {
            return false;
        }
        PopSlotUnit aimSlot = FindUpEmptySlot(this, upSlot);
        if (aimSlot != null && aimSlot != this)
        {
            return true;
        }
        if (upLeft != null && !upLeft.isSpawn)
        {
            return true;
        }
        if (upRight != null && !upRight.isSpawn)
        {
            return true;
        }
        return false;
    }

    public void AddObstacle(AttributeType type, ZStart.Core.Model.SkillAttributeModel skill, SelneRo.Fight.Model.AbilityEffectModel effect)
    {
        if (type == AttributeType.None)
            return;
        // Movable types go straight to the view as a spawned block.
        if (AttributeUtil.IsMobileBlock(type))
        {
            view.SpawnBlock(type, skill.assetPath, effect, true);
        }
        else
        {
            // Each fixed type is added once. The first layer is spawned in the view, a second only
            // swaps the block sprite, and further layers are not shown until earlier ones are
            // popped.
            for (int i = 0; i < fixedBlocks.Count; i++)
            {
                if (fixedBlocks[i].type == type)
                {
                    return;
                }
            }
            PopBlockModel model = new PopBlockModel();
            model.effect = effect;
            model.type = type;
            model.skill = skill;
            model.isPop = false;
            fixedBlocks.Add(model);

            if (view == null)
            {
                return;
            }

            if (fixedBlocks.Count == 1)
            {
                if (string.IsNullOrEmpty(skill.assetPath))
                {
                    Sprite sp = null;
                    if (type == AttributeType.POTION)
                    {
                        // A potion is red in row 8 or columns 1, 2, 7 and 8, green elsewhere; row
                        // 3 column 4 is green, row 3 column 7 red.
                        if (this.row == 8 || this.column == 1 || this.column == 2 || this.column == 7 || this.column == 8)
                        {
                            sp = ZIconController.Instance.GetAttributeSprite(type, ZSpriteState.REDBOTTLE);
                        }
                        else
                        {
                            sp = ZIconController.Instance.GetAttributeSprite(type, ZSpriteState.GREENBOTTLE);
                        }
                    }
                    else 
                    {
                        sp = ZIconController.Instance.GetAttributeSprite(type);
                    }
                    view.SpawnBlock(type, sp, effect);
                }
                else
                {
                    view.SpawnBlock(type, skill.assetPath, effect, false);
                }
            }
            else if (fixedBlocks.Count == 2)
            {
                Sprite sp = ZIconController.Instance.GetAttributeSprite(type);
                view.UpdateBlock(sp);
            }
        }
    }

    /// <summary>
    /// 生产炸弹
    /// </summary>
    public void SpawnBomb(long skill,int num, SelneRo.Fight.Model.AbilityEffectModel model,PopShapeEnum shape)
    {
        if (view == null) 
        {
            return;
        }
        // Effect, counter and skill are set before SpawnBomb so the bomb starts with them. Moving
        // it to last sibling draws it above the other cells.
        view.effectModel = model;
        view.counter = num;
        view.skill = skill;
        view.SpawnBomb(shape);
        view.mTransform.SetAsLastSibling();
    }

    /// <summary>
    /// 更新cell种族
    /// </summary>
    public void UpdateCell(ZStart.Core.Enum.ActorRaceType race)
    {
        if (view == null)
        {
            return;
        }
        view.UpdateInfo(race);
    }

    /// <summary>
    /// 炸弹爆炸
    /// </summary>
    public void DestroyBomb()
    {
        if (view == null) 
        {
            return;
        }
        view.DestroyBomb();
    }

    public bool HasSimilar()
    {
        // State value 0 and Prop never match and bombs always do. Any other state matches when an
        // active four-way neighbour has the same state.
        if (state == 0 || state == PopStateEnum.Prop)
        {
            return false;
        }

        if (state == PopStateEnum.Bomb)
        {
            return true;
        }

        if (upSlot != null && upSlot.isActiveable && upSlot.state == state)
            return true;
        if (downSlot != null && downSlot.isActiveable && downSlot.state == state)
            return true;
        if (leftSlot != null && leftSlot.isActiveable && leftSlot.state == state)
            return true;
        if (rightSlot != null && rightSlot.isActiveable && rightSlot.state == state)
            return true;

        return false;
    }

    public List<PopSlotUnit> FindSimilarCells()
    {
        // The list starts with this slot and grows by flood fill over active neighbours in the
        // same state.
        List<PopSlotUnit> list = new List<PopSlotUnit>();
        list.Add(this);
        CheckSimilarCell(ref list, upSlot, downSlot, leftSlot, rightSlot);
        return list;
    }

    public bool CheckSimilarCell(ref List<PopSlotUnit> list, PopSlotUnit up, PopSlotUnit down, PopSlotUnit left, PopSlotUnit right)
    {
        // Stays true when no new neighbour was added at this level.
        bool flag = true;

        // The recursion always runs on this slot, so every comparison is against the origin's
        // state, not the neighbour being expanded. Contains keeps each slot to one entry.
        PopStateEnum st = this.state;

        if (up != null && up.isActiveable && up.state == st && !list.Contains(up))
        {
            list.Add(up);
            flag = false;
            CheckSimilarCell(ref list, up.upSlot, up.downSlot, up.leftSlot, up.rightSlot);
        }

        if (down != null && down.isActiveable && down.state == st && !list.Contains(down))
        {
            list.Add(down);
            flag = false;
            CheckSimilarCell(ref list, down.upSlot, down.downSlot, down.leftSlot, down.rightSlot);
        }

        if (left != null && left.isActiveable && left.state == st && !list.Contains(left))
        {
            list.Add(left);
            flag = false;
            CheckSimilarCell(ref list, left.upSlot, left.downSlot, left.leftSlot, left.rightSlot);
        }

        if (right != null && right.isActiveable && right.state == st && !list.Contains(right))
        {
            list.Add(right);
            flag = false;
            CheckSimilarCell(ref list, right.upSlot, right.downSlot, right.leftSlot, right.rightSlot);
        }

        return flag;
    }

    public override string ToString()
    {
        return "row = " + row + ";column = " + column;
    }

    public bool Equals(PopSlotUnit other)
    {
        // Compares grid position only. This method does not override object.Equals, so
        // List.Contains and similar lookups still compare by reference.
        if (other.row == this.row && other.column == this.column) 
        {
            return true;
        }
        return false;
    }
}

/// <summary>
/// Holds the grid coordinates and id shared by board slots and world nodes; row and column drive
/// PopSlotUnit's ordering and centre rules.
/// </summary>
[Serializable]
public class SlotBaseUnit : GameUnit
{
    public int id;

    public int row;

    public int column;

    public Vector2 size = Vector2.one;

    public Vector3 position = Vector3.zero;
}

/// <summary>
/// A world-map node slot with an island view. The setters and position getters fall back to doing
/// nothing or returning zero when no view is attached.
/// </summary>
[Serializable]
public class WorldNodeUnit : SlotBaseUnit
{
    public SelneRo.IO.Model.WorldNodeModel info;

    public IslandComponent view;

    public bool isFill;

    public IslandState state = IslandState.Close_Unknow;

    /// <summary>
    /// 允许可点击
    /// </summary>
    public bool isSelected
    {
        set
        {
            if (view != null)
            {
                view.isSelected = value;
            }
        }
    }

    public bool isLocked
    {
        set
        {
            if (view != null)
            {
                view.isLocked = value;
            }
        }
    }

    public Vector3 worldPosition
    {
        get
        {
            if (view != null)
            {
                return view.mTransform.position;
            }
            return Vector3.zero;
        }
    }

    public Vector3 localPosition
    {
        get
        {
            if (view != null)
            {
                return view.mTransform.localPosition;
            }
            return Vector3.zero;
        }
    }

    /// <summary>
    /// 更新视图
    /// </summary>
    public void UpdateInfo(Sprite rob)
    {
        if (view == null)
        {
            return;
        }
        view.UpdateInfo(rob);
    }

    public void UpdateState(bool own)
    {
        if (view == null)
        {
            return;
        }
        view.ChangeState(own);
    }

    public void SetComponent(IslandComponent comp,IslandStateComponent comp1)
    {
        // Attaches the island view and marks the node filled.
        view = comp;

        isFill = true;
    }

    public enum IslandState
    { 
        None,
        Close_Unknow,
        Close_Found,
        Seize_Other,
        Seize_Self,
    }
}
