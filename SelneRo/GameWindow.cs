/*
 * Pops a window in by scaling from half size to full over 0.2 s, and closes it by fading and
 * shrinking to 0.8 over 0.1 s before handing the transform back to the asset controller.
 */
using UnityEngine;
using ZStart.Core.Manager;
using ZStart.Core.Controller;
using ZStart.Core.Util;
using ZStart.Core.View;
using DG.Tweening;


public abstract class GameWindow : ZUIGroup
{
    public CanvasGroup canvas;

    public bool blankClose = true;


    public override void Appear()
    {
        if (canvas != null) {canvas.alpha = 1f;}

        // Resetting the scale first makes every open animate from 0.5.
        mTransform.localScale = new Vector3(0.5f,0.5f,1f);
        mTransform.DOScale(1f,0.2f).SetEase(Ease.InOutBack);
    }

    public override void Disappear()
    {
		if (canvas != null) { canvas.DOFade(0f,0.1f); }

        mTransform.DOScale(new Vector3(0.8f,0.8f,0.8f),0.1f).SetEase(Ease.InOutQuint).OnComplete(DisappearComplete);
    }

	/// <summary>
	/// Called when the close tween finishes; overrides that call base still deactivate the asset.
	/// </summary>
	protected virtual void DisappearComplete()
	{
		ZAssetController.Instance.DeActivateAsset(mTransform);
	}
}
