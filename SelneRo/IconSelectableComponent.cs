/*
 * Holds an icon with its id and a selection mark; a press hands the component itself to the one
 * listener set last, so the caller can read its id.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// An icon that can be selected; pressing it (Handler_Click) calls the listener.
/// </summary>
public class IconSelectableComponent : GameComponent
{
    public Image iconImage;
    public Image selectImage;

    public string id = string.Empty;

    private UnityAction<IconSelectableComponent> callFun;

    public bool selected
    {
        set { selectImage.enabled = value; }
    }

    public void AddListener(UnityAction<IconSelectableComponent> callback)
    {
        callFun = callback;
    }

    public void UpdateIcon(Sprite icon)
    {
        iconImage.sprite = icon;
    }

    /// <summary>
    /// Resets the icon for reuse, dropping the listener so that a reused icon calls no old one.
    /// </summary>
    public override void Clear()
    {
        id = string.Empty;
        callFun = null;
        selected = false;
    }

    public void Handler_Click()
    {
        if (callFun != null) callFun(this);
    }
}
