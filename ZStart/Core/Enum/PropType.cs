namespace ZStart.Core.Enum
{
    /// <summary>
    /// Kinds of props; the numbers are written in the config data. Equipment is 10 to 21, weapons
    /// 20 to 23 and items 40 to 48 (PropUtil); a name that differs only by case or is another word
    /// for a kind is the same kind.
    /// </summary>
    public enum PropType
    {
        None = 0,
        EQUIPMENT = 10,
        Equip = EQUIPMENT,
        Head_Helmet = 11,
        Body_Clothes = 12,
        Hand_Left = 13,
        Hand_Right = 14,
        Foot = 15,
        Legs_Pants = 16,
        Wrist = 17,
        Neck = 18,
        Overcoat = 19,
        WEAPON = 20,
        ARMS = WEAPON,
        Weapon_Sword = 21,
        Weapon_Bow = 22,
        Weapon_Staff = 23,
        INCUBATOR = 30,
        Pet = 31,
        Item = 40,
        Gift = 41,
        Box = 42,
        Prop = 43,
        Promotion = 44,
        Discount = Promotion,
        Money = 46,
        ETCETERA = 47,
    }
}
