namespace ZStart.Core.Enum
{
    /// <summary>
    /// Quality colours of props, lowest first; the numbers are written in the config data.
    /// </summary>
    public enum PropColorType
    {
        Ash = 0,
        WHITE = 1,
        Greenish = 2,
        Green = 3,
        Blue = 4,
        Purple = 5,
        Orange = 6,
        Gold = 7,
        Fiveth = 8,
        Sixth = 9,
        GREEN = Green,
        BLUE = Blue,
        PURPLE = Purple,
        ORANGE = Orange,
    }
}
