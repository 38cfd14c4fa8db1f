/*
 * Shows the action buttons for an island: spy always, and attack and change only with the cost
 * form of UpdateInfo. Show activates the panel at zero alpha, so it stays invisible until Appear
 * sets alpha to 1.
 */
using UnityEngine;

public class IslandOptionComponent : GameComponent
{
	public LabelButton	spyButton;
	public LabelButton	attackButton;
	public LabelButton	changeButton;
	public CanvasGroup	canvasGroup;
	
	public void UpdateInfo(string tip)
	{
		spyButton.UpdateTip(tip);
		// The tip-only form hides attack and change.
		attackButton.gameObject.SetActive(false);
		changeButton.gameObject.SetActive(false);
	}

	public void UpdateInfo(string tip, string cost, bool refresh)
	{
		spyButton.UpdateTip(tip);
		attackButton.gameObject.SetActive(true);
		attackButton.UpdateTip(cost);
		changeButton.gameObject.SetActive(refresh);
	}

	public override void Show()
	{
		if(!isActiveAndEnabled)
		{
			canvasGroup.alpha = 0.0f;
			gameObject.SetActive(true);
		}
	}

	public override void UnShow()
	{
		if(isActiveAndEnabled)
		{
			canvasGroup.alpha = 0.0f;
			gameObject.SetActive(false);
		}
	}

	public void Appear()
	{
		canvasGroup.alpha = 1.0f;
	}
}
