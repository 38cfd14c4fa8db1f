using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// A row of a ranking: the player's head and name, the rank, the score and a state. Pressing it
/// (Handler_Click) calls the listener.
/// </summary>
public class RankComponent : GameComponent
{
    public Image headImage;
    public Text nameLabel;
    public Image rankImage;
    public Text rankLabel;
    public Text scoreLabel;
    public Text stateLabel;

    public string user = string.Empty;

    private UnityAction<RankComponent> callFun;

    public void AddListener(UnityAction<RankComponent> callback)
    {
        callFun = callback;
    }

    public void UpdateInfo(Sprite rankSprite, string rank, string score, string state)
    {
        rankImage.sprite = rankSprite;
        rankLabel.text = rank;
        scoreLabel.text = score;
        stateLabel.text = state;
    }

    public void UpdateHead(string name, Sprite head)
    {
        nameLabel.text = name;
        headImage.sprite = head;
    }

    public override void Clear()
    {
        user = string.Empty;
        nameLabel.text = string.Empty;
        headImage.sprite = null;
    }

    public void Handler_Click()
    {
        if (callFun != null) callFun(this);
    }
}
