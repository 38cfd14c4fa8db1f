using SelneRo.IO.Model;
using ZStart.Core.Enum;

/// <summary>
/// A piece of a world block: the slots it covers and what opening it costs.
/// </summary>
public struct BlockPieceInfo
{
    public int id;
    public int grade;
    public SlotInfo[] slots;
    public int costCount;
    public AttributeType costType;

    public bool HasSlot(SlotInfo slot)
    {
        if (slots == null) return false;
        for (int i = 0; i < slots.Length; i++)
        {
            if (slots[i].Equals(slot)) return true;
        }
        return false;
    }
}
