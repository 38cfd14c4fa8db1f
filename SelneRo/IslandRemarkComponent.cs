/*
 * Sets the title and tip texts of an island remark panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class IslandRemarkComponent : GameComponent
{
	public Text		titleLabel;
	public Text		tipLabel;

	public void UpdateInfo(string title, string tip)
	{
		titleLabel.text = title;
		tipLabel.text = tip;
	}
}
