using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// A slot for a prop that the player may take into a battle: the prop's id and whether it is
/// selected, which its select image shows. Pressing it (Handler_Click) calls the listener.
/// </summary>
public class PropSlotComponent : GameComponent
{
    public Image selectImage;

    /// <summary>
    /// The prop in the slot; below 1 when the slot is empty.
    /// </summary>
    public long propID;

    private bool selected;

    private UnityAction<PropSlotComponent> callFun;

    public bool isSelected
    {
        get { return selected; }
        set
        {
            selected = value;
            selectImage.enabled = value;
        }
    }

    public void AddListener(UnityAction<PropSlotComponent> callback)
    {
        callFun = callback;
    }

    public void Handler_Click()
    {
        if (callFun != null) callFun(this);
    }
}
