namespace ZStart.Core.Enum
{
    /// <summary>
    /// Kinds of asset bundles; the numbers are written in the config data.
    /// </summary>
    public enum BundleType : byte
    {
        COMMON = 0,
    }
}
