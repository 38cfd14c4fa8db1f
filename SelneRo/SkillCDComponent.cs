using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// A skill button that fills up before it can be used: the prop it holds (id and icon), how full
/// it is (0 to 1) and its animator state. Pressing it (Handler_Click) calls the listener.
/// </summary>
public class SkillCDComponent : GameComponent
{
    public Image iconImage;
    public Image amountImage;
    public Animator animator;

    /// <summary>
    /// The prop the button holds; below 1 when it holds none.
    /// </summary>
    public long id;

    private UnityAction<SkillCDComponent> callFun;

    public void AddListener(UnityAction<SkillCDComponent> callback)
    {
        callFun = callback;
    }

    /// <summary>
    /// A null sprite hides the icon.
    /// </summary>
    public void UpdateIcon(Sprite sprite)
    {
        iconImage.sprite = sprite;
        iconImage.enabled = sprite != null;
    }

    public void UpdateAmount(float amount)
    {
        amountImage.fillAmount = Mathf.Clamp01(amount);
    }

    public void PlayState(AnimationButton.ButtonState state)
    {
        animator.Play("BaseLayer." + state, 0);
    }

    public void Handler_Click()
    {
        if (callFun != null) callFun(this);
    }
}
