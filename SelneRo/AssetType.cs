/// <summary>
/// Kinds of assets; the numbers are written in the config data.
/// </summary>
public enum AssetType
{
    None = 0,
}
