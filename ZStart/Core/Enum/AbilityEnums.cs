namespace ZStart.Core.Enum
{
    /// <summary>
    /// Whom an ability reaches; the numbers are written in the config data.
    /// </summary>
    public enum AbilityRangeType
    {
        None = 0,
        All = 1,
    }

    /// <summary>
    /// What holds an ability; the numbers are written in the config data.
    /// </summary>
    public enum AbilityOwnType
    {
        None = 0,
        Weapon = 1,
    }

    /// <summary>
    /// When an ability fires; the numbers are written in the config data.
    /// </summary>
    public enum AbilityTriggerType
    {
        Normal = 0,
        Defense = 1,
    }
}
