/*
 * Maps item quality grades and actor races to UI tint colors, each through an if-chain that starts
 * from white, so any value not listed comes back white.
 */
using UnityEngine;
using ZStart.Core.Enum;

public class ColorUtil
{
    private ColorUtil() { }

    public static Color GetColor(PropColorType type)
    {
        Color color = Color.white;
        if (type == PropColorType.Greenish)
        {
            // Greenish maps to gray rather than to a green tone.
            color = Color.gray;
        }
        else if (type == PropColorType.Green)
        {
            color = Color.green;
        }
        else if (type == PropColorType.Blue)
        {
            color = Color.blue;
        }
        else if (type == PropColorType.Purple)
        {
            color = Color.magenta;
        }
        else if (type == PropColorType.Orange)
        {
            // Orange and Fiveth both resolve to red, and Gold and Sixth both resolve to yellow, so
            // these grades share a color here.
            color = Color.red;
        }
        else if (type == PropColorType.Gold)
        {
            color = Color.yellow;
        }
        else if (type == PropColorType.Fiveth)
        {
            color = Color.red;
        }
        else if (type == PropColorType.Sixth)
        {
            color = Color.yellow;
        }
        return color;
    }

    public static Color GetColor(ActorRaceType type)
    {
        // Any race outside the five handled below falls through to the white default.
        Color color = Color.white;
        if (type == ActorRaceType.Blast)
        {
            color = Color.yellow;
        }
        else if (type == ActorRaceType.Savage)
        {
            color = Color.red;
        }
        else if (type == ActorRaceType.Science)
        {
            color = Color.magenta;
        }
        else if (type == ActorRaceType.Gene)
        {
            color = Color.green;
        }
        else if (type == ActorRaceType.Mutant)
        {
            color = Color.blue;
        }
        return color;
    }
}
