using System;

namespace SelneRo.IO.Model
{
    /// <summary>
    /// A cell of a grid by row and column; two slots at the same cell are equal.
    /// </summary>
    [Serializable]
    public struct SlotInfo
    {
        public int row;
        public int column;

        public SlotInfo(int row, int column)
        {
            this.row = row;
            this.column = column;
        }

        public override string ToString()
        {
            return row + "," + column;
        }
    }
}
