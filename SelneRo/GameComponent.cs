/*
 * Base for UI components that exposes the RectTransform's sizeDelta as width and height and shows
 * or hides by toggling its GameObject.
 */
using UnityEngine;
using ZStart.Core.View;

public abstract class GameComponent : ZUIComponent
{

	public virtual float height{
		get{ return mTransform.sizeDelta.y; }
		// Setting one dimension keeps the other: 100x40 with height set to 60 becomes 100x60.
		set{ mTransform.sizeDelta = new Vector2(mTransform.sizeDelta.x,value); }
	}

	public virtual float width{
		get{ return mTransform.sizeDelta.x; }
		set{ mTransform.sizeDelta = new Vector2(value,mTransform.sizeDelta.y); }
	}

    public override void Show()
    {
        if (!isActiveAndEnabled) { gameObject.SetActive(true); }
    }

    public override void UnShow()
    {
        if (isActiveAndEnabled) { gameObject.SetActive(false); }
    }
}
