using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// A tile of the world map that can be opened: the cost of opening it and its label. Pressing it
/// (Handler_Click) calls the listener.
/// </summary>
public class WorldTileComponent : GameComponent
{
    public Image costIcon;
    public Text costLabel;
    public Text titleLabel;
    public Image selectImage;

    public int id;
    public string asset = string.Empty;
    public bool locked = true;

    private UnityAction<WorldTileComponent> callFun;

    public bool isSelected
    {
        set { selectImage.enabled = value; }
    }

    public void AddListener(UnityAction<WorldTileComponent> callback)
    {
        callFun = callback;
    }

    public void UpdateInfo(Sprite icon, int cost, Color color)
    {
        costIcon.sprite = icon;
        costIcon.enabled = icon != null;
        costLabel.text = icon == null ? string.Empty : cost.ToString();
        costLabel.color = color;
    }

    public void UpdateLabel(string title)
    {
        titleLabel.text = title;
    }

    public override void Clear()
    {
        callFun = null;
        locked = true;
        selectImage.enabled = false;
    }

    public void Handler_Click()
    {
        if (callFun != null) callFun(this);
    }
}
