/*
 * Shows one corps member in a list and reports presses to its owner. The row is filled in parts:
 * the icons, the head and the texts each have their own call, and the five-argument UpdateInfo
 * also records the member's uid in user. The fight button, the head and the toggle each have their
 * own callback.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// A corps member in a list: head, name, grade, attack and upgrade level, a toggle to select it and
/// a fight button. Its head (Handler_Head), toggle (Handler_Toggle) and fight button (Handler_Fight)
/// call the listeners.
/// </summary>
public class CorpsMemberComponent : GameComponent
{
    public Image headImage;
    public Image attackIcon;
    public Image upIcon;
    public Text nameLabel;
    public Text gradeLabel;
    public Text attackLabel;
    public Text upLabel;
    public Toggle toggle;

    public string user = string.Empty;

    private UnityAction<CorpsMemberComponent> fightFun;
    private UnityAction<CorpsMemberComponent> headFun;
    private UnityAction<CorpsMemberComponent, bool> toggleFun;

    public bool isSelected
    {
        get { return toggle.isOn; }
    }

    public bool toggleEnabled
    {
        set { toggle.interactable = value; }
    }

    /// <summary>
    /// Only the fight callback is set here; the head and toggle callbacks come from UpdateToggle,
    /// and each call replaces the earlier one.
    /// </summary>
    public void AddListener(UnityAction<CorpsMemberComponent> callback)
    {
        fightFun = callback;
    }

    public void UpdateToggle(UnityAction<CorpsMemberComponent, bool> toggleClick, UnityAction<CorpsMemberComponent> headClick)
    {
        toggleFun = toggleClick;
        headFun = headClick;
    }

    public void UpdateInfo(Sprite attack, Sprite up)
    {
        attackIcon.sprite = attack;
        upIcon.sprite = up;
    }

    public void UpdateInfo(string uid, string name, string grade, string attack, string upGrade)
    {
        user = uid;
        UpdateInfo(name, grade, attack, upGrade);
    }

    public void UpdateInfo(string name, string grade, string attack, string upGrade)
    {
        nameLabel.text = name;
        gradeLabel.text = grade;
        attackLabel.text = attack;
        upLabel.text = upGrade;
    }

    public void UpdateHead(Sprite head)
    {
        headImage.sprite = head;
    }

    /// <summary>
    /// The callbacks, head and icons stay as they are; only the uid, the selection and the texts
    /// are reset.
    /// </summary>
    public override void Clear()
    {
        user = string.Empty;
        toggle.isOn = false;
        UpdateInfo(string.Empty, string.Empty, string.Empty, string.Empty);
    }

    public void Handler_Head()
    {
        if (headFun != null) headFun(this);
    }

    /// <summary>
    /// The handler flips the toggle itself and then reports its new state, so a press on an
    /// unselected row passes true to the toggle callback.
    /// </summary>
    public void Handler_Toggle()
    {
        toggle.isOn = !toggle.isOn;
        if (toggleFun != null) toggleFun(this, toggle.isOn);
    }

    public void Handler_Fight()
    {
        if (fightFun != null) fightFun(this);
    }
}
