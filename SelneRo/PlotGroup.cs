/*
 * Plays a sequence of plot frames chosen by gender and by opening or ending, advanced by taps and,
 * when playTime is positive, also by a timer. currentStep counts frames shown, and actRoutine
 * holds the pending timer; the tap handler and the coroutines share both. The last frame is hidden
 * 1.2 s after it is dismissed, then OnPlotOver is sent with isBegin and the group returns itself
 * to the pool.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using SelneRo.IO.Enum;
using SelneRo.IO.Manager;
using ZStart.Core.Controller;

public class PlotGroup : GameGroup, IPointerClickHandler
{
    public Image maskImage;
    public PlotActComponent[] girlOpenActs;
    public PlotActComponent[] boyOpenActs;
    public PlotActComponent[] girlEndActs;
    public PlotActComponent[] boyEndActs;

    public int currentStep;
    public float playTime;
    public PlotActComponent[] playActs;

    private Coroutine actRoutine;

    public bool isBegin = true;

    /// <summary>
    /// Resets to the first frame and shows it at once; isBegin records open for the final
    /// notification.
    /// </summary>
    public void Play(bool girl, bool open)
    {
        isBegin = open;

        if (girl)
        {
            if (open)
            {
                playActs = girlOpenActs;
            }
            else
            {
                playActs = girlEndActs;
            }
        }
        else
        {
            if (open)
            {
                playActs = boyOpenActs;
            }
            else
            {
                playActs = boyEndActs;
            }
        }

        currentStep = 0;
        PlayNextAct();
    }

    /// <summary>
    /// Each call hides the previous frame and shows the next one. A tap or a timer can both call
    /// it, and a tap during a timed frame replaces the pending timer.
    /// </summary>
    private void PlayNextAct()
    {
        PlotActComponent com = null;

        if (actRoutine != null)
        {
            StopCoroutine(actRoutine);
            actRoutine = null;
        }

        // Past the last frame: with 3 acts, the call at step 3 hides act 2, schedules the finish
        // and moves to step 4, so later taps hit the early return.
        if (playActs == null || currentStep >= playActs.Length)
        {
            if (playActs != null && currentStep > playActs.Length)
            {
                return;
            }
            if (currentStep > 0)
            {
                com = playActs[currentStep - 1];
                com.UnShow();

                StartCoroutine(HideInspector(com.gameObject, true));
                currentStep++;
            }
            else
            {
                // Zero steps with no frames means an empty or missing sequence, which finishes at
                // once with no delay.
                IONotifyManager.SendNotify(IONotifyType.OnPlotOver, isBegin);
                ZAssetController.Instance.DeActivateAsset(mTransform);
            }
            return;
        }

        if (currentStep > 0)
        {
            com = playActs[currentStep - 1];
            com.UnShow();

            StartCoroutine(HideInspector(com.gameObject, false));
        }
       
        playActs[currentStep].Show();
        currentStep++;

        // With playTime at zero or below, only taps advance.
        if (playTime > 0)
        {
            actRoutine = StartCoroutine(ActInspector());
        }
    }

    IEnumerator ActInspector()
    {
        yield return new WaitForSeconds(playTime);

        actRoutine = null;
        PlayNextAct();
    }

    /// <summary>
    /// Deactivates a frame 1.2 s after UnShow; when over is true, it also sends the end
    /// notification and returns the group to the pool.
    /// </summary>
    IEnumerator HideInspector(GameObject target, bool over)
    {
        yield return new WaitForSeconds(1.2f);

        if (target != null)
        {
            target.SetActive(false);
        }

        if (over)
        {
            IONotifyManager.SendNotify(IONotifyType.OnPlotOver, isBegin);
            ZAssetController.Instance.DeActivateAsset(mTransform);
        }
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        PlayNextAct();
    }
}
