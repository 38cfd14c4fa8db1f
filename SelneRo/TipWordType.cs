/// <summary>
/// The tips of the Tip notification.
/// </summary>
public enum TipWordType
{
    Resource_Not_Enough = 0,
}
