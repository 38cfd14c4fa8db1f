namespace ZStart.Core.Enum
{
    /// <summary>
    /// Render and raycast layers of the scene objects.
    /// </summary>
    public enum LayerMaskType
    {
        DEFAULT = 0,
        click = 1,
        Player = 2,
        Hero = 3,
        Effect = 4,
        TopUI = 5,
    }
}
