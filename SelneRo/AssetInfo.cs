/// <summary>
/// An asset of the config: which bundle holds it, whether it is made ahead, and its music.
/// </summary>
public class AssetInfo
{
    public string name = string.Empty;
    public AssetType type;
    public int bundle;
    public bool preInstant;
    public string asset = string.Empty;
    public int audio;
}
