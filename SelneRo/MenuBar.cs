/*
 * Acts as a tab bar of LabelButtons where one button is highlighted at a time. A click or
 * SetSelected updates the highlights and selectedIndex and reports the index to one callback.
 */
using UnityEngine;
using UnityEngine.Events;


public class MenuBar : MonoBehaviour
{
	public LabelButton[] buttons;

	public Color highlightColor;

	public Color normalColor;

	public int selected
	{
		set
		{
			// An out-of-range value unhighlights every button and leaves selectedIndex unchanged;
			// with 3 buttons, 5 gives no highlight.
			for (int i=0; i<buttons.Length; i++)
			{
				if (i==value){
				    buttons[i].isSelected=true;
                    buttons[i].UpdateColor(highlightColor);
				    selectedIndex = value;
                }else{
                    buttons[i].isSelected=false;
                    buttons[i].UpdateColor(normalColor);
				}
			}
		}
	}

    public int selectedIndex = 0;

	private UnityAction<int> callFun;


		
	private void Start()
	{	
		for (int i=0; i<buttons.Length; i++)
		{
			// Button listeners are wired in Start, so clicks before Start reach nothing.
			buttons[i].AddListener(new UnityAction<LabelButton>(ButtonClickHandle));
		}
	}

	public void SetSelected(int index)
	{
        selected = index;

        // Unlike a click, this reports the given index even when it matched no button.
        if (callFun != null) { callFun(index); }
	}
	
	private void ButtonClickHandle(LabelButton button)
	{
        // Stays -1 when the button is not in the array, and the callback then receives -1.
        int bindex = -1;
        for (int i = 0; i < buttons.Length; i++)
        {
            if (buttons[i] == button)
            {
				bindex = i;
                button.isSelected = true;
                button.UpdateColor(highlightColor);
            }
            else
            {
				buttons[i].isSelected = false;				
                buttons[i].UpdateColor(normalColor);
            }
        }

		selectedIndex = bindex;

		if (callFun != null) { callFun(bindex); }
	}

	public void AddListener(UnityAction<int> callback)
	{
		callFun = callback;
	}

	/// <summary>
	/// Sets selectedIndex to 0 but highlights no button and does not call the callback.
	/// </summary>
	public void ResetMenu()
    {
        selectedIndex = 0;
        for (int i = 0; i < buttons.Length; i++)
        {
            buttons[i].isSelected = false;
            buttons[i].UpdateColor(normalColor);
        }
    }
}
