/*
 * Shows one contact row: UpdateInfo sets the uid, remark and relation, while UpdateHead fills the
 * head and name, so a full row needs both calls. Clear empties the uid, name and head before
 * reuse, and Handler_Click passes the row to the one listener that AddListener set.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// A contact: the player's head, name, a remark and the relation. Pressing it (Handler_Click)
/// calls the listener.
/// </summary>
public class ContactComponent : GameComponent
{
    public Image headImage;
    public Text nameLabel;
    public Text remarkLabel;
    public Text relationLabel;

    public string uid = string.Empty;

    private UnityAction<ContactComponent> callFun;

    /// <summary>
    /// A second call replaces the earlier listener rather than adding to it.
    /// </summary>
    public void AddListener(UnityAction<ContactComponent> callback)
    {
        callFun = callback;
    }

    public void UpdateInfo(string user, string remark, string relation)
    {
        uid = user;
        remarkLabel.text = remark;
        relationLabel.text = relation;
    }

    public void UpdateHead(Sprite head, string name)
    {
        headImage.sprite = head;
        nameLabel.text = name;
    }

    public override void Clear()
    {
        uid = string.Empty;
        nameLabel.text = string.Empty;
        headImage.sprite = null;
    }

    public void Handler_Click()
    {
        if (callFun != null) callFun(this);
    }
}
