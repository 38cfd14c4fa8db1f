/// <summary>
/// The state mark of an island on the world map.
/// </summary>
public class IslandStateComponent : GameComponent
{
}
