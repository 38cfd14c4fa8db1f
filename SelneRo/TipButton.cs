/*
 * Extends IconButton with a badge image toggled by tip and a text label set by UpdateInfo.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Events;


[AddComponentMenu("UI/TipButton", 53)]
public class TipButton : IconButton
{
	public Image tipImage;
	public Text label;

	public bool tip
	{
		set{
			if (tipImage != null) { tipImage.enabled = value; }
		}
	}

	public void UpdateInfo(string tip)
	{
		// Expects label to be assigned.
		label.text = tip;
	}

}
