// Stand-in for the WeaponTrail plug-in (a sword trail following its object): it samples the object's
// position over time and keeps the samples of the last `time` seconds. Nothing is drawn. Written from
// the game's calls, not the plug-in's code.
using System.Collections.Generic;
using UnityEngine;

public class WeaponTrail : MonoBehaviour
{
    /// <summary>How long, in seconds, a trail segment lasts.</summary>
    public float time;

    internal List<KeyValuePair<float, Vector3>> points = new List<KeyValuePair<float, Vector3>>();

    internal override void AfterClone() { points = new List<KeyValuePair<float, Vector3>>(); }

    /// <summary>Adds a sample of the object's position, taken at the given time.</summary>
    public void Itterate(float itterateTime)
    {
        points.Add(new KeyValuePair<float, Vector3>(itterateTime, transform.position));
    }

    /// <summary>Drops the samples older than the trail's time.</summary>
    public void UpdateTrail(float currentTime, float deltaTime)
    {
        points.RemoveAll(p => currentTime - p.Key > time);
    }

    public void ClearTrail()
    {
        points.Clear();
    }
}
