namespace SelneRo.Fight.Enum
{
	/// <summary>
	/// Animator states that the fight asks an actor's animation about.
	/// </summary>
	public enum ActorAnimatorEnum
	{
		IsIdle = 0, // 闲置动画中
	}
}
