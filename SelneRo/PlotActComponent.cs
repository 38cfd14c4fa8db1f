using DG.Tweening;
using UnityEngine;

/// <summary>
/// An act of a story plot: it fades in when shown and out when hidden.
/// </summary>
public class PlotActComponent : GameComponent
{
    public CanvasGroup canvas;

    public override void Show()
    {
        base.Show();
        canvas.alpha = 0f;
        canvas.DOFade(1f, 0.5f);
    }

    public override void UnShow()
    {
        canvas.DOFade(0f, 1f);
    }
}
