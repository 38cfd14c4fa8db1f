using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// A fighter slot of the corps: locked, open and empty, or holding a member (head, grade, attack and
/// upgrade level). Pressing it (Handler_Click) calls the listener.
/// </summary>
public class CorpsFighterComponent : GameComponent
{
    public Image stateImage;
    public Image headImage;
    public Image levelIcon;
    public Image attackIcon;
    public Text levelLabel;
    public Text attackLabel;
    public Text upLabel;
    public Image upImage;

    public string user = string.Empty;
    public bool isOpen = false;

    private UnityAction<CorpsFighterComponent> callFun;

    /// <summary>
    /// The slot's place in the grid.
    /// </summary>
    public int slot
    {
        get { return mTransform.GetSiblingIndex(); }
    }

    /// <summary>
    /// Whether the member can be upgraded.
    /// </summary>
    public bool isUp
    {
        set { upImage.enabled = value; }
    }

    public void AddListener(UnityAction<CorpsFighterComponent> callback)
    {
        callFun = callback;
    }

    /// <summary>
    /// A locked slot, or an open one with the sprite of its state; it holds no member until
    /// UpdateInfo fills it again.
    /// </summary>
    public void UpdateState(Sprite sprite, bool locked)
    {
        Clear();
        isOpen = !locked;
        stateImage.sprite = sprite;
        stateImage.enabled = sprite != null;
    }

    public void UpdateInfo(Sprite head, Sprite level, Sprite attack, string grade, string attackValue, string upGrade)
    {
        headImage.sprite = head;
        levelIcon.sprite = level;
        attackIcon.sprite = attack;
        levelLabel.text = grade;
        attackLabel.text = attackValue;
        upLabel.text = upGrade;
    }

    public override void Clear()
    {
        user = string.Empty;
        callFun = null;
        isUp = false;
        UpdateInfo(null, null, null, string.Empty, string.Empty, string.Empty);
    }

    public void Handler_Click()
    {
        if (callFun != null) callFun(this);
    }
}
