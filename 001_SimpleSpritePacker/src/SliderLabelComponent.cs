using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A bar with a label and a tip: how full the bar is (0 to 1), set at once or moved there.
/// </summary>
public class SliderLabelComponent : GameComponent
{
    public Image bgImage;
    public Image barImage;
    public Text label;
    public Text tipLabel;

    public void UpdateInfo(string text, float amount)
    {
        label.text = text;
        UpdateAmount(amount);
    }

    public void UpdateAmount(float amount)
    {
        barImage.fillAmount = Mathf.Clamp01(amount);
    }

    public void AnimationAmout(float amount)
    {
        float from = barImage.fillAmount;
        DOTween.To(() => from, value => { from = value; barImage.fillAmount = value; }, Mathf.Clamp01(amount), 0.3f);
    }

    public void UpdateTip(string tip)
    {
        tipLabel.text = tip;
    }

    public void UpdateBGImage(Sprite sprite)
    {
        bgImage.sprite = sprite;
    }
}
