using ZStart.Core.Enum;

/// <summary>
/// How far a prop of a type is offset on the actor.
/// </summary>
public class PropOffsetInfo
{
    public PropType type;
    public int offset;
}
