using DG.Tweening;
using UnityEngine;

/// <summary>
/// The clouds that cover the world map while it changes and part when it is shown.
/// </summary>
public class CloundsSwitchComponent : GameComponent
{
    public RectTransform leftCloud;
    public RectTransform rightCloud;

    public override void Show()
    {
        base.Show();
        leftCloud.anchoredPosition = Vector2.zero;
        rightCloud.anchoredPosition = Vector2.zero;
        leftCloud.DOAnchorPos(new Vector2(-Screen.width, 0f), 0.5f);
        rightCloud.DOAnchorPos(new Vector2(Screen.width, 0f), 0.5f);
    }
}
