
/// <summary>
/// Gift schedule kinds, numbered implicitly: None is 0, Week is 1, Day is 2.
/// </summary>
public enum GiftTypeEnum
{
    None,
    /// <summary>周一，周四</summary>
    Week,
    /// <summary>对应的日子</summary>
    Day,
}
