/*
 * Drives a treasure-box Animator through two bool parameters, "Open" and "Reset". OpenTresureBox
 * and Reset always set them to opposite values, and opening can also play particle effects. Show
 * and UnShow toggle the box object, and Update maps the O, S and R keys to open with effects,
 * close and reset.
 */
using UnityEngine;

public class BoxAnimatorTool : ZStart.Core.ZBehaviourBase
{
    public GameObject boxObj;
    public Animator boxAnimator;
    public ParticleSystem[] effects;

    public void OpenTresureBox(bool withEffect)
    {
        boxAnimator.SetBool("Open", true);
        boxAnimator.SetBool("Reset", false);

        // Effects start only when asked for, so the parameterless overload opens the box silently.
        if (withEffect)
        {
            foreach (var i in effects)
            {
                i.Play();
            }
        }
    }
    
    public void OpenTresureBox()
    {
        OpenTresureBox(false);
    }


    public void Update()
    {
        if (Input.GetKeyDown(KeyCode.O))
        {
            OpenTresureBox(true);
        }

        if (Input.GetKeyDown(KeyCode.S))
        {
            // S clears only "Open" and leaves "Reset" as it was.
            boxAnimator.SetBool("Open", false);
        }

        if (Input.GetKeyDown(KeyCode.R))
        {
            this.Reset();
        }
    }


    public void UnShow()
    {
        boxObj.SetActive(false);
    }


    public void Show()
    {
        boxObj.SetActive(true);
    }


    public void Reset()
    {
        boxAnimator.SetBool("Open", false);
        boxAnimator.SetBool("Reset", true);
    }
}
