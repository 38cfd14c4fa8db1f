using UnityEngine.UI;

/// <summary>
/// A slot for a prop that the player may take into a battle: the prop's id and whether it is
/// selected, which its select image shows.
/// </summary>
public class PropSlotComponent : GameComponent
{
    public Image selectImage;

    /// <summary>
    /// The prop in the slot; below 1 when the slot is empty.
    /// </summary>
    public long propID;

    private bool selected;

    public bool isSelected
    {
        get { return selected; }
        set
        {
            selected = value;
            selectImage.enabled = value;
        }
    }
}
