using System;

/// <summary>
/// Base of the data units that the screens lay out (slots, pages).
/// </summary>
[Serializable]
public class GameUnit
{
    public virtual void Clear()
    {
    }
}
