using System.Collections;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine;

/// <summary>
/// Counts down whole seconds on its label and calls back when the time is up.
/// </summary>
public class CountDownComponent : GameComponent
{
    public Text timeLabel;

    private UnityAction endCallback;

    public void UpdateInfo(float time, UnityAction callback)
    {
        endCallback = callback;
        StopAllCoroutines();
        StartCoroutine(CountInspector(Mathf.CeilToInt(time)));
    }

    IEnumerator CountInspector(int seconds)
    {
        while (seconds > 0)
        {
            timeLabel.text = seconds.ToString();
            yield return new WaitForSeconds(1f);
            seconds--;
        }
        timeLabel.text = "0";
        if (endCallback != null) endCallback();
    }
}
