/*
 * Drives a set of WeaponTrail components from one on/off flag that OpenTail sets. Each Update
 * applies the flag: when on, every trail's time is set to 0.3, and when off, every trail is
 * cleared. While the flag is on, LateUpdate splits the frame's elapsed time into fixed steps of
 * animationIncrement and calls Itterate at each step, then calls UpdateTrail once. tempT carries
 * the part of a step left over from one frame into the next.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 用于飞剑的尾巴-直接挂在物体上面就行
/// </summary>
public class AnimatorEffectTool : MonoBehaviour
{
    //保存用来管理拖尾的脚本(不同部位有不同的脚本，需要用数组来保存)
    public List<WeaponTrail> trails;

    /// <summary>
    /// Overwritten by LateUpdate every frame, so this starting value is only seen before the first
    /// LateUpdate runs.
    /// </summary>
    protected float t = .033f; //considering 30fps animation

    //保存动画的增量
    protected float animationIncrement = 0.003f;


    //保存动画的贴图
    public Texture textureNew;
    /// <summary>
    /// Sub-step time accumulated inside the current frame; after each frame it holds only the
    /// remainder past t.
    /// </summary>
    private float tempT;
    private bool isPlayTail = false;

    private void Start()
    {
        // The fallback to a WeaponTrail on the same GameObject runs only when the list is null; an
        // empty list is kept as it is.
        if (trails == null)
        {
            trails = new List<WeaponTrail>();
            trails.Add(GetComponent<WeaponTrail>());
        }
    }

    private void Update()
    {
        UpdateTail(isPlayTail);
    }

    public void UpdateTail(bool isOn)
    {
        if (isOn)
        {
            for (int i = 0; i < trails.Count; i++)
            {
                //线段持续时间
                trails[i].time = 0.3f;
            }
        }
        else
        {
            for (int i = 0; i < trails.Count; i++)
            {
                trails[i].ClearTrail();
            }
        }
    }

    public void OpenTail(bool tmpBool)
    {
        isPlayTail = tmpBool;
    }

    void LateUpdate()
    {
        if (isPlayTail)
        {
            // The clamp caps one frame at 0.066 seconds, so a long frame runs at most about 22
            // sub-steps of 0.003.
            t = Mathf.Clamp(Time.deltaTime, 0f, 0.066f);
            if (t > 0f)
            {
                //循环支持拖尾的总长度
                while (tempT < t)
                {
                    tempT += animationIncrement;
                    for (int i = 0; i < trails.Count; i++)
                    {
                        if (trails[i].time > 0f)
                        {
                            trails[i].Itterate(Time.time - t + tempT);
                        }
                        else
                            trails[i].ClearTrail();
                    }
                }
                // Subtracting t leaves a remainder below one increment, so the next frame's steps
                // continue from where this one stopped.
                tempT -= t;
                for (int i = 0; i < trails.Count; i++)
                {
                    if (trails[i].time > 0f)
                    {
                        trails[i].UpdateTrail(Time.time, t);
                    }
                }
            }
        }
    }


    /// <summary>
    /// 改变拖尾材质的贴图
    /// </summary>
    /// <param name="matNew">材质</param>
    /// <param name="tailsNew">拖尾</param>
    public void ChangeMaterial(Texture matNew, List<WeaponTrail> tailsNew)
    {
        for (int i = 0; i < tailsNew.Count; i++)
        {
            // Only the passed list is used, not the trails field or textureNew; each trail needs a
            // Renderer to receive the texture.
            if (tailsNew[i].GetComponent<Renderer>().material!=null)
            {
                tailsNew[i].GetComponent<Renderer>().material.mainTexture = matNew;
            }
        }
    }
}
