/*
 * Represents one island node on a world map UI, with a highlight, a lampstand, an own or rob
 * image, a name and a flag tag. A press calls Select, and a click hands slot to the single
 * registered callback. Selection, the flag popup and the switch between own and rob images are
 * animated with DOTween. isTip keeps the flag popup from restarting while a shown flag is still
 * waiting to hide.
 */
using System.Collections;

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using DG.Tweening;


public class IslandComponent : GameComponent, IPointerClickHandler, IPointerDownHandler, IPointerUpHandler
{
    public Image highlightImage;
    public Image lampstandImage;
    public Image ownImage;
    public Image robImage;
    public Text nameLabel;
    public Text flagLabel;
    public RectTransform flagBox;
    public CanvasGroup flagCanvas;

    public int id;              // 岛屿ID
    public Animator animator;   // 动画
    /// <summary>
    /// Acts only when the value changes. Both branches enable the highlight first. Selecting grows
    /// it from 0.1 to 1.2 scale and punches mTransform's scale. Deselecting shrinks it, and
    /// ScaleComplete disables it when the shrink ends.
    /// </summary>
    public bool isSelected
    {
        set
        {
            if(highlightImage != null)
            {
                if(highlightImage.enabled != value)
                {
                    highlightImage.enabled = true;
                    if(value)
                    {
                        // A running deselect tween is killed so its OnComplete does not disable
                        // the highlight that was just selected.
                        if(DOTween.IsTweening(highlightImage))
                        {
                            DOTween.Kill(highlightImage);
                        }
                        highlightImage.rectTransform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
                        highlightImage.rectTransform.DOScale(1.2f, 0.3f).SetEase(Ease.InCubic);
                        mTransform.DOPunchScale(new Vector3(0.2f, 0.2f, 0.2f), 0.2f, 8, 0.5f);
                    }
                    else
                    {
                        highlightImage.rectTransform.DOScale(0.1f, 0.3f).SetEase(Ease.OutElastic).OnComplete(ScaleComplete);
                    }
                }
            }
        }
    }

    public bool isHighLight { set { if(highlightImage != null) highlightImage.enabled = value; } }
    /// <summary>
    /// A locked island hides the rob image and the flag box; unlocking shows both.
    /// </summary>
    public bool isLocked
    {
        set
        {
            if(robImage != null) robImage.enabled = !value;
            if(flagBox != null) flagBox.gameObject.SetActive(!value);
        }
    }

    public WorldNodeUnit slot;      // 逻辑 Node 对象.
    /// <summary>
    /// Holds one callback; AddListener replaces any earlier one rather than adding to it.
    /// </summary>
    private UnityAction<WorldNodeUnit> callFun;

    public bool isTip = false;

    protected override void OnDisable()
    {
        // Coroutines stop when the object is deactivated, so HideDelay may never clear isTip;
        // resetting it here lets ShowFlag run again.
        isTip = false;
    }

    void ScaleComplete()
    {
        highlightImage.enabled = false;
    }

    public void AddListener(UnityAction<WorldNodeUnit> callback)
    {
        callFun = callback;
    }

    public void ResetInfo()
    {
        if(flagLabel != null) flagLabel.enabled = false;
    }
    // 弹出标记(拿标记).
    public void ShowFlag()
    {
        // Ignored while a flag is already up; HideDelay clears isTip after 3 seconds.
        if(isTip)
            return;

        if(!flagBox.gameObject.activeInHierarchy)
            flagBox.gameObject.SetActive(true);

        flagCanvas.alpha = 0.0f;
        flagBox.localScale = new Vector3(0.1f, 0.1f, 0.1f);
        flagCanvas.DOFade(1.0f, 0.3f);
        flagBox.DOScale(Vector3.one, 0.3f);

        // The box rises 80 units from its anchor while it fades and grows in over 0.3 seconds.
        flagBox.anchoredPosition = Vector2.zero;
        flagBox.DOAnchorPos(new Vector2(0.0f, 80.0f), 0.3f);
        isTip = true;

        StartCoroutine(HideDelay());
    }
    IEnumerator HideDelay()
    {
        // After 3 seconds the flag fades, shrinks and sinks back over 0.5 seconds. isTip is
        // cleared at the start of this, so ShowFlag may restart the popup during the fade.
        yield return new WaitForSeconds(3.0f);
        isTip = false;
        flagCanvas.DOFade(0.0f, 0.5f);
        flagBox.DOScale(new Vector3(0.1f, 0.1f, 0.1f), 0.5f);
        flagBox.DOAnchorPos(new Vector2(0.0f, 0.0f), 0.5f);
    }

    // 更新标记 (别人拿).
    public void UpdateTip(string tip, string uname)
    {
        if(nameLabel != null)
        {
            nameLabel.text = uname;
            nameLabel.enabled = true;
        }
        if(flagLabel == null)return;
        flagLabel.text = tip;
        flagLabel.enabled = true;
    }
    // 更新路牌.
    public void UpdateHighlight(Sprite flag)
    {
        if(highlightImage != null)
        {
            highlightImage.sprite = flag;
        }
    }
    public void UpdateInfo(Sprite rob)
    {
        robImage.sprite = rob;
    }
    public void UpdateLampstand(Sprite sp)
    {
        if(lampstandImage != null)
        {
            lampstandImage.sprite = sp;
        }
    }
    public void UpdateInfo(Sprite own, Sprite rob, bool owner)
    {
        ownImage.sprite = own;
        robImage.sprite = rob;
        ChangeState(owner);
    }

    public void ChangeState(bool own)
    {
        if(robImage != null) robImage.enabled = !own;
        if(ownImage != null) ownImage.enabled = own;
        // Owned islands show ownImage and hide the rob image and flag box; otherwise the reverse.
        if(flagBox != null) flagBox.gameObject.SetActive(!own);
    }

    public void SwitchImage(bool own)
    {
        if(flagBox != null) flagBox.gameObject.SetActive(!own);
        // Returns early when the requested image is already showing; the flag box change above is
        // then the only effect.
        if((own && ownImage.enabled == own) || (!own && robImage.enabled))
            return;

        Image show = null, back = null;

        if(own)
        {
            show = ownImage;
            back = robImage;
        }
        else
        {
            show = robImage;
            back = ownImage;
        }
        // The sibling order puts the incoming image above the outgoing one so it slides in over
        // it.
        back.rectTransform.SetSiblingIndex(1);
        show.rectTransform.SetSiblingIndex(2);

        show.enabled = true;
        back.enabled = true;
        // Completing any running tween first means anchoredPosition holds the resting position, so
        // repeated switches do not push the image upward.
        show.rectTransform.DOKill(true);
        Vector2 restPos = show.rectTransform.anchoredPosition;
        // Starts the incoming image half its height higher and slides it down to rest in 0.3
        // seconds.
        show.rectTransform.anchoredPosition += new Vector2(0.0f, show.rectTransform.rect.height * 0.5f);
        show.rectTransform.DOAnchorPos(restPos, 0.3f);
        back.DOFade(0.0f, 0.3f).OnComplete(() => { FadeComplete(back); });
    }

    void FadeComplete(Image image)
    {
        // Restores full opacity after the fade so the image is visible the next time it is
        // enabled; its color becomes plain white.
        image.color = Color.white;
        image.enabled = false;
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        Select();
    }

    public void OnPointerUp(PointerEventData eventData)
    {
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        // A click passes the logic node to the callback, if one is set.
        if(callFun != null) callFun(slot);
    }
}
