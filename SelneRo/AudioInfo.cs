/// <summary>
/// A sound of the config.
/// </summary>
public class AudioInfo
{
    public int id;
    public string name = string.Empty;
    public string assetPath = string.Empty;
    public float time;
    public bool isLoop;
    public int bundle;
}
