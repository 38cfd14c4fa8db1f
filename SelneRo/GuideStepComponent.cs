using UnityEngine.Events;

/// <summary>
/// A step of a guide: its number, how long it waits before it shows, the targets it points at,
/// whether a press of the background closes it, whether it opens the phase's menus, and the node a
/// step may attack. Its close (Handler_Close) calls the listener.
/// </summary>
public class GuideStepComponent : GameComponent
{
    public int step;
    public float delayShow = 0f;
    public bool isClickBG = true;
    public bool openFunction = false;
    public long battleNode = 0;

    [System.NonSerialized]
    public GuideTargetDetail info = new GuideTargetDetail();

    private UnityAction<GuideStepComponent> callFun;

    public void AddListener(UnityAction<GuideStepComponent> callback)
    {
        callFun = callback;
    }

    public void Handler_Close()
    {
        if (callFun != null) callFun(this);
    }
}
