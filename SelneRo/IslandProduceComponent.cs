/*
 * Fills an island production panel with an icon sprite, a produce text and a tip text, writing
 * each widget directly.
 */
using UnityEngine;
using UnityEngine.UI;

public class IslandProduceComponent : GameComponent
{
    public Image    iconImage;
    public Text     produceLabel;
    public Text     tipLabel;
	
    public void UpdateInfo(Sprite sp, string produce, string tip)
    {
        iconImage.sprite = sp;
        produceLabel.text = produce;
        tipLabel.text = tip;
    }
}
