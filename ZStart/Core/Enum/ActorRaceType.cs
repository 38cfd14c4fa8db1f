namespace ZStart.Core.Enum
{
    /// <summary>
    /// Races of actors and of the battle's cells; the numbers are written in the config data. The
    /// five board races are 1 to 5 (PopStateEnum.Race_Yellow ... Race_Magenta); their other names
    /// are the same races. A name that differs only by case is the same race.
    /// </summary>
    public enum ActorRaceType
    {
        None = 0,
        NONE = None,
        Yellow = 1,
        Red = 2,
        Blue = 3,
        Green = 4,
        Magenta = 5,
        Diligence = Yellow,
        Integrity = Red,
        CodeStyle = Blue,
        Impression = Green,
        Simple = Magenta,
        Blast = Yellow,
        Savage = Red,
        Mutant = Blue,
        Gene = Green,
        Science = Magenta,
        Normal = 6,
        Animal = 7,
        Box = 8,
        Dragon = 9,
        Elf = 10,
        Human = 11,
        Insect = 12,
        MONSTER = 13,
        Orc = 14,
        Plant = 15,
        Undead = 16,
    }
}
