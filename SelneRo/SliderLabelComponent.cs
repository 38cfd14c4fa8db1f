using System.Collections;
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
    public float moveTime = 0.3f;

    public void UpdateInfo(string text, float amount)
    {
        label.text = text;
        UpdateAmount(amount);
    }

    public void UpdateAmount(float amount)
    {
        barImage.fillAmount = Mathf.Clamp01(amount);
    }

    /// <summary>
    /// Moves the bar to the amount in moveTime seconds; a hidden bar takes it at once.
    /// </summary>
    public void AnimationAmout(float amount)
    {
        StopAllCoroutines();
        if (!isActiveAndEnabled)
        {
            UpdateAmount(amount);
            return;
        }
        StartCoroutine(MoveInspector(barImage.fillAmount, Mathf.Clamp01(amount)));
    }

    IEnumerator MoveInspector(float from, float to)
    {
        for (float passed = 0f; passed < moveTime; passed += Time.deltaTime)
        {
            barImage.fillAmount = Mathf.Lerp(from, to, passed / moveTime);
            yield return null;
        }
        barImage.fillAmount = to;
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
