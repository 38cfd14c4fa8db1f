using UnityEngine;
using ZStart.Core.Model;

/// <summary>
/// The player's mount on the world map: where it stands, which way it faces and what it plays.
/// </summary>
public class WorldHorseItem : GameComponent
{
    public Animator animator;
    public RectTransform uiTransform;
    public GameObject arrow;

    public PropAttributeModel info;
    public int row;
    public int column;
    public Vector3 direction = Vector3.zero;

    public bool isLeft
    {
        set { mTransform.localScale = new Vector3(value ? 1f : -1f, 1f, 1f); }
    }

    public bool showArrow
    {
        set { arrow.SetActive(value); }
    }

    public void PlayIdle()
    {
        animator.Play("BaseLayer.Idle", 0);
    }

    public void PlayRun()
    {
        animator.Play("BaseLayer.Run", 0);
    }

    public void PlayAttack()
    {
        animator.Play("BaseLayer.Attack", 0);
    }

    public void PlayWin()
    {
        animator.Play("BaseLayer.Win", 0);
    }

    public void PlayFailed()
    {
        animator.Play("BaseLayer.Failed", 0);
    }
}
