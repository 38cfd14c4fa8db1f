// Stand-in for the HUDText plug-in (floating texts over the scene): an entry added is kept for its
// stay time and then for the time it takes to float away. Nothing is drawn. Written from the game's
// calls, not the plug-in's code.
using System.Collections.Generic;
using UnityEngine;

public class HUDText : MonoBehaviour
{
    /// <summary>Seconds an entry floats away and fades after its stay time.</summary>
    internal const float fadeTime = 1f;

    internal class Entry
    {
        public string text;
        public Vector3 position;
        public float until;
    }

    internal List<Entry> entries = new List<Entry>();

    internal override void AfterClone() { entries = new List<Entry>(); }

    /// <summary>Shows a text at a position, for stayDuration seconds and then while it fades.</summary>
    public void Add(object obj, float stayDuration, Vector3 position)
    {
        entries.Add(new Entry { text = obj != null ? obj.ToString() : string.Empty, position = position, until = Time.time + stayDuration + fadeTime });
    }

    private void Update()
    {
        entries.RemoveAll(e => e.until <= Time.time);
    }
}

/// <summary>The creator of floating texts that the world map holds.</summary>
public class HUDTextTool : MonoBehaviour
{
}
