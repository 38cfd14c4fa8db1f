using System;

/// <summary>
/// Base of the data units that the screens lay out (slots, pages).
/// </summary>
[Serializable]
public class GameUnit
{
    public string name = string.Empty;

    public virtual void Clear()
    {
    }
}
