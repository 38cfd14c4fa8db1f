namespace ZStart.Core.Enum
{
    /// <summary>
    /// Kinds of props; the numbers are written in the config data.
    /// </summary>
    public enum PropType
    {
        None = 0,
        ARMS = 1,
        Body_Clothes = 2,
        Box = 3,
        Discount = 4,
        Equip = 5,
        EQUIPMENT = 6,
        ETCETERA = 7,
        Foot = 8,
        Gift = 9,
        Hand_Left = 10,
        Hand_Right = 11,
        Head_Helmet = 12,
        INCUBATOR = 13,
        Item = 14,
        Legs_Pants = 15,
        Money = 16,
        Neck = 17,
        Overcoat = 18,
        Pet = 19,
        Promotion = 20,
        Prop = 21,
        WEAPON = 22,
        Weapon_Bow = 23,
        Weapon_Staff = 24,
        Weapon_Sword = 25,
        Wrist = 26,
    }
}
