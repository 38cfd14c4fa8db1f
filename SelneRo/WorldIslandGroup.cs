/*
 * Runs the world map screen. It lays out a staggered grid of map slots from config, spawns views
 * for the nodes the player's territory holds, and moves a mount across the grid toward a clicked
 * node. When the mount arrives it either starts the fight flow for an occupied node or asks the
 * block group to open the next tile. Two lists carry the shared state: allSlots holds every grid
 * position that has a config node, and foundIslands holds only the slots that already have a
 * spawned view. Most lookups search foundIslands. LockWorld sets isChecking, which blocks clicks
 * and guide checks while a coroutine animates. Notifications registered in AddListeners re-enter
 * this flow after server replies, plots and guides.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using SelneRo.Fight.Enum;
using SelneRo.Fight.Manager;
using SelneRo.IO.Enum;
using SelneRo.IO.Manager;
using SelneRo.IO.Model;
using ZStart.Core;
using ZStart.Core.Controller;
using ZStart.Core.Enum;
using ZStart.Core.Manager;
using ZStart.Core.Model;
using ZStart.Core.Util;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// 世界节点编队
/// </summary>
public class WorldIslandGroup : GameGroup
{
    /// <summary>
    /// The scaled and panned layer. Zoom and InspectorReadyExplor change its scale, and
    /// MoveToCenter tweens its local position using its current localScale.x.
    /// </summary>
    public  RectTransform contentBox;
    public  RectTransform tileBox;
    /// <summary>
    /// Parent for node views, the mount and the carriage. InspectorHorseMove also uses it to
    /// convert a slot's local position to world space.
    /// </summary>
    public  RectTransform slotBox;           //地图位
    /// <summary>
    /// Parent for the click effects played in InspectorHorseMove.
    /// </summary>
    public  RectTransform itemBox;            //装饰道具盒
    /// <summary>
    /// Moved to the mount's destination on every move, so it can be tested for on-screen visibility
    /// and used as the anchor for the off-screen start point.
    /// </summary>
    public  RectTransform targetPoint;       //目标点
    /// <summary>
    /// Enabled only while LockWorld is called with moving = true, which happens during a mount
    /// move.
    /// </summary>
    public  Image          movingImage;       //移动static图
    public  WorldTileComponent testPrefab;
    
    /// <summary>
    /// Grid size as rows then columns. With 64 rows and 36 columns, CreateRhombusTiles visits 64 ×
    /// 18 = 1152 candidate positions, and MoveToCenter treats row 33, column 19 as the centre.
    /// </summary>
    public SlotInfo      worldSize    = new SlotInfo(64, 36);
    /// <summary>
    /// Full cell size. MoveToCenter moves the content by half of it for each row or column step,
    /// because the rows are staggered.
    /// </summary>
    public Vector2       slotSize     = new Vector2(288, 150);
    /// <summary>
    /// How far the mount stands from its slot's centre: sideways by x toward the target, and
    /// lowered by y.
    /// </summary>
    public Vector2       horseOff     = new Vector2(60, 20);   //座驾偏移量
    /// <summary>
    /// x is the minimum and y the maximum scale. Zoom clamps to this range, and InspectorInit and
    /// InspectorReadyExplor zoom to y.
    /// </summary>
    public Vector2       zoomScale    = new Vector2(0.3f, 1);  //最大，为节点层缩放值
    public float         initScale    = 0.7f;                //初始缩放值
    public SelectedButton      fightButton;     //出战
    public WorldBlockGroup blockGroup;      //开图
    [System.NonSerialized]
    public WorldHorseItem       horseItem;      //坐骑
    [System.NonSerialized]
    public WorldCarriageItem carriageItem;       //马车
    public CloundsSwitchComponent switchComp;
    public HUDTextTool       hudTool;        //FloatText创建
    
    /// <summary>
    /// Filled once by CreateRhombusTiles. Appear uses its count to tell the first opening apart
    /// from later ones.
    /// </summary>
    public List<WorldNodeUnit> allSlots;     //分配
    /// <summary>
    /// Slots whose node view has been spawned by SpawnNode. GetSlotInFound and GetSlotByType return
    /// null for any slot not yet in this list.
    /// </summary>
    public List<WorldNodeUnit> foundIslands; //分配过节点
    
    /// <summary>
    /// Stores the factor passed to Zoom, not the resulting clamped scale.
    /// </summary>
    public float         lastScale;          //上一次缩放值
    [System.NonSerialized]
    public WorldNodeUnit selectedSlot;       //选中节点

    public ZEffectBase   clickEffect;
    public Transform effectPoint;
    public ScrollRect scrollRect;
    /// <summary>
    /// Mirrors LockWorld's locked flag. While it is true, node clicks, HorseToSlot and
    /// OnWorldUpdate guide checks are ignored.
    /// </summary>
    public bool isChecking;
    /// <summary>
    /// False until the first OnGuideOver. That first call only enables the fight button instead of
    /// auto-advancing.
    /// </summary>
    public bool isInit;
    
    protected override void Init()
    {
        // The lists are created here because Appear reads allSlots.Count and would fail on a null
        // list.
        allSlots        = new List<WorldNodeUnit>();
        foundIslands       = new List<WorldNodeUnit>();

        // LockWorld writes to scrollRect, so a missing reference falls back to the ScrollRect on
        // the same object.
        if (scrollRect == null)
        {
            scrollRect = GetComponent<ScrollRect>();            
        }
        fightButton.AddListener(FightHandle);
    }
    public override void AddListeners()
    {
        // Every registration is keyed by this gameObject, which is the key RemoveListeners uses to
        // drop each of them.
        IONotifyManager.AddListener(IONotifyType.OnWorldInvade,   gameObject, Action_NodesInvaded);    //占领，只更新在屏节点
        IONotifyManager.AddListener(IONotifyType.OnWorldNodeUpdate,    gameObject, Action_NodeUpdate);
        IONotifyManager.AddListener(IONotifyType.OnWorldNodeOpen,    gameObject, Action_BlockUpdate);
        IONotifyManager.AddListener(IONotifyType.OnWorldNodeAttack,    gameObject, Action_AttackNode);          //进入编队
        IONotifyManager.AddListener(IONotifyType.OnWorldUpdate,        gameObject, Action_WorldUpdate);		   //对外刷新
        IONotifyManager.AddListener(IONotifyType.OnWorldCenter,   gameObject, Action_WorldCenter);
        IONotifyManager.AddListener(IONotifyType.OnMenuUpdate,     gameObject, Action_MenuUpdate);    
        IONotifyManager.AddListener(IONotifyType.OnGuideOver,      gameObject, Action_GuideOver);
        IONotifyManager.AddListener(IONotifyType.OnPlotOver,     gameObject, Action_PlotOver);      
        IONotifyManager.AddListener(IONotifyType.OnWorldCheckResource, gameObject, Action_CheckResource);
        IONotifyManager.AddListener(IONotifyType.OnWorldCollect, gameObject, Action_CollectResource);
        ActionNotifyManager<bool>.AddListener(ActionNoticeType.OnCustomEvent, gameObject, CustomNotifyHandler);
    }
    public override void RemoveListeners()
    {
        // Removes the same eleven IO notifications and one custom action that AddListeners
        // registered.
        IONotifyManager.RemoveListener(IONotifyType.OnWorldInvade,   gameObject);
        IONotifyManager.RemoveListener(IONotifyType.OnWorldNodeUpdate,    gameObject);
        IONotifyManager.RemoveListener(IONotifyType.OnWorldNodeOpen,    gameObject);
        IONotifyManager.RemoveListener(IONotifyType.OnWorldNodeAttack,    gameObject);
        IONotifyManager.RemoveListener(IONotifyType.OnWorldUpdate,        gameObject);
        IONotifyManager.RemoveListener(IONotifyType.OnWorldCenter,   gameObject);
        IONotifyManager.RemoveListener(IONotifyType.OnGuideOver,      gameObject);
        IONotifyManager.RemoveListener(IONotifyType.OnPlotOver,     gameObject);
        IONotifyManager.RemoveListener(IONotifyType.OnWorldCheckResource, gameObject);
        IONotifyManager.RemoveListener(IONotifyType.OnWorldCollect, gameObject);
        IONotifyManager.RemoveListener(IONotifyType.OnMenuUpdate,     gameObject);
        ActionNotifyManager<bool>.RemoveListener(ActionNoticeType.OnCustomEvent, gameObject);
    }
    public override void Appear()
    {
        base.Appear();
        if (isOpen)
        {
            // Unlocks scrolling but keeps resources and menus hidden until the opening animation
            // or award sequence finishes.
            LockWorld(false,false,false);
            fightButton.gameObject.SetActive(false);
            if (allSlots.Count < 1)  //分配节点只做1次
            {
                StartCoroutine(InspectorInit());
            }
            else
            {
                // Stops any coroutine still running on this component, so an earlier slot check or
                // mount move cannot overlap the award animation.
                StopAllCoroutines();
                StartCoroutine(InspactorAward());
            }
        }
    }
    /// <summary>
    /// 地图区域已变化
    /// </summary>
    public void CustomNotifyHandler(bool data)
    {
        // Clears the old selection so no slot stays highlighted after the map area changes. The
        // data flag decides whether the fight button is enabled, and the world is unlocked with
        // menus shown.
        if (selectedSlot != null)
        {
            selectedSlot.isSelected = false;
        }
        selectedSlot = null;
        ShowFightButton(data);
        LockWorld(false, false, true);
    }
    /*********************************业务逻辑  invokers*********************************/
    private void Action_BlockUpdate(object data)
    {
        // Fires after a tile opens. It clears the loading flag, refreshes the block overlay and
        // rechecks all slots so nodes in the new area get spawned.
        ZLoadingController.Instance.loading = false;
        if (blockGroup != null)
        {
            blockGroup.CheckBlocks();
        }
        StartCoroutine(InspectorCheckSlots());
    }
    private void Action_WorldUpdate(object data)
    {
        // Skips the guide check while an animation holds the lock, so a guide cannot start
        // mid-move.
        if (isChecking)
        {
            return;
        }
        GuideController.Instance.CheckGuide(false);
    }
    private void Action_WorldCenter(object data)
    {
        WorldNodeModel model = GameSession.Instance.account.owner.territory.GetNode(WorldNodeType.Castle);
        // Looks the castle up by ID in foundIslands, so nothing happens if the castle view has not
        // been spawned yet.
        MoveToCenter(model.ID);
    }
    private void Action_GuideOver(object data)
    {
        // Shows any pending invasion tip and unlocks the world before deciding what to do next.
        AppearComplete();
        if (!isInit)
        {
            isInit = true;
            ShowFightButton(true);
        }
        else
        {
            RoleModel role = GameSession.Instance.account.owner;
            if (role.territory.autoNextNode)
            {
                // With auto-advance on, the next node is clicked if its view exists. Otherwise the
                // block group opens the next tile.
                long nextId = role.territory.GetNextNode();
                WorldNodeUnit slot = GetSlotInFound(nextId);
                if (slot != null)
                {
                    NodeClickHandle(slot);
                }
                else
                {
                    blockGroup.OpenNextTile();
                }
            }
            else
            {
                ShowFightButton(true);
            }
        }
        
    }
    private void Action_NodesInvaded(object data)
    {
        Alert.Close();
        // The payload must be a boxed bool, otherwise the cast throws.
        bool invaded = (bool)data;
        if (invaded)
        {
            TerritoryModel territory = GameSession.Instance.account.owner.territory;
            InvadeTipWindow window   = Alert.ShowWindow<InvadeTipWindow>();
            window.UpdateInfo(territory.lostNodeCount, territory.lostGCoin);
            // Resetting the count stops AppearComplete from showing the same invasion tip again.
            // lostGCoin is not cleared here.
            territory.lostNodeCount = 0;
            StartCoroutine(InspectorCheckSlots());
        }
    }
    private void Action_CheckResource(object data)
    {
        // The payload must be a boxed int holding the collectable amount.
        int num = (int)data;
        CheckCarriageItem(num);
    }
    private void Action_CollectResource(object data)
    {
        // Nothing is shown if the carriage was never created. Otherwise passing 0 puts it back
        // into state 0, because 0 < 11.
        if (carriageItem == null)
        {
            return;
        }
        CollectTipWindow window = Alert.ShowWindow<CollectTipWindow>();
        window.UpdateInfo((int)data);
        CheckCarriageItem(0);
    }

    /// <summary>节点更新</summary>
    private void Action_NodeUpdate(object data)
    {
        ZLoadingController.Instance.loading = false;
        // A null payload or a node without a spawned view is ignored. Passing lastNode = 0 to
        // CheckWorldNode keeps the win or fail effect from replaying.
        if (data == null)
        {
            return;
        }
        WorldNodeModel    model = (WorldNodeModel)data;
        WorldNodeUnit slot  = GetSlotInFound(model.ID);
        if (slot == null)
        {
            return;
        }
        UpdateNodeState(slot.view, model);
        CheckWorldNode(slot, GameSession.Instance.account.owner, 0, false);
    }
    /// <summary>节点进入编队</summary>
    private void Action_AttackNode(object data)
    {
        Dictionary<string, string> trackDic = new Dictionary<string, string>();
        trackDic.Add("id", data.ToString());
        
        ZLoadingController.Instance.loading = false;
        GuideController.Instance.CloseStep();

        // The payload's string form must parse as a long, otherwise long.Parse throws before any
        // panel changes. The armies are updated before the fight panel is chosen.
        long     id    = long.Parse(data.ToString());
        GameSession.Instance.fightProxy.UpdateArmys(id);
        Alert.Close();
        // The slot may be null when the node has no spawned view.
        WorldNodeUnit slot = GetSlotInFound(id);
        ZUIController.HidePanel<FightNodePanel>();
        StartCoroutine(InspectorReadFight(slot));
    }
    private void Action_PlotOver(object data)
    {
        // The payload must be a boxed bool.
        bool success = (bool)data;
        if (success)
        {
            WindowInfo info = new WindowInfo();
            // Requires selectedSlot to be set, which happens in NodeClickHandle or HorseToSlot
            // before the mount move leads to a plot. isFB = false marks this as an ordinary node
            // fight rather than an elite one.
            info.id = selectedSlot.info.ID;
            GameSession.Instance.fightProxy.isFB = false;
            ZUIController.DisplayPanel<FightNodePanel>(info);
        }
        else
        {
            RoleModel role = GameSession.Instance.account.owner;
            if (role.isUpgrade)
            {
                KingUpgradeWindow window = Alert.ShowWindow<KingUpgradeWindow>();
                // The slot recheck is deferred until the upgrade window closes, through
                // UpgradeWindowCloseHandle.
                window.UpdateInfo(role.grade, UpgradeWindowCloseHandle);
            }
            else
            {
                StartCoroutine(InspectorCheckSlots());
            }
         }
    }
    private void Action_MenuUpdate(object data)
    {
        // Rechecks only spawned slots, so an FB node becomes visible or hidden as soon as the FB
        // menu function is unlocked.
        RoleModel role = GameSession.Instance.account.owner;
        for (int i = 0; i < foundIslands.Count; i++)
        {
            CheckWorldNode(foundIslands[i], role, 0, false);
        }
    }
    /*********************************功能业务  invokers*********************************/
    /// <summary> 出战按钮点击 </summary>
    private void FightHandle(SelectedButton button)
    {
        // The fight button never targets a node directly. InspectorReadyExplor picks the
        // territory's next node or tile.
        StartCoroutine(InspectorReadyExplor());
    }

    /// <summary> Node事件  </summary>
    private void NodeClickHandle(WorldNodeUnit target)
    {
        // A null target can come from GetSlotInFound in the auto-advance paths.
        if (isChecking || target == null)
        {
            return;
        }
        if (selectedSlot != target)
        {
            if (selectedSlot != null)
            {
                selectedSlot.isSelected = false;
            }
            // The selection is replaced before the type checks, so a PVP or locked node still
            // becomes selectedSlot even though its isSelected flag is never set.
            selectedSlot = target;
        }        
        WorldNodeType type = target.info.type;
        if (type == WorldNodeType.Castle)     //国都不出战
        {
            target.isSelected = true;
            ShowFightButton(false);
            ZUIController.HidePanel<WorldPanel>();    
            ZUIController.DisplayPanel<HomeCityPanel>(new WindowInfo(){id = GameSession.Instance.account.owner.ID, param1 = string.Empty});
            return;
        }
        if (type == WorldNodeType.Duty_Reserve)   //兵营不出战
        {
            ShowFightButton(false);
            ZUIController.HidePanel<WorldPanel>();
            ZUIController.DisplayPanel<CorpsReserveDutyPanel>();
            return;
        }
        if (type == WorldNodeType.PVP_One ||     //突袭城
            type == WorldNodeType.PVP_Group)     //挑战城不出战
        {
            return;
        }
        if (type == WorldNodeType.Freedom)       //普通节点
        {
            RoleModel role  = GameSession.Instance.account.owner;
            WorldNodeModel model = role.territory.GetNode((target.info).ID);
            // Locked nodes keep the new selectedSlot reference but produce no visible reaction.
            if (model.isLock)
            {
                return;
            }
            target.isSelected = true;
            // An unowned node starts the mount move, which later leads to an attack or a tile
            // opening. An owned node only shows an info window with its affect value.
            if (!model.isOwn)
            {
                ShowFightButton(false);
                StartCoroutine(InspectorHorseMove(target));
            }
            else
            {
                OwnNodeWindow window = Alert.ShowWindow<OwnNodeWindow>();
                string title = ZLanguageManager.GetPopupwin("Node.Own.Tip");
                string desc  = ZLanguageManager.GetPopupwin("Node.Own.Desc");
                window.UpdateInfo(title, model.affect, desc);
            }
            return;
        }
        if (type == WorldNodeType.FB)           //精英副本
        {
            RoleModel role  = GameSession.Instance.account.owner;
            WorldNodeModel model = role.territory.GetNode((target.info).ID);
            if (model.isLock)
            {
                return;
            }
            target.isSelected = true;
            ShowFightButton(false);
            ZUIController.HidePanel<WorldPanel>();
            ZUIController.DisplayPanel<WorldFBPanel>(new WindowInfo(){id=target.info.ID});
            return;
        }
    }
    /// <summary>点击马车 </summary>
    private void CarriageClickHandle()
    {
        // Ten or fewer collectable units only show a tip. For example, 10 shows the tip and 11
        // sends the collect request, which matches the carriage showing state 1 from 11 upward.
        if (GameSession.Instance.account.owner.territory.collect>10)
        {
            GameSession.Instance.messager.world.TryCollectResource();
        }
        else
        {
            Alert.ShowTip(ZLanguageManager.GetException("Alert.Collect.Non"));              
        }
    }

    /// <summary>动作 - 出现 </summary>
    private void AppearComplete()
    {
        RoleModel role = GameSession.Instance.account.owner;
        // Shows the invasion tip only while lostNodeCount is positive, then zeroes it so the tip
        // appears once.
        if (role.territory.lostNodeCount > 0)
        {
            InvadeTipWindow window   = Alert.ShowWindow<InvadeTipWindow>();
            window.UpdateInfo(role.territory.lostNodeCount, role.territory.lostGCoin);
            role.territory.lostNodeCount = 0;
        }
        LockWorld(false, false, true);
    }
    /// <summary>显示出战按钮</summary>
    private void ShowFightButton(bool show)
    {
        // Showing activates the object if needed. Hiding only sets isDisabled and leaves the
        // object active; Appear deactivates the object directly instead.
        if (show && !fightButton.isActiveAndEnabled)
        {
            fightButton.gameObject.SetActive(true);
        }
        fightButton.isDisabled = !show;
    }


    /// <summary>移动位置 - 到屏幕中心 </summary>
    void MoveToCenter(long id)
    {
        // Searches only spawned slots and does nothing when the ID is not found.
        WorldNodeUnit slot = GetSlotInFound(id);
        if (slot== null)
        {
            return;
        }
        MoveToCenter(slot.row, slot.column);
    }
    void MoveToCenter(int row, int column)
    {
        // Rows and columns are 1-based, so 0 means the unit has no position yet and no move
        // happens.
        if (row == 0 || column == 0)
        {
            return;
        }
        // Worked example with a 64 × 36 grid: worldMax = (33, 19). Row 35, column 21 gives row1 =
        // 2 and column1 = -2, so tpos = (144 × -2, 75 × 2) = (-288, 150) times the current scale.
        // The centre cell (33, 19) gives (0, 0).
        Vector2 worldMax = new Vector2(worldSize.row * 0.5f + 1, worldSize.column *0.5f +1);
        int row1     = (int) (row - worldMax.x);
        int column1  = (int)(worldMax.y - column); 
        // The offset is multiplied by the current scale, so the scale must already be final before
        // centring, as InspectorInit ensures.
        Vector2 tpos = new Vector2(slotSize.x * 0.5f *  column1, slotSize.y *0.5f * row1) * contentBox.localScale.x;
        contentBox.DOLocalMove(tpos, 0.2f);
    }

    /// <summary> 动画 - 初始 </summary>
    private IEnumerator InspectorInit()
    {
        // The single-frame yields spread grid creation, block setup and node checks over separate
        // frames.
        yield return null;
        CreateRhombusTiles();
        yield return null;
        CheckBlockArea();
        yield return null;
        RoleModel role = GameSession.Instance.account.owner;
        int count  = 0;
        int lenth  = allSlots.Count;
        // Checks up to 10 slots per frame. For example, 25 slots take three frames (10, 10, 5).
        // The inner break stops the index from running past the list, and an empty list skips the
        // loop.
        while (count < lenth)
        {
            for (int i = 0; i < 10; i++)
            {
                CheckWorldNode(allSlots[count], role, 0, false);
                count++;
                if (count == lenth)
                {
                    break;
                }
            }
            yield return null;
        }
        // The mount and the carriage are created after the node checks. The carriage always reads
        // the castle slot's row and column, and so does the mount when no last attack node exists,
        // so the castle view must already be in foundIslands.
        CheckHorseItem();
        CheckCarriageItem(role.territory.collect);
        yield return null;
        // Sets maximum zoom before centring, because MoveToCenter scales its offset by the current
        // scale.
        contentBox.localScale = new Vector3(zoomScale.y, zoomScale.y, zoomScale.y);
        MoveToCenter(horseItem.row, horseItem.column);
        yield return new WaitForSeconds(0.2f);
        // Waits 0.2 s for the centring tween before hiding the cloud cover, then a further 0.5 s
        // before unlocking and requesting the resource check.
        switchComp.UnShow();
        yield return new WaitForSeconds(0.5f);
        LockWorld(false, false, true);
        GameSession.Instance.messager.world.CheckResource();
        GuideController.Instance.CheckGuide(false);
    } 
    /// <summary> 动画 - 战斗胜利奖励 </summary>
    private IEnumerator InspactorAward()
    {
        RoleModel role = GameSession.Instance.account.owner;
        float delay = 0.01f;
        BattleAwardDetail award = role.territory.battleAward;
        // Snaps the mount back to its stored cell in case an earlier tween left it elsewhere.
        horseItem.mTransform.localPosition = LogicUtil.GetWorldNodePosition(new SlotInfo(horseItem.row, horseItem.column), slotSize, worldSize);

        // Without an award node, this falls back to a plain slot recheck.
        if (award == null || award.node < 1)
        {
            StartCoroutine(InspectorCheckSlots());
            yield break;
        }

        WorldNodeUnit lastSlot = GetSlotInFound(award.node);
        // Passing award.node as lastNode plays that node's win or fail effect. A null slot is
        // ignored by CheckWorldNode.
        CheckWorldNode(lastSlot, role, award.node, false);

        // Zero stars counts as a loss: the failed animation plays, the award is cleared and the
        // slots are rechecked.
        if (award.star < 1)
        {
            horseItem.PlayFailed();
            role.territory.ClearAward();
            StartCoroutine(InspectorCheckSlots());
            yield break;
        }
        // The win delay comes from config text, and float.Parse throws if that text is not a
        // number.
        delay = float.Parse(ConfigContext.Instance.GetConfigItem(GameConfigEnum.Time_Delay_Win));
        horseItem.PlayWin();
        role.territory.ClearAward();
        yield return new WaitForSeconds(delay);
        GuideController.Instance.CheckStoryPlot(role.territory.lastOccupant, false);
    }
    /// <summary>动画 - 更新节点</summary>
    private IEnumerator InspectorCheckSlots()
    {
        // Reruns the batched node checks after the world state changes, at 10 slots per frame as
        // in InspectorInit.
        RoleModel role = GameSession.Instance.account.owner;
        yield return null;
        CheckBlockArea();
        int count  = 0;
        int lenth  = allSlots.Count;
        while (count < lenth)
        {
            for (int i = 0; i < 10; i++)
            {
                CheckWorldNode(allSlots[count], role, 0, false);
                count++;
                if (count == lenth)
                {
                    break;
                }
            }
            yield return null;
        }
        CheckHorseItem();
        CheckCarriageItem(role.territory.collect);
        yield return null;
        // Leaves scrolling locked and isChecking true while showing menus. A later
        // LockWorld(false, …) call, such as the one in AppearComplete, releases it.
        LockWorld(true, false, true);
        yield return new WaitForSeconds(0.15f);
        GuideController.Instance.CheckGuide(false);
    }
    /// <summary> 动画 - 出战移动 </summary>
    private IEnumerator InspectorHorseMove(WorldNodeUnit target)
    {
        // Locks input and shows the moving image for the whole move. The lock is released only
        // after the attack or the tile opening starts.
        LockWorld(true, true, false);
        MoveToCenter(target.row, target.column);
        yield return new WaitForSeconds(0.3f);
        
        WorldModel worldModel = ConfigContext.Instance.proxy.world;
        // An occupied (filled) target gets the attack effect at its position. Otherwise the open
        // effect plays on the block group's next tile, which must not be null.
        if (target.isFill)
        {
            clickEffect = GameObjectUtil.PlayEffect(worldModel.attackEffect, itemBox, false);
            if (clickEffect != null)
            {
                clickEffect.mTransform.position = target.worldPosition;
            }
        }
        else
        {
            clickEffect = GameObjectUtil.PlayEffect(worldModel.openEffect, itemBox, false);
            if (clickEffect != null)
            {
                clickEffect.mTransform.position =  blockGroup.nextTile.mTransform.position;
            }
            blockGroup.ShowTileTip(false);
        }

        yield return null;

        float             speed     = horseItem.info.attribute.GetBasic(AttributeType.MoveSpeed);
        // The row is updated now, and the column a few steps later, both before the tween ends, so
        // later centring uses the destination cell.
        horseItem.row = target.row;
        Vector3           fromWPos  = horseItem.mTransform.position;
        Vector3           toLPos    = Vector3.zero;
        RoleModel role = GameSession.Instance.account.owner;
        int col = 0;
            // The mount stops one column beside the target on the side it comes from. For example,
            // mount at column 5 and target at column 9 gives col 8 facing right, and mount at
            // column 12 gives col 10 facing left. When the columns are equal, the stored
            // leftDirection picks the side.
            if (target.column > horseItem.column)
        {
            col = target.column - 1;
            horseItem.isLeft = false;
        } else if (target.column == horseItem.column)
        {
            if (role.territory.leftDirection)
            {
                col = target.column + 1;
            }
            else
            {
                col = target.column - 1;   
            }
            horseItem.isLeft = !role.territory.leftDirection;
        }
        else
        {
            col = target.column + 1;
            horseItem.isLeft = true;
        }
        // The sideways offset pushes the mount toward the target: +x when the mount stands left of
        // it, -x when right. It is always lowered by horseOff.y.
        if (target.column > col)
        {
            toLPos   = LogicUtil.GetWorldNodePosition(new SlotInfo(target.row, col), slotSize, worldSize) + new Vector2(horseOff.x, -horseOff.y);
            
        }
        else
        {
            toLPos   = LogicUtil.GetWorldNodePosition(new SlotInfo(target.row, col), slotSize, worldSize) + new Vector2(-horseOff.x, -horseOff.y);
        }
        Vector3           toWPos    = slotBox.TransformPoint(toLPos);
        horseItem.direction = LogicUtil.GetDirection2(toWPos, fromWPos);
        horseItem.showArrow = true;
        targetPoint.position = toWPos;
        horseItem.PlayRun();
        horseItem.column = col;
        // SetSpeedBased makes the tween duration depend on distance, with speed as units per
        // second. Whenever the mount passes the 0.8 on-screen check it tweens straight from where
        // it stands.
        if (LogicUtil.IsInScreen(targetPoint, 0.8f) && LogicUtil.IsInScreen(horseItem.uiTransform, 0.8f))
        {
            horseItem.mTransform.DOLocalMove(toLPos, speed, false).SetSpeedBased(true).SetEase(Ease.Linear).OnComplete(()=>
            {
                HorseMoveComplete(target);
            });
        }
        else
        {
            if (LogicUtil.IsInScreen(horseItem.uiTransform, 0.8f))
            {
                horseItem.mTransform.DOLocalMove(toLPos, speed, false).SetSpeedBased(true).SetEase(Ease.Linear).OnComplete(()=>
                {
                    HorseMoveComplete(target);
                });
            } else
            {
                // For an off-screen mount, it is first teleported 100 units from the target, on
                // the side it came from, so the visible run stays short.
                Vector3 fromPos = horseItem.mTransform.position;
                Vector3 toPos   = targetPoint.position;
                Vector3 direction = (fromPos - toPos).normalized;
                Vector3 aimPos   = targetPoint.localPosition + direction * 100;
                horseItem.mTransform.localPosition = aimPos;
                horseItem.mTransform.DOLocalMove(toLPos, speed, false).SetSpeedBased(true).SetEase(Ease.Linear).OnComplete(()=>
                {
                    HorseMoveComplete(target);
                });
            }
        }
    }
    /// <summary> 动画 - 预出战 </summary>
    private IEnumerator InspectorReadFight(WorldNodeUnit target)
    {
        // Locks input and blurs the camera for 0.4 s before choosing the pop-up panel from the
        // level's fight type. Other fight types open no panel, but the world panel is hidden a
        // frame later in every case.
        LockWorld(true, false, false);
        CameraEffectController.Instance.BlurEffect(0.4f);
        yield   return new WaitForSeconds(0.4f);
        FightModeEnum mode = GameSession.Instance.fightProxy.popLevel.fightType;
        if (mode == FightModeEnum.PVE_Number)
        {
            ZUIController.DisplayPanel<PopNumberPanel>();
        }
        else if (mode == FightModeEnum.PVE_Time)
        {
            ZUIController.DisplayPanel<PopTimePanel>();
        }
        else if (mode == FightModeEnum.PVE_Assist)
        {
            ZUIController.DisplayPanel<PopAssistPanel>();
        }
        yield return null;
        ZUIController.HidePanel<WorldPanel>();
    }

    /// <summary> 动画 - 横跨移动 </summary>
    private IEnumerator InspectorCrossMove(Vector3 toLPos,  float speed, WorldNodeUnit  target)
    {
        // Centres the view on the mount, then builds a two-leg move: outward by 100 units, then
        // CrossMoveComplete to a point 100 units from targetPoint.
        MoveToCenter(horseItem.row, horseItem.column);
        yield return new WaitForSeconds(0.3f);
        
        Vector3 fromPos = horseItem.mTransform.position;
        Vector3 toPos   = targetPoint.position;
        Vector3 direction = (fromPos - toPos).normalized;
        Vector3 pos    = horseItem.mTransform.localPosition + direction * 100;
        Vector3 topos  = targetPoint.localPosition + direction * 100;
        horseItem.mTransform.DOLocalMove(pos, speed, false).SetSpeedBased(true).OnComplete(() =>
        {
            CrossMoveComplete(topos, speed, target);
        });
        if (DOTween.IsTweening(horseItem.mTransform))
        {
            DOTween.Kill(horseItem.mTransform);
        }
        yield return new WaitForSeconds(0.2f);
        // After 0.2 s the mount is placed 100 units from targetPoint along the same direction.
        horseItem.mTransform.localPosition = targetPoint.localPosition + direction * 100;
    }
    /// <summary> 动画 - 预开启 </summary>
    private IEnumerator InspectorReayOpen(WorldNodeUnit target)
    {
        // Removes the open effect started in InspectorHorseMove before centring on the tile.
        if (clickEffect != null)
        {
            clickEffect.Dispose();
        }
        yield return null;
        MoveToCenter(target.row, target.column);
        yield return new WaitForSeconds(0.3f);
        // Asks the block group to open the tile by the slot's int id, then unlocks with menus
        // still hidden.
        blockGroup.TryOpenTile(target.id);
        LockWorld(false, false, false);
    }
    /// <summary> 动画 - 预探索 </summary>
    private IEnumerator InspectorReadyExplor()
    {
        float delay = 0.01f;
        // Compares rounded scales. For example, scale 0.7 rounds to 1, which matches zoomScale.y =
        // 1, so there is no zoom and only 0.01 s of delay. Scale 0.4 rounds to 0, so a 0.5 s zoom
        // to maximum runs first.
        if (Mathf.RoundToInt(contentBox.localScale.x) != Mathf.RoundToInt(zoomScale.y))
        {
            contentBox.DOScale(zoomScale.y, 0.5f);
            delay = 0.5f;
        }
        yield return new WaitForSeconds(delay);
        delay = 0.01f;
        if (horseItem != null)
        {
            MoveToCenter(horseItem.row, horseItem.column);
            delay = 0.3f;
        }
        yield return new WaitForSeconds(delay);

        TerritoryModel territory = GameSession.Instance.account.owner.territory;
        long nextId = territory.GetNextNode();
        // The next node wins over the next tile. With neither available, the world is simply
        // unlocked with menus shown.
        if (nextId > 0)
        {
            WorldNodeUnit unit = GetSlotInFound(nextId);
            NodeClickHandle(unit);
        } else if (blockGroup.nextTile != null)
        {
            blockGroup.OpenNextTile();
        }
        else
        {
            LockWorld(false, false, true);
        }
    }
    
    /// <summary>动画参数 - 横穿地图移动 移动后 </summary>
    private void CrossMoveComplete(Vector3 toLPos, float speed, WorldNodeUnit  target)
    {
        // Second leg of the cross move. It ends in HorseMoveComplete like a direct move.
        horseItem.mTransform.DOLocalMove(toLPos, speed, false).SetSpeedBased(true).SetEase(Ease.Linear).OnComplete(()=>
        {
            HorseMoveComplete(target);
        });         
    }
    /// <summary>动画参数 - 探索后更新 </summary>
    private void UpgradeWindowCloseHandle()
    {
        // Passed to KingUpgradeWindow so slots are rechecked only after the upgrade window closes.
        StartCoroutine(InspectorCheckSlots());        
    }
    /// <summary>动画参数 - 坐骑移动作后  </summary>
    private void HorseMoveComplete(WorldNodeUnit target)
    {
        if (target == null)
        {
            return;
        }
        // After a move the mount's column is the target's column ± 1. The mount turns to face the
        // target, and that side is stored as leftDirection for CheckHorseItem and for equal-column
        // moves.
        if (target.column > horseItem.column)
        {
            horseItem.isLeft = false;
            GameSession.Instance.account.owner.territory.leftDirection = false;
        }
        else
        {
            horseItem.isLeft = true;
            GameSession.Instance.account.owner.territory.leftDirection = true;
        }
        horseItem.PlayIdle();
        if (target.isFill)
        {
            // An occupied target drops the effect, plays the attack and starts the story plot for
            // the occupant NPC, which requires the node model to have an occupant. An empty target
            // goes on to the tile-opening coroutine.
            if (clickEffect != null)
            {
                clickEffect.DisposeImmediately();
            }
            horseItem.PlayAttack();
            LockWorld(false, false, false);
            WorldNodeModel model = GameSession.Instance.account.owner.territory.GetNode((target.info.ID));
            GuideController.Instance.CheckStoryPlot(model.occupant.npc, true);
        }
        else
        {
            StartCoroutine(InspectorReayOpen(target));
        }
    }    
    /// <summary> 动画参数 - 滑动锁定没有展示，强制不显示 </summary>
    void LockWorld(bool locked, bool moving, bool show)
    {
        // locked disables both scroll axes and sets isChecking, moving toggles the moving image,
        // and show is broadcast to the resource bar and the menus.
        scrollRect.vertical = !locked;
        scrollRect.horizontal = !locked;
        isChecking      = locked;
        movingImage.enabled = moving;
        IONotifyManager.SendNotify(IONotifyType.OnShowResource, new ShowInfo(show, true));
        IONotifyManager.SendNotify(IONotifyType.OnShowMenus, show);
    }
    /// <summary>
    /// 初始化出现座驾
    /// </summary>
    private void CheckHorseItem()
    {
        // An existing mount is only moved to the end of its sibling list so it draws above the
        // nodes spawned since.
        if (horseItem != null)
        {
            horseItem.mTransform.SetAsLastSibling();
            return;
        }
        RoleModel role           = GameSession.Instance.account.owner;
        PropAttributeModel model = ConfigContext.Instance.GetPropAttribute(role.horseProp);
        horseItem                = ZAssetController.Instance.ActivateAsset<WorldHorseItem>(model.assetPath, slotBox);
        WorldNodeUnit capital    = GetSlotByType(WorldNodeType.Castle);
        horseItem.info           = model;
        // After an attack, the mount returns beside the last attacked node: one column right when
        // leftDirection is set, one column left otherwise.
        if (role.territory.lastAttackNode > 0)
        {
            WorldNodeModel node    = ConfigContext.Instance.proxy.world.GetNode(role.territory.lastAttackNode);
            horseItem.row  = node.slot.row;
            if (role.territory.leftDirection)
            {
                horseItem.isLeft = true;
                horseItem.column = node.slot.column + 1;
                horseItem.mTransform.localPosition = LogicUtil.GetWorldNodePosition(new SlotInfo(horseItem.row, horseItem.column), slotSize, worldSize);
            }
            else
            {
                horseItem.isLeft = false;
                horseItem.column = node.slot.column - 1;
                horseItem.mTransform.localPosition = LogicUtil.GetWorldNodePosition (new SlotInfo(horseItem.row, horseItem.column), slotSize, worldSize);
            }
            return;
        }
        // Without an attack history, it starts two rows past the castle in the same column. For
        // example, castle (33, 19) gives (35, 19).
        horseItem.isLeft = true;
        role.territory.leftDirection = true;
        horseItem.row  = capital.row + 2;
        horseItem.column = capital.column;
        horseItem.mTransform.localPosition = LogicUtil.GetWorldNodePosition(new SlotInfo(horseItem.row, horseItem.column), slotSize, worldSize);
    }

    /// <summary>
    /// 检查马车
    /// </summary>
    private  void CheckCarriageItem(int num)
    {
        // Created only once, two columns before the castle in the same row, with its click routed
        // to CarriageClickHandle.
        if (carriageItem == null)
        {
            RoleModel         role  = GameSession.Instance.account.owner;
            PropAttributeModel model = ConfigContext.Instance.GetPropAttribute(role.carriageProp);
            carriageItem             = ZAssetController.Instance.ActivateAsset<WorldCarriageItem>(model.assetPath, slotBox);
           
            WorldNodeUnit   capital     = GetSlotByType(WorldNodeType.Castle);
            SlotInfo         worldSlot   = new SlotInfo(capital.row, capital.column -2);
            carriageItem.mTransform.localPosition   = LogicUtil.GetWorldNodePosition(worldSlot, slotSize, worldSize);
            carriageItem.AddListener(CarriageClickHandle);
            carriageItem.Show();
        }
        // State 0 for up to 10 units and state 1 from 11 upward, the same threshold
        // CarriageClickHandle uses.
        if (num < 11)
        {
            carriageItem.UpdateState(0);
        }
        else
        {
            carriageItem.UpdateState(1);
        }
    }

    /// <summary> 生成地图节点 </summary>
    private void CreateRhombusTiles()
    {
        WorldModel world        = ConfigContext.Instance.proxy.world;
        // Staggered layout. Rows with even h (odd row numbers) use odd columns 1, 3, …, 35, and
        // the other rows use even columns 2, 4, …, 36, giving 18 cells per row for 36 columns.
        int                singleLenth = Mathf.RoundToInt(worldSize.column * 0.5f);
        for (int h = 0; h < worldSize.row; h++)
        {
            int row = h + 1;
            for (int i = 0; i < singleLenth; i++)             //列
            {
                int column = i + 1;
                if (h % 2 == 0)
                {
                    column = i * 2 + 1;
                }
                else
                {
                    column = i * 2 + 2;
                }

                Vector2        localPos = LogicUtil.GetWorldNodePosition(new SlotInfo(row, column), slotSize, worldSize);
                WorldNodeModel model    = world.GetNode(row, column);
                // Grid positions without a config node get no slot, so allSlots holds only real
                // nodes.
                if (model == null)
                {
                    continue;
                }
                WorldNodeUnit slot = new WorldNodeUnit();
                slot.row      = row;
                slot.column   = column;
                // The int id is used by GetSlotInAll(int) and TryOpenTile, while GetSlotInFound
                // compares the long info.ID.
                slot.id       = (int)model.ID;
                slot.name     = "slot-" + slot.id + "-(" + LogicUtil.IntToCharactor(slot.column) + "," + slot.row +")";
                slot.size     = new Vector2(slotSize.x, slotSize.y);
                slot.position = new Vector3(localPos.x, localPos.y);
                slot.state    = WorldNodeUnit.IslandState.Close_Unknow;
                slot.info     = model;
                allSlots.Add(slot);
            }
        }
    }
    /// <summary> 地图缩放  0.3 - 1 </summary>
    public void Zoom(float scale)
    {
        // Multiplies the current scale, then clamps to zoomScale. For example, 0.8 × 1.5 = 1.2 is
        // clamped to 1, and 0.35 × 0.5 = 0.175 is clamped to 0.3. z is reset to 1 only when
        // clamping happens.
        Vector3 localScale = contentBox.localScale * scale;
        if (localScale.x < zoomScale.x)
        {
            localScale = new Vector3(zoomScale.x, zoomScale.x, 1);
        }
        else if (localScale.x > zoomScale.y)
        {
            localScale = new Vector3(zoomScale.y, zoomScale.y, 1);
        }
        lastScale = scale;
        contentBox.localScale = localScale;
    }

    /// <summary> 校验节点</summary>
    void CheckWorldNode(WorldNodeUnit slot, RoleModel role, long lastNode, bool open)
    {
        if (slot == null)
        {
            return;
        }

        // Only slots whose position the territory holds are processed. Others stay unspawned.
        if (role.territory.HasNode(slot.info.slot))
        {
            WorldNodeModel model = role.territory.GetNode((slot.info).ID);
            // SpawnNode is called only when slot.isFill is false, so each slot's view is spawned
            // and added to foundIslands at most once.
            if (!slot.isFill)
            {
                SpawnNode(model, slot, open);
            }
            if (model.type == WorldNodeType.FB)
            {
                // FB nodes show earned stars over the config maximum, for example "5/9", and stay
                // hidden until the FB menu function is unlocked.
                int stars = role.territory.GetTotalStar(model.grade);
                MapFBInfo info = ConfigContext.Instance.GetMapFBInfo((int) model.ID);
                int safe  = info.maxStar;
                slot.view.UpdateTip("", stars + "/"  + safe);
                if (role.funMenus.Contains(MenuFunctionType.FB))
                {
                    slot.view.Show();
                }
                else
                {
                    slot.view.UnShow();   
                }

            } 
            else if (model.type == WorldNodeType.Freedom)
            {
                UpdateNodeState(slot.view, model);
            }
            slot.UpdateState(model.isOwn);
            // Owned nodes use the win effect. Unowned ones take their lock state and use the
            // failed effect.
            int effect;
            if (model.isOwn)
            {
                effect = model.winEffect;
            }
            else
            {
                slot.isLocked = model.isLock;
                effect = model.failedEffect;
            }
            // The effect plays only for the node whose ID equals lastNode. Callers pass 0 when no
            // effect is wanted.
            if ((model).ID == lastNode)     //特效 - 开启
            {
                ZEffectBase ef = GameObjectUtil.PlayEffect(effect, effectPoint, false);
                if(ef != null)
                {
                    ef.mTransform.position = slot.worldPosition;
                }
            }
        }
    }

    /// <summary>
    /// 检查区域
    /// </summary>
    void CheckBlockArea()
    {
        RoleModel role = GameSession.Instance.account.owner;
        int grade        = role.territory.grade;
        // A block model at the current territory grade is just refreshed. A missing model or a
        // grade change rebuilds the blocks from the grid sizes.
        if (blockGroup.model != null && blockGroup.model.grade == grade)
        {
            blockGroup.CheckBlocks();
            return;
        }
        blockGroup.UpdateInfo(slotSize, worldSize);
    }
    /// <summary>生成地图中已经有的节点</summary>
    private void SpawnNode(WorldNodeModel model, WorldNodeUnit slot, bool open)
    {
        // Empty nodes and null inputs spawn nothing and are not added to foundIslands.
        if (model == null || slot == null || model.type == WorldNodeType.Empty)
        {
            return;
        }
        IslandComponent comp = null;
        RoleModel role = GameSession.Instance.account.owner;
        if (model.type == WorldNodeType.Castle)
        {
            // The castle's asset comes from the home-city build level for the player's grade, not
            // from the node model.
            BuildAttributeModel buildModel = ConfigContext.Instance.proxy.homeCity.GetUpAttributeByGrade(role.grade);
            comp = ZAssetController.Instance.ActivateAsset<IslandComponent>(buildModel.assetPath, slotBox);
            comp.ResetInfo();
        }
        else if (model.type == WorldNodeType.Freedom)
        {
            comp = ZAssetController.Instance.ActivateAsset<IslandComponent>(model.assetPath, slotBox);
            UpdateNodeState(comp, model);
        }
        else
        {
            comp = ZAssetController.Instance.ActivateAsset<IslandComponent>(model.assetPath, slotBox);
            comp.ResetInfo();
        }
        comp.id = (int)model.ID;
        comp.mTransform.localPosition = slot.position;
        comp.slot = slot;
        // Every spawned view routes clicks to NodeClickHandle, and the slot is added to
        // foundIslands so later lookups can find it.
        comp.AddListener(NodeClickHandle);
        slot.SetComponent(comp, null);
        foundIslands.Add(slot);

        // The open effect plays only when the caller asks for it and the node defines an effect ID
        // above 0.
        if (open && model.openEffect > 0)     //特效 - 开启
        {
            ZEffectBase ef =  GameObjectUtil.PlayEffect(model.openEffect, effectPoint, false);
           if (ef != null)
           {
               ef.mTransform.position = comp.mTransform.position;
           }
       }
    }

    /// <summary>更新节点状态</summary>
    private void UpdateNodeState(IslandComponent comp, WorldNodeModel model)
    {
        if (comp == null || model == null)
        {
            return;
        }
        // The head icon comes from the node's buffer attribute and race. A node without a buffer
        // logs a warning and keeps a null head sprite.
        AttributeInfo attr = model.GetBufferAttribute();
        ActorRaceType race = model.GetBufferRace();
        Sprite headSprite  = null;
        Sprite stateSprite = null;

        if (attr != null)
        {
            headSprite  = ZIconController.Instance.GetWorldNodeSprite(race, attr.type, ZSpriteState.Colorful);
        }
        else
        {
            ZLog.Warning("world node has no buffer!!!that id = " + model.ID);
        }

        // Only an occupying NPC with an ID above 0 gets a skin sprite and a grade tip.
        if (model.occupant != null && model.occupant.npc > 0)
        {
            NPCAttributeModel npcAttr = ConfigContext.Instance.GetNPCAttribute(model.occupant.npc);
            NPCSkinInfo info = ConfigContext.Instance.proxy.npcSkin.GetSkinInfo(model.occupant.sex, npcAttr.templet, npcAttr.grade);
            stateSprite      = ZAssetController.Instance.GetSprite(info.sprite);
            comp.UpdateTip(model.occupant.grade + "", "");
        }
        comp.UpdateInfo(headSprite, stateSprite, model.isOwn);
        comp.isLocked = model.isLock;
        // Locked nodes get a grey, race-less lampstand. Otherwise the buffer's race and attribute
        // choose it, or AttributeType.None when there is no buffer.
        if (model.isLock)
        {
            comp.UpdateLampstand(ZIconController.Instance.GetWorldNodeSprite(ActorRaceType.None, AttributeType.None, ZSpriteState.Gray));
        }
        else
        {
            AttributeType attrType = attr != null ? attr.type : AttributeType.None;
            comp.UpdateLampstand(ZIconController.Instance.GetWorldNodeSprite(race, attrType, ZSpriteState.Normal));
        }
    }

    /// <summary>搬到地图节点上  </summary>
    public void HorseToSlot(int id)
    {
        // Ignored while the world is locked by an animation.
        if (isChecking)
        {
            return;
        }
        ShowFightButton(false);
        CustomNotifyHandler(true);
        // Searches allSlots rather than foundIslands, so the target can be a slot whose view is
        // not spawned yet.
        WorldNodeUnit slot = GetSlotInAll(id);
        selectedSlot = slot;
        StartCoroutine(InspectorHorseMove(slot));
    }

     /// <summary>特殊节点类型</summary>
    public WorldNodeUnit GetSlotByType(WorldNodeType type)
    {
        // Returns the first spawned slot of that type in spawn order, or null when none exists.
        for (int i = 0; i < foundIslands.Count; i++)
        {
            if (foundIslands[i].info.type == type)
            {
                return foundIslands[i];
            }
        }
        return null;
    }

    /// <summary>查找节点 -  位置  </summary>
    public WorldNodeUnit GetSlotInAll(SlotInfo slot)
    {
        // Linear search by grid position over every slot, spawned or not.
        int count = allSlots.Count;
        for (int i = 0; i < count; i++)
        {
            if(allSlots[i].row == slot.row && allSlots[i].column == slot.column)
            {
                return allSlots[i];
            }
        }
        return null;
    }
    /// <summary>查找节点 -  ID  </summary>
    public WorldNodeUnit GetSlotInAll(int id)
    {
        // Matches the int id stored when the slot was created.
        for (int i = 0; i < allSlots.Count; i++)
        {
            if(allSlots[i].id == id)
            {
                return allSlots[i];
            }
        }
        return null;
    }
    /// <summary>查找节点 -  位置  </summary>
    WorldNodeUnit GetSlotInAll(int row, int col)
    {
        int count = allSlots.Count;
        for (int i = 0; i < count; i++)
        {
            if(allSlots[i].row == row && allSlots[i].column == col)
            {
                return allSlots[i];
            }
        }
        return null;

    }
    /// <summary>查找已经发现节点 </summary>
    WorldNodeUnit GetSlotInFound(long id)
    {
        // Matches the model's long ID, and only among slots with spawned views.
        int count = foundIslands.Count;
        for (int i = 0; i < count; i++)
        {
            if(foundIslands[i].info.ID == id)
            {
                return foundIslands[i];
            }
        }
        return null;
    }
}
