using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// A number label: set at once, counted up, or flown to a point as a bullet that carries its number
/// (offset) and calls the listener when it arrives.
/// </summary>
public class LabelComponent : GameComponent
{
    public Text label;
    public float countTime = 0.5f;
    public float flyTime = 0.5f;

    /// <summary>
    /// The number a flying label carries.
    /// </summary>
    public float offset;

    private UnityAction<LabelComponent> callFun;

    public void AddListener(UnityAction<LabelComponent> callback)
    {
        callFun = callback;
    }

    public void UpdateNumber(int number)
    {
        label.text = number.ToString();
    }

    /// <summary>
    /// Counts from start up to start + add; a hidden label shows the sum at once.
    /// </summary>
    public void AnimatNumber(int start, int add)
    {
        StopAllCoroutines();
        if (!isActiveAndEnabled)
        {
            label.text = (start + add).ToString();
            return;
        }
        StartCoroutine(CountInspector(start, add));
    }

    IEnumerator CountInspector(int start, int add)
    {
        float passed = 0f;
        while (passed < countTime)
        {
            label.text = Mathf.RoundToInt(start + add * passed / countTime).ToString();
            passed += Time.deltaTime;
            yield return null;
        }
        label.text = (start + add).ToString();
    }

    /// <summary>
    /// Shows the number and flies to the point under the parent, then calls the listener.
    /// </summary>
    public void UpdateInfo(Vector3 aim, Transform parent, int number)
    {
        offset = number;
        label.text = "+" + number;
        Show();
        mTransform.DOMove(aim, flyTime).OnComplete(() =>
        {
            if (callFun != null) callFun(this);
            UnShow();
        });
    }
}
