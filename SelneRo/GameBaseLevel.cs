using ZStart.Core;

/// <summary>
/// Base of the behaviour that runs a scene's session.
/// </summary>
public abstract class GameBaseLevel : ZBehaviourBase
{
}
