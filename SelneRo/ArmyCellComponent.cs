using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A cell of the army line-up: the head of the member in it, the member's race and grade, and the
/// slot it stands in.
/// </summary>
public class ArmyCellComponent : GameComponent
{
    public Image headImage;
    public Image raceImage;
    public Text gradeLabel;

    public ArmySlotUnit slot;

    public void UpdateInfo(Sprite head)
    {
        headImage.sprite = head;
    }

    public void UpdateInfo(Sprite head, Sprite race, string grade)
    {
        headImage.sprite = head;
        raceImage.sprite = race;
        gradeLabel.text = grade;
    }

    public void ClearInfo()
    {
        headImage.sprite = null;
        raceImage.sprite = null;
        gradeLabel.text = string.Empty;
    }

    /// <summary>
    /// Empties the cell and lets its slot go, before it goes back to the pool.
    /// </summary>
    public override void Clear()
    {
        ClearInfo();
        slot = null;
    }
}
