/*
 * Extends Button to report pointer down (true) and up (false) to one callback, carries a long id,
 * and dims its icon through a "_TrunOn" float on its own material when greyed out or not
 * interactable.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Events;


[AddComponentMenu("UI/IconButton", 56)]
public class IconButton : Button
{
    public long id;
    public Image icon;
    public Image background;
    public Shader shader;
    UnityAction<IconButton,bool> callFun;


    /// <summary>
    /// Grey hides the background and sets _TrunOn to 0; not grey shows it and sets 1. Icons whose
    /// material lacks the property are left alone.
    /// </summary>
    public bool isGrey
    {
        set
        {
            if (background != null) { background.enabled = !value; }
            if (icon != null && icon.material.HasProperty("_TrunOn"))
            {
                icon.material.SetFloat("_TrunOn", value ? 0f : 1f);
            }
        }
    }

    public bool selected
    {
        set
        {
            if (background != null) { background.enabled = value; }
        }
    }
    

    protected override void Awake()
    {
        base.Awake();
        // A fresh material per button keeps one icon's _TrunOn change from affecting other buttons
        // that use the same shader.
        if (icon != null && shader != null) { icon.material = new Material(shader); }
    }

    public void AddListener(UnityAction<IconButton,bool> callback)
    {
        callFun = callback;
    }

    public override void OnPointerDown (PointerEventData eventData)
    {
        // The base call comes first so Button's pressed visual state is still applied.
        base.OnPointerDown(eventData);
        if (callFun != null) { callFun(this,true); }
    }

    public override void OnPointerUp (PointerEventData eventData)
    {
        base.OnPointerUp(eventData);
        if (callFun != null) { callFun(this,false); }
    }

    /// <summary>
    /// Ties interactivity and icon brightness together: false disables the button and sets _TrunOn
    /// to 0.
    /// </summary>
    public void UpdateState(bool act)
    {
        interactable = act;
        if (icon != null && icon.material.HasProperty("_TrunOn"))
        {
            icon.material.SetFloat("_TrunOn",act ? 1f : 0f);
        }
    }

	public void Show(){
		if (!isActiveAndEnabled) { gameObject.SetActive(true); }
	}

	public void UnShow(){
		if (isActiveAndEnabled) { gameObject.SetActive(false); }
	}
}
