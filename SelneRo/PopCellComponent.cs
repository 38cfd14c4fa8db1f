using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using ZStart.Core;
using ZStart.Core.Controller;
using ZStart.Core.Enum;
using ZStart.Core.Util;
using SelneRo.Fight.Enum;
using SelneRo.Fight.Model;
using SelneRo.IO.Util;

/// <summary>
/// A piece of the match-3 board standing in a slot: a soldier of a race, maybe carrying a block,
/// or a bomb. It shows them, plays its animator states, moves from slot to slot (isMoving while it
/// goes) and tells its listener of a press (Handler_PointerDown, true) and a release
/// (Handler_PointerUp, false) with its slot.
/// </summary>
public class PopCellComponent : GameComponent
{
    public Image raceImage;
    public Image blockImage;
    public Image bombImage;
    public Image effectImage;
    public Animator animator;

    public float moveTime = 0.2f;

    /// <summary>
    /// A move's delay counts steps of this many seconds, so the pieces of a refill set off one
    /// after another.
    /// </summary>
    public float moveInterval = 0.02f;

    public float jumpTime = 0.3f;

    /// <summary>
    /// How long a passing state (one switched to after isTween was set) lasts before Idle.
    /// </summary>
    public float tweenTime = 0.5f;

    /// <summary>
    /// Hits a block takes before it breaks.
    /// </summary>
    public int blockHits = 1;

    public PopSlotUnit slot;

    /// <summary>
    /// The effects of the piece: of its race, or of its bomb's skill.
    /// </summary>
    public AbilityEffectModel effectModel;

    /// <summary>
    /// The bomb's skill and count.
    /// </summary>
    public long skill;
    public int counter;

    private ActorRaceType cellRace = ActorRaceType.None;
    private AttributeType cellBlock = AttributeType.None;
    private AbilityEffectModel blockEffect;
    private int blockRound;
    private PopShapeEnum bombShape = PopShapeEnum.Null;
    private bool isBomb;
    private bool pressable = true;
    private bool passing;
    private bool moving;
    private UnityAction<PopSlotUnit, bool> callFun;

    public ActorRaceType race
    {
        get { return cellRace; }
    }

    public AttributeType block
    {
        get { return cellBlock; }
    }

    public PopShapeEnum shape
    {
        get { return bombShape; }
    }

    public bool isMoving
    {
        get { return moving; }
    }

    /// <summary>
    /// A bomb is Bomb; a piece carrying an obstacle block (star, robot, resource) is Prop and never
    /// matches; a piece without a race is None; a soldier has the state of its race.
    /// </summary>
    public PopStateEnum state
    {
        get
        {
            if (isBomb) return PopStateEnum.Bomb;
            if (AttributeUtil.IsObstacleBlock(cellBlock)) return PopStateEnum.Prop;
            if (cellRace == ActorRaceType.None) return PopStateEnum.None;
            return LogicUtil.GetPopCellState(cellRace);
        }
    }

    /// <summary>
    /// Whether presses reach the listener.
    /// </summary>
    public bool interactable
    {
        set { pressable = value; }
    }

    /// <summary>
    /// The next state is a passing one: the piece goes back to Idle after tweenTime.
    /// </summary>
    public bool isTween
    {
        set { passing = value; }
    }

    /// <summary>
    /// Shows the piece's highlight.
    /// </summary>
    public bool isActEffect
    {
        set { effectImage.enabled = value; }
    }

    public void AddListener(UnityAction<PopSlotUnit, bool> callback)
    {
        callFun = callback;
    }

    public void UpdateInfo(PopSlotUnit slot, ActorRaceType race)
    {
        this.slot = slot;
        UpdateInfo(race);
    }

    public void UpdateInfo(ActorRaceType race)
    {
        cellRace = race;
        raceImage.sprite = ZIconController.Instance.GetRaceSprite(race);
        raceImage.enabled = race != ActorRaceType.None;
    }

    public void UpdateRaceSprite(Sprite sprite)
    {
        raceImage.sprite = sprite;
    }

    /// <summary>
    /// The piece is born in its slot; only a piece of an active slot can be pressed.
    /// </summary>
    public void Spawn(bool active)
    {
        pressable = active;
        SwitchState(FSMStateType.Spawn);
        if (active) PlayEffect(effectModel, FSMStateType.Spawn);
    }

    public void SwitchState(FSMStateType state)
    {
        animator.Play("BaseLayer." + state, 0);
        if (passing)
        {
            passing = false;
            StopAllCoroutines();
            StartCoroutine(PassInspector());
        }
    }

    IEnumerator PassInspector()
    {
        yield return new WaitForSeconds(tweenTime);
        animator.Play("BaseLayer." + FSMStateType.Idle, 0);
    }

    #region block
    public void SpawnBlock(AttributeType type, Sprite sprite, AbilityEffectModel effect)
    {
        SetBlock(type, sprite, effect, false);
    }

    /// <summary>
    /// A block drawn from its asset; play shows its spawn effect.
    /// </summary>
    public void SpawnBlock(AttributeType type, string assetPath, AbilityEffectModel effect, bool play)
    {
        SetBlock(type, ZAssetController.Instance.GetSprite(assetPath), effect, play);
    }

    private void SetBlock(AttributeType type, Sprite sprite, AbilityEffectModel effect, bool play)
    {
        cellBlock = type;
        blockEffect = effect;
        blockRound = blockHits;
        blockImage.sprite = sprite;
        blockImage.enabled = true;
        if (play) PlayEffect(blockEffect, FSMStateType.Spawn);
    }

    public void UpdateBlock(Sprite sprite)
    {
        blockImage.sprite = sprite;
    }

    /// <summary>
    /// The block wakes at the start of the battle.
    /// </summary>
    public void ActiveBlock()
    {
        PlayEffect(blockEffect, FSMStateType.Waken);
    }

    /// <summary>
    /// One hit on the block: gives its type and, in round, the hits it has left. At none left it
    /// breaks and the piece carries no block.
    /// </summary>
    public AttributeType PopBlock(out int round)
    {
        AttributeType type = cellBlock;
        blockRound = Mathf.Max(0, blockRound - 1);
        round = blockRound;
        if (round == 0)
        {
            PlayEffect(blockEffect, FSMStateType.Dead);
            cellBlock = AttributeType.None;
            blockEffect = null;
            blockImage.enabled = false;
        }
        return type;
    }
    #endregion

    #region bomb
    /// <summary>
    /// The piece becomes a bomb of that shape; skill, counter and effectModel are set before.
    /// </summary>
    public void SpawnBomb(PopShapeEnum shape)
    {
        isBomb = true;
        bombShape = shape;
        bombImage.enabled = true;
    }

    /// <summary>
    /// A bomb blows up with its effect and the piece is no bomb any more; other pieces are left
    /// alone.
    /// </summary>
    public void DestroyBomb()
    {
        if (!isBomb) return;
        PlayEffect(effectModel, FSMStateType.Dead);
        isBomb = false;
        bombShape = PopShapeEnum.Null;
        skill = 0;
        counter = 0;
        bombImage.enabled = false;
    }
    #endregion

    #region move
    /// <summary>
    /// The piece takes the slot over and moves there in time seconds.
    /// </summary>
    public void MoveTo(PopSlotUnit target, float time)
    {
        TakeSlot(target);
        Move(target.position, time, 0f);
    }

    /// <summary>
    /// The piece takes the aim slot over and moves there after delay steps of moveInterval. When
    /// it merges, a piece still in the aim slot makes way for it.
    /// </summary>
    public void UpdateAimSlot(PopSlotUnit aimSlot, bool merge, float delay = 0f)
    {
        if (merge && aimSlot.view != null && aimSlot.view != this)
        {
            aimSlot.view.UnShow();
        }
        TakeSlot(aimSlot);
        Move(aimSlot.position, moveTime, delay * moveInterval);
    }

    private void TakeSlot(PopSlotUnit target)
    {
        slot = target;
        target.UpdateCell(this);
        pressable = target.isActiveable;
    }

    private void Move(Vector3 localPosition, float time, float delay)
    {
        moving = true;
        mTransform.DOKill();
        mTransform.DOLocalMove(localPosition, time).SetDelay(delay).OnComplete(() => moving = false);
    }

    /// <summary>
    /// Jumps up to topPos, then down to aimPos.
    /// </summary>
    public void JumpOut(Vector3 aimPos, Vector3 topPos)
    {
        moving = true;
        mTransform.DOKill();
        mTransform.DOMove(topPos, jumpTime).OnComplete(() =>
        {
            mTransform.DOMove(aimPos, jumpTime).OnComplete(() => moving = false);
        });
    }

    /// <summary>
    /// Jumps to the point; there it plays its victory effect when speEff, and goes back to the pool
    /// when destroy.
    /// </summary>
    public void JumpOff(Vector3 toPos, bool destroy, bool speEff)
    {
        moving = true;
        mTransform.DOKill();
        mTransform.DOMove(toPos, jumpTime).OnComplete(() =>
        {
            moving = false;
            if (speEff) PlayEffect(effectModel, FSMStateType.Victory);
            if (destroy) UnShow();
        });
    }
    #endregion

    private void PlayEffect(AbilityEffectModel model, FSMStateType state)
    {
        if (model == null || slot == null) return;
        ZEffectBase effect = GameObjectUtil.PlayEffect(model.GetEffectByState(state), slot.effectPoint);
        if (effect != null)
        {
            effect.mTransform.position = mTransform.position;
        }
    }

    public void Handler_PointerDown()
    {
        if (pressable && callFun != null) callFun(slot, true);
    }

    public void Handler_PointerUp()
    {
        if (pressable && callFun != null) callFun(slot, false);
    }

    /// <summary>
    /// The piece leaves the board and goes back to the pool.
    /// </summary>
    public override void UnShow()
    {
        Clear();
        ZAssetController.Instance.DeActivateAsset(mTransform);
    }

    /// <summary>
    /// Empties the piece so that the pool can hand it out again.
    /// </summary>
    public override void Clear()
    {
        StopAllCoroutines();
        mTransform.DOKill();
        callFun = null;
        slot = null;
        effectModel = null;
        blockEffect = null;
        cellRace = ActorRaceType.None;
        cellBlock = AttributeType.None;
        blockRound = 0;
        isBomb = false;
        bombShape = PopShapeEnum.Null;
        skill = 0;
        counter = 0;
        pressable = true;
        passing = false;
        moving = false;
        raceImage.enabled = false;
        blockImage.enabled = false;
        bombImage.enabled = false;
        effectImage.enabled = false;
    }
}
