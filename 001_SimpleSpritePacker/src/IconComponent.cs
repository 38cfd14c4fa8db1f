using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// An icon with a background and a label, used for icons that fly across the screen.
/// </summary>
public class IconComponent : GameComponent
{
    public Image bgSprite;
    public Image iconImage;
    public Text label;

    public void UpdateIcon(Sprite sprite)
    {
        iconImage.sprite = sprite;
        iconImage.color = Color.white;
    }

    public void UpdateLabel(string text)
    {
        label.text = text;
    }

    public void ShowBackgroud(bool show)
    {
        bgSprite.enabled = show;
    }
}
