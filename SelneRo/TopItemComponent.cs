using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A row of a top list: the player's head, name, a remark, the rank and the score.
/// </summary>
public class TopItemComponent : GameComponent
{
    public Image headImage;
    public Text nameLabel;
    public Text remarkLabel;
    public Text rankLabel;
    public Text scoreLabel;

    public string UID = string.Empty;

    public void UpdateInfo(Sprite head, string name, string remark, string rank, string score)
    {
        headImage.sprite = head;
        nameLabel.text = name;
        remarkLabel.text = remark;
        rankLabel.text = rank;
        scoreLabel.text = score;
    }
}
