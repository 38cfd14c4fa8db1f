/*
 * Fills a simple island panel with an icon sprite and produce and tip texts, writing each widget
 * directly.
 */
using UnityEngine;
using UnityEngine.UI;

public class IslandSimpleComponent : GameComponent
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
