using UnityEngine;
using ZStart.Core;
using ZStart.Core.Controller;
using ZStart.Core.Manager;
using ZStart.Core.Util;
using SelneRo.Fight.Enum;
using SelneRo.Fight.Model;

/// <summary>
/// The enemy of the match-3 battle as its skin shows it: each state it plays runs the animator
/// state of that name and the effect and sound that its effects give that state.
/// </summary>
public class PopStateItem : GameComponent
{
    public Animator animator;

    /// <summary>
    /// The effects and sounds of the enemy's states.
    /// </summary>
    public AbilityEffectModel effects;

    /// <summary>
    /// The enemy appears.
    /// </summary>
    public void Spawn()
    {
        PlayState(FSMStateType.Spawn);
    }

    public void PlayState(FSMStateType state)
    {
        animator.Play("BaseLayer." + state, 0);
        if (effects == null) return;
        ZEffectBase effect = GameObjectUtil.PlayEffect(effects.GetEffectByState(state), mTransform.parent);
        if (effect != null)
        {
            effect.mTransform.position = mTransform.position;
        }
        ZAudioManager.PlaySound(effects.GetAudioByState(state), gameObject);
    }

    /// <summary>
    /// The enemy goes back to the pool of its skin.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        effects = null;
        ZAssetController.Instance.DeActivateAsset(mTransform);
    }
}
