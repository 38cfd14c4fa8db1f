using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using ZStart.Core.Controller;

/// <summary>
/// Shows the floating tips and the one modal window at a time, above the screens.
/// </summary>
public class AlertController : MonoBehaviour
{
    public static AlertController Instance;

    /// <summary>
    /// The floating tip: its icon and its text, shown for tipTime seconds.
    /// </summary>
    public Image tipIcon;
    public Text tipLabel;
    public float tipTime = 2f;

    private GameWindow window;

    void Awake()
    {
        Instance = this;
        tipLabel.gameObject.SetActive(false);
    }

    public bool hasOpenedWindow
    {
        get { return window != null && window.gameObject.activeInHierarchy; }
    }

    public void ShowAlert(Sprite icon, string alert, Vector2 position)
    {
        tipIcon.sprite = icon;
        tipIcon.enabled = icon != null;
        tipLabel.text = alert;
        tipLabel.rectTransform.anchoredPosition = position;
        tipLabel.gameObject.SetActive(true);
        StopAllCoroutines();
        StartCoroutine(HideTip());
    }

    IEnumerator HideTip()
    {
        yield return new WaitForSeconds(tipTime);
        tipLabel.gameObject.SetActive(false);
    }

    public T ShowWindow<T>() where T : GameWindow
    {
        T opened = ZAssetController.Instance.ActivateAsset<T>(transform);
        opened.transform.SetAsLastSibling();
        window = opened;
        opened.Appear();
        return opened;
    }

    public void CloseWindow()
    {
        if (window != null && window.gameObject.activeSelf) window.Disappear();
        window = null;
    }
}
