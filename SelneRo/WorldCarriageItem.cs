using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// The carriage beside the home city: empty (state 0) or full of income (1). Pressing it
/// (Handler_Click) calls the listener.
/// </summary>
public class WorldCarriageItem : GameComponent
{
    public Image emptyImage;
    public Image fullImage;

    private UnityAction callFun;

    public void AddListener(UnityAction callback)
    {
        callFun = callback;
    }

    public void UpdateState(int state)
    {
        emptyImage.enabled = state == 0;
        fullImage.enabled = state != 0;
    }

    public void Handler_Click()
    {
        if (callFun != null) callFun();
    }
}
