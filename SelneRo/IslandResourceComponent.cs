/*
 * Fills an island resource panel. It writes the tip and the attack cost, passes the award model
 * and resourceComps to ComponentUtil.UpdateResource, and shows the change button only when refresh
 * is true.
 */
using UnityEngine;
using UnityEngine.UI;

using TAttributeModel = ZStart.Core.Model.AttributeModel;

public class IslandResourceComponent : GameComponent
{
	public LabelButton		spyButton;
	public LabelButton		attackButton;
	public LabelButton		changeButton;
	public Text				tipLabel;

	public IconLabelComponent[]	resourceComps;


	public void UpdateInfo(string tip, string cost, TAttributeModel award, bool refresh)
	{
		tipLabel.text = tip;
		attackButton.UpdateTip(cost);
		ComponentUtil.UpdateResource(resourceComps, award);
		changeButton.gameObject.SetActive(refresh);
	}
}
