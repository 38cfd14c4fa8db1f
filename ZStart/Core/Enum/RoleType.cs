/*
 * Names the kinds of actors by number. Upper-case and mixed-case names that share a value are the
 * same kind, and no kind uses the number 1.
 */
namespace ZStart.Core.Enum
{
    /// <summary>
    /// Kinds of actors.
    /// </summary>
    public enum RoleType
    {
        Normal = 0,
        Feature = 2,
        Fighter = 3,
        HERO = 4,
        Hero = HERO,
        Leader = 5,
        MASTER = 6,
        Master = MASTER,
        NPC = 7,
        Npc = NPC,
        Pet = 8,
        Player = 9,
        Role = 10,
        Slave = 11,
        Solider = 12,
    }
}
