/// <summary>
/// Kinds of effects; the numbers are written in the config data.
/// </summary>
public enum EffectType : byte
{
    None = 0,
}
