using UnityEngine;
using DG.Tweening;
using ZStart.Core.View;

/// <summary>
/// Base of the screens that ZUIController displays: a screen listens to its notifications while it
/// is displayed, and clears itself when it disappears.
/// </summary>
public abstract class GamePanel : ZUIGroup
{
    /// <summary>
    /// The part of the screen that pops in with ShowContent.
    /// </summary>
    public RectTransform content;

    /// <summary>
    /// Where the screen's effects play.
    /// </summary>
    public RectTransform effectPoint;

    public AudioClip music;

    private AudioSource musicSource;

    protected override void OnEnable()
    {
        _isOpen = true;
        AddListeners();
    }

    protected override void OnDisable()
    {
        _isOpen = false;
        RemoveListeners();
    }

    public virtual void AddListeners()
    {
    }

    public virtual void RemoveListeners()
    {
    }

    public override void Appear()
    {
    }

    public override void Disappear()
    {
        Clear();
        if (gameObject.activeSelf) { gameObject.SetActive(false); }
    }

    protected void ShowContent()
    {
        if (content == null) return;
        content.localScale = new Vector3(0.5f, 0.5f, 1f);
        content.DOScale(1f, 0.2f).SetEase(Ease.InOutBack);
    }

    protected void PlayMusic()
    {
        musicSource = AudioUtil.PlaySound(music);
    }

    protected void StopMusic()
    {
        if (musicSource != null) musicSource.Stop();
        musicSource = null;
    }
}
