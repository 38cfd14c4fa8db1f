/*
 * Keeps a share box reference; Appear only runs the base behaviour.
 */
using UnityEngine;
using ZStart.Core;

public class ShareCaptureGroup : GameGroup
{
    
    public GameObject shareBox;

    public override void Appear()
    {
        base.Appear();
        
    }

    public void UpdateInfo()
    {

    }
}
