namespace ZStart.Core.Enum
{
    /// <summary>
    /// Kinds of skills; the numbers are written in the config data.
    /// </summary>
    public enum SkillType
    {
        NormalAttack = 0,
        Active = 1,
        Army = 2,
        AttackSkill = 3,
        Attribute = 4,
        BUFFERE = 5,
        NormalSkill = 6,
        Prop = 7,
        SUMMONING = 8,
        Toggle = 9,
    }
}
