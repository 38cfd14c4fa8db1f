/*
 * Holds a block's pieces with their grades and slots, plus asset and tile strings, and answers
 * queries over them. Lookups scan pieces in list order and return the first match or the type's
 * default value. The grade filters build new lists. GetCouldOpenPieces and IsAllOpend check each
 * piece's slots against WorldModel.HasNode, and a slot counts as open once the world has a node
 * for it.
 */
using System;
using System.Collections.Generic;
using ZStart.Core;
using ZStart.Core.Model;
using SelneRo.IO.Model;

[Serializable]
public class BlockModel : ZDataBase
{
    public int preBuild;
    public int grade;
    /// <summary>
    /// Created empty by the constructor. AddPiece appends without checking for a repeated id, so
    /// GetPiece by id returns the earliest match.
    /// </summary>
    public List<BlockPieceInfo> pieces;
    public string blockAsset = string.Empty;
    public string bgAsset = string.Empty;

    public string tileLeft = string.Empty;
    public string tileRight = string.Empty;
    public string tileEmpty = string.Empty;
    public string tileTop = string.Empty;
    public string tileBoth = string.Empty;

    public BlockModel()
    {
        pieces = new List<BlockPieceInfo>();
    }

    public void AddPiece(BlockPieceInfo info)
    {
        pieces.Add(info);
    }

    public BlockPieceInfo GetPiece(SlotInfo slot)
    {
        for (int i = 0; i < pieces.Count; i++)
        {
            if (pieces[i].HasSlot(slot))
            {
                return pieces[i];
            }
        }

        // Returns the default BlockPieceInfo when no piece holds the slot, so callers must check
        // for it.
        return default(BlockPieceInfo);
    }

    /// <summary>
    /// Gets the pieces less than or equal.
    /// </summary>
    /// <returns>The pieces less than or equal.</returns>
    /// <param name="grade">Grade.</param>
    public List<BlockPieceInfo> GetLessEqualPieces(int grade)
    {
        var items = new List<BlockPieceInfo>();
        for (int i = 0; i < this.pieces.Count; i++)
        {
            // The bound is inclusive. With grade 3, pieces of grade 1 to 3 land here and grade 4
            // goes to GetGreaterPieces, so the two lists split all pieces with none in both.
            if (pieces[i].grade <= grade)
            {
                items.Add(pieces[i]);
            }
        }

        return items;
    }

    /// <summary>
    /// Gets the greater pieces.
    /// </summary>
    /// <returns>The greater pieces.</returns>
    /// <param name="grade">Grade.</param>
    public List<BlockPieceInfo> GetGreaterPieces(int grade)
    {
        var items = new List<BlockPieceInfo>();
        for (int i = 0; i < this.pieces.Count; i++)
        {
            if (pieces[i].grade > grade)
            {
                items.Add(pieces[i]);
            }
        }

        return items;
    }

    public List<BlockPieceInfo> GetCouldOpenPieces(WorldModel world, int grade)
    {
        // Only pieces at or below the grade are considered. A piece qualifies as soon as one of
        // its slots has no node in the world, and the break keeps it from being added once per
        // missing slot.
        var items = this.GetLessEqualPieces(grade);

        var values = new List<BlockPieceInfo>();

        for (int i = 0; i < items.Count; i++)
        {
            var piece = items[i];
            // A piece with null or empty slots has nothing left to open and is never returned.
            if (piece.slots != null && piece.slots.Length > 0)
            {
                for (int j = 0; j < piece.slots.Length; j++)
                {
                    if (!world.HasNode(piece.slots[j]))
                    {
                        values.Add(piece);

                        break;
                    }
                }
            }
        }

        return values;
    }

    public BlockPieceInfo GetPiece(int id)
    {
        for (int i = 0; i < pieces.Count; i++)
        {
            if (pieces[i].id == id)
            {
                return pieces[i];
            }
        }

        return default(BlockPieceInfo);
    }

    /// <summary>
    /// Returns false at the first slot the world has no node for. Pieces without slots are skipped,
    /// so an empty pieces list gives true.
    /// </summary>
    public bool IsAllOpend(WorldModel world)
    {
        for (int i = 0; i < this.pieces.Count; i++)
        {
            var piece = this.pieces[i];

            if (piece.slots != null && piece.slots.Length > 0)
            {
                for (int j = 0; j < piece.slots.Length; j++)
                {
                    if(!world.HasNode(piece.slots[j]))
                    {
                        return false;
                    }
                }
            }
        }

        return true;
    }
}
