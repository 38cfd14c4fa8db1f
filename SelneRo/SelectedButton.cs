/*
 * Extends Selectable so a left click selects the control and reports it to one callback. Every
 * pointer and selection handler returns early while not interactable. isSelected and isDisabled
 * set the visual state directly.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Events;


[AddComponentMenu("UI/SelectedButton", 51)]
public class SelectedButton : Selectable, IPointerClickHandler
{
	UnityAction<SelectedButton> callFun;

	protected SelectedButton()
	{}

	public bool isSelected{
		set{
			if (value) {
				this.DoStateTransition(SelectionState.Highlighted, false);
			} else {
				this.DoStateTransition(SelectionState.Normal, false);
			}
		}
	}

    /// <summary>
    /// Disabling an interactable button shows Disabled before clearing interactable; enabling sets
    /// interactable and returns to Normal.
    /// </summary>
    public bool isDisabled
    {
        set
        {
            if (interactable && value)
            {
                this.DoStateTransition(SelectionState.Disabled, false);
            }

            interactable = !value;

            if (interactable)
            {
                this.DoStateTransition(SelectionState.Normal, false);
            }
        }
    }

	// when clicked
	public void OnPointerClick(PointerEventData eventData)
	{
        // A non-interactable button ignores clicks, and right and middle clicks are also ignored.
        if (!interactable) { return; }

        if (eventData.button != PointerEventData.InputButton.Left)
        {
            return;
        }

		Select();

		if (callFun != null) { callFun(this); }        
	}


	public override void OnPointerDown (PointerEventData eventData) 
	{
		if(!interactable )
			return;
		// Selecting before the base call gives the button focus on press.
		Select ();
		base.OnPointerDown (eventData);        
	}


    public override void OnPointerEnter(PointerEventData eventData)
    {
        // These guards keep hover tints from changing a disabled button's look.
        if (!interactable) { return; }
        base.OnPointerEnter(eventData);  
    }


    public override void OnPointerExit(PointerEventData eventData)
    {
        if (!interactable) { return; }
        base.OnPointerExit(eventData);
    }


	public override void OnPointerUp (PointerEventData eventData)
	{	
		if(!interactable)
			return;
		base.OnPointerUp (eventData);
	}


	public override void OnSelect(BaseEventData eventData)
	{
        if (!interactable) { return; }
		base.OnSelect (eventData);
	}

	public override void OnDeselect(BaseEventData eventData)
	{
        if (!interactable) { return; }
		base.OnDeselect (eventData);
	}

	public void AddListener(UnityAction<SelectedButton> callback)
	{
		callFun = callback;
	}
}
