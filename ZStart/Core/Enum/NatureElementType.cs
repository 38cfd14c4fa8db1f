namespace ZStart.Core.Enum
{
    /// <summary>
    /// The five natural elements of attacks and defences.
    /// </summary>
    public enum NatureElementType
    {
        GOLD = 0,
        WOOD = 1,
        WATER = 2,
        FIRE = 3,
        SOIL = 4,
    }
}
