/// <summary>
/// An effect of the config.
/// </summary>
public class EffectInfo
{
    public int id;
    public string name = string.Empty;
    public string assetPath = string.Empty;
    public float lifeTime;
    public bool isLoop;
    public int bundle;
    public EffectType type;
}
