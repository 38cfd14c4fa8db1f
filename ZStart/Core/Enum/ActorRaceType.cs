namespace ZStart.Core.Enum
{
    /// <summary>
    /// Races of actors and of the battle's cells; the numbers are written in the config data.
    /// </summary>
    public enum ActorRaceType
    {
        None = 0,
        Animal = 1,
        Blast = 2,
        Blue = 3,
        Box = 4,
        CodeStyle = 5,
        Diligence = 6,
        Dragon = 7,
        Elf = 8,
        Gene = 9,
        Green = 10,
        Human = 11,
        Impression = 12,
        Insect = 13,
        Integrity = 14,
        Magenta = 15,
        MONSTER = 16,
        Mutant = 17,
        NONE = None,
        Normal = 18,
        Orc = 19,
        Plant = 20,
        Red = 21,
        Savage = 22,
        Science = 23,
        Simple = 24,
        Undead = 25,
        Yellow = 26,
    }
}
