
/// <summary>
/// Achievement categories: None is 0, and the only other value, Prop, is 1.
/// </summary>
public enum AchieveTypeEnum
{
    None,
    /// <summary>道具</summary>
    Prop = 1,
}
