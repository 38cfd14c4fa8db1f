/*
 * Selects itself on a left-button click and then hands itself to one registered callback;
 * PlayState jumps its Animator to a state named after a ButtonState value.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Events;
using ZStart.Core;
using ZStart.Core.Manager;
using ZStart.Core.Util;


public class AnimationButton : ZUIBehaviour, IPointerClickHandler
{
	public enum ButtonState
	{
        Idle,
	    Open,
        Close
	}


    public int id;
	public Image icon;
    public Animator animator;
    UnityAction<AnimationButton> callFun;


    /// <summary>
    /// Uses the Animator on the same GameObject when none was assigned in the Inspector.
    /// </summary>
    protected override void Start()
    {
        if (animator == null)
        {
            animator = GetComponent<Animator>();
        }
    }

    public void OnPointerClick (PointerEventData eventData)
    {
        if (eventData.button != PointerEventData.InputButton.Left)
        {
            return;
        }

        Select();

        if (callFun != null) { callFun(this); }
    }

    /// <summary>
    /// Keeps one callback; a later call replaces the earlier one.
    /// </summary>
    public void AddListener(UnityAction<AnimationButton> callback)
    {
        callFun = callback;
    }

    public void PlayState(ButtonState state)
    {
        // Builds the state path from the enum name, e.g. Open plays "BaseLayer.Open" on layer 0.
        animator.Play("BaseLayer." + state, 0);
    }
}
