using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using ZStart.Core;
using ZStart.Core.Controller;
using ZStart.Core.Enum;
using ZStart.Core.Manager;
using ZStart.Core.Model;
using ZStart.Core.Util;
using SelneRo.Fight.Enum;
using SelneRo.Fight.Model;

/// <summary>
/// A shot of the match-3 battle: it leaves its cell with the attack effect of its skill, flies to
/// its aim and lands there with the hurt effect (and the hurt sound when isAudio), then calls the
/// listener with the cell it came from and goes back to the pool.
/// </summary>
public class BulletItem : GameComponent
{
    public float flyTime = 0.4f;

    /// <summary>
    /// The effects of the shot's skill.
    /// </summary>
    public AbilityEffectModel effects;

    /// <summary>
    /// Where the shot's effects play.
    /// </summary>
    public RectTransform effectPoint;

    /// <summary>
    /// The shot turns its cell into a bomb.
    /// </summary>
    public bool isBomb;

    /// <summary>
    /// The shot fills the energy bar.
    /// </summary>
    public bool isEnergy;

    /// <summary>
    /// The shot lands with its sound.
    /// </summary>
    public bool isAudio;

    public SkillAttributeModel skill;
    public ActorRaceType race = ActorRaceType.None;

    private PopSlotUnit slot;
    private UnityAction<BulletItem, PopSlotUnit> callFun;

    public void AddListener(UnityAction<BulletItem, PopSlotUnit> callback)
    {
        callFun = callback;
    }

    public void UpdateInfo(PopSlotUnit slot, Vector3 emitPos, Vector3 aimPos, SkillAttributeModel skill, long damage, int num, ActorRaceType race)
    {
        this.slot = slot;
        this.skill = skill;
        this.race = race;
        mTransform.position = emitPos;
        PlayEffect(FSMStateType.Attack);
        mTransform.DOMove(aimPos, flyTime).OnComplete(Hit);
    }

    private void Hit()
    {
        PlayEffect(FSMStateType.Hurt);
        if (isAudio && effects != null)
        {
            ZAudioManager.PlaySound(effects.GetAudioByState(FSMStateType.Hurt), gameObject);
        }
        if (callFun != null) callFun(this, slot);
        Clear();
        ZAssetController.Instance.DeActivateAsset(mTransform);
    }

    private void PlayEffect(FSMStateType state)
    {
        if (effects == null) return;
        ZEffectBase effect = GameObjectUtil.PlayEffect(effects.GetEffectByState(state), effectPoint);
        if (effect != null)
        {
            effect.mTransform.position = mTransform.position;
        }
    }

    public override void Clear()
    {
        callFun = null;
        slot = null;
        skill = null;
        effects = null;
        isBomb = false;
        isEnergy = false;
        isAudio = false;
    }
}
