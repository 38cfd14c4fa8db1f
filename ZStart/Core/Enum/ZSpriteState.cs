namespace ZStart.Core.Enum
{
    /// <summary>
    /// Which picture of an icon to show; a name that differs only by case is the same picture.
    /// </summary>
    public enum ZSpriteState
    {
        Normal = 0,
        normal = Normal,
        Highlight = 1,
        Highlighted = 2,
        Selected = 3,
        Disable = 4,
        Disabled = 5,
        Gray = 6,
        Colorful = 7,
        DEFAULT = 8,
        open = 9,
        close = 10,
        Icon_2 = 11,
        Level1 = 12,
        Level2 = 13,
        Level3 = 14,
        一级 = 15,
        二级 = 16,
        三级 = 17,
        四级 = 18,
        五级 = 19,
        GREENBOTTLE = 20,
        REDBOTTLE = 21,
    }
}
