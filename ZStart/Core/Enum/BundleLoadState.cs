namespace ZStart.Core.Enum
{
    /// <summary>
    /// How the loading of a bundle stands.
    /// </summary>
    public enum BundleLoadState
    {
        NORMAL = 0,
        FINISH = 1,
        ERROR = 2,
    }
}
