/*
 * Extends Button so its highlighted look is set only through isSelected: the hover and selection
 * handlers are empty, a press just selects, and a click goes to one callback. UpdateTip shows or
 * hides a text box.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Events;


[AddComponentMenu("UI/LabelButton", 52)]
public class LabelButton : Button
{
	UnityAction<LabelButton> callFun;
	public GameObject labelBox;
    public Text label;

	public bool isSelected{
		set{
			// Sets Highlighted or Normal directly, bypassing Button's own hover and selection
			// tracking.
			if (value) {
				this.DoStateTransition(SelectionState.Highlighted, false);
			} else {
				this.DoStateTransition(SelectionState.Normal, false);
			}
		}
	}


	public void AddListener(UnityAction<LabelButton> callback)
	{
		callFun = callback;
	}
   
	public override void OnPointerClick (PointerEventData eventData)
    {
        base.OnPointerClick(eventData);
		if (callFun != null) { callFun(this); }
    }

	public override void OnPointerDown (PointerEventData eventData)
	{
		// Base is not called, so Button's pressed state is never shown.
		Select ();
	}

    /// <summary>
    /// The empty overrides keep hover, release and selection events from changing the visual state
    /// set by isSelected.
    /// </summary>
    public override void OnPointerEnter (PointerEventData eventData)
    {
    }

    public override void OnPointerExit (PointerEventData eventData)
    {
    }

    public override void OnPointerUp (PointerEventData eventData)
    {
    }

    public override void OnSelect (BaseEventData eventData)
    {
    }

    public override void OnDeselect (BaseEventData eventData)
    {
    }

	public void UpdateColor(Color col)
	{
		if(label!=null)
			label.color = col;
	}

	public void UpdateTip(string tip)
	{
        // An empty or null tip hides both the box and the label text.
        bool show = !string.IsNullOrEmpty(tip);

		if (labelBox != null)       
			labelBox.SetActive( show );

        // When no label is assigned, the first Text under labelBox is looked up once and kept.
        if (label == null && labelBox != null)
            label = labelBox.GetComponentInChildren<Text>();
		
		if (label != null)
		{
			label.text = tip;
			label.enabled = show;
		}
	}
}
