namespace ZStart.Core.Enum
{
    /// <summary>
    /// Body parts that props are worn on.
    /// </summary>
    public enum ActorPartType
    {
        None = 0,
        Body = 1,
        Foot = 2,
        Helmet = 3,
        LeftHand = 4,
        Leg = 5,
        Neck = 6,
        Overcoat = 7,
        RightHand = 8,
        Weapon = 9,
        Wrist = 10,
    }
}
