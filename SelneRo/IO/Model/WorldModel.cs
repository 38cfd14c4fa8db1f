/*
 * Keeps the world map as a list of blocks, each tagged with a grade and holding nodes. The world
 * methods scan the blocks in list order and pass each query to WorldBlockModel. AddNode puts a
 * node in the block for its grade, creating that block with ID grade + 1 when none exists. Node
 * lookups and removals act on the first block that answers, and ResourceHarvest sums over all
 * blocks.
 */
using System.Collections.Generic;
using ZStart.Core;
using ZStart.Core.Enum;
using ZStart.Core.Model;
using SelneRo.IO.Model;
using SelneRo.IO.Enum;

namespace SelneRo.IO.Model
{
    [System.Serializable]
    public class WorldModel : ZDataBase
    {
        [UnityEngine.SerializeField]
        private List<WorldBlockModel> _blocks = null;

        public List<WorldBlockModel> blocks
        {
            get { return _blocks; }
        }

        public int attackEffect = 0;

        public int openEffect = 0;

        public WorldModel()
        {
            _blocks = new List<WorldBlockModel>();
        }

        /// <summary>
        /// Disposes each block and empties the list but keeps the list itself, so the model can be
        /// filled again.
        /// </summary>
        public override void Dispose()
        {
            for (int i = 0; i < _blocks.Count; i++)
            {
                _blocks[i].Dispose();
            }
            _blocks.Clear();
        }

        /// <summary>
        /// Returns the first positive id that any block reports, in list order, or 0 when none
        /// does.
        /// </summary>
        public long GetNextNode()
        {
            for (int i = 0; i < blocks.Count; i++)
            {
                long nextNode = blocks[i].GetNextNode();
                if (nextNode > 0)
                    return nextNode;
            }
            return 0;
        }

        /// <summary>
        /// Ignores null. Example: the first node at grade 2 creates a block with grade 2 and ID 3,
        /// and later grade-2 nodes join that block.
        /// </summary>
        public void AddNode(WorldNodeModel node,int grade)
        {
            if (node == null)
                return;
            WorldBlockModel block = GetBlock(grade);
            if (block == null)
            {
                block = new WorldBlockModel();
                block.grade = grade;
                block.ID = grade+1;
                block.AddNode(node);
                _blocks.Add(block);
            }
            else
            {
                block.AddNode(node);   
            }
        }

        /// <summary>
        /// Does not check for a block with the same grade or ID; the lookups return whichever comes
        /// first in the list.
        /// </summary>
        public void AddBlock(WorldBlockModel model)
        {
            if (model == null)
                return;
            _blocks.Add(model);
        }

        /// <summary>
        /// Returns 0 when no block holds the node. 0 can also be a real grade, because AddNode
        /// accepts any grade.
        /// </summary>
        public int GetBlockGrade(long node)
        {
            for (int i = 0; i < _blocks.Count; i++)
            {
                if (_blocks[i].HasNode(node))
                    return _blocks[i].grade;
            }
            return 0;
        }

        /// <summary>
        /// An int argument resolves to GetBlock(int grade) below, and only a long argument reaches
        /// this ID lookup. AddNode and HasNode(int, long) pass an int, so they match by grade.
        /// </summary>
        public WorldBlockModel GetBlock(long id)
        {
            for (int i = 0; i < _blocks.Count; i++)
            {
                if (_blocks[i].ID == id)
                    return _blocks[i];
            }
            return null;
        }

        public WorldBlockModel GetBlock(int grade)
        {
            for (int i = 0; i < _blocks.Count; i++)
            {
                if (_blocks[i].grade == grade)
                    return _blocks[i];
            }
            return null;
        }

        /// <summary>
        /// Gathers the nodes of every block whose grade is at most the given one; grade 2 takes the
        /// blocks of grades 0, 1 and 2 where they exist.
        /// </summary>
        public List<WorldNodeModel> GetFoundNodes(int grade)
        {
            List<WorldNodeModel> result = new List<WorldNodeModel>();
            for (int i = 0; i < _blocks.Count; i++)
            {
                if(_blocks[i].grade<=grade)
                    result.AddRange(_blocks[i].nodes);
            }
            return result;
        }

        /// <summary>
        /// Adds up each block's harvest for the attribute; with no blocks the result is 0.
        /// </summary>
        public float ResourceHarvest(AttributeType type)
        {
            float total = 0;
            for (int i = 0; i < blocks.Count; i++)
            {
               total += blocks[i].ResourceHarvest(type);
            }
            return total;
        }

        public bool HasNode(long id)
        {
            for (int i = 0; i < _blocks.Count; i++)
            {
                if (_blocks[i].HasNode(id))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Looks only in the block for that grade and returns false when that block does not exist.
        /// </summary>
        public bool HasNode(int grade,long id)
        {
            WorldBlockModel block = GetBlock(grade);
            if (block == null)
                return false;
            return block.HasNode(id);
        }

        public bool HasBlock(int grade)
        {
            for (int i = 0; i < _blocks.Count; i++)
            {
                if (_blocks[i].grade == grade)
                    return true;
            }
            return false;
        }

        public bool HasNode(int row, int col)
        {
            for (int i = 0; i < _blocks.Count; i++)
            {
                if(_blocks[i].HasNode(row,col))
                    return true;
            }
            return false;
        }

        public bool HasNode(SlotInfo slot)
        {
            for (int i = 0; i < _blocks.Count; i++)
            {
                if (_blocks[i].HasNode(slot))
                    return true;
            }
            return false;
        }

        public WorldNodeModel GetNode(WorldNodeType type)
        {
            for (int i = 0; i < _blocks.Count; i++)
            {
                WorldNodeModel node = _blocks[i].GetNode(type);
                if (node != null)
                    return node;
            }
            return null;
        }

        public WorldNodeModel GetNode(long id)
        {
            for (int i = 0; i < _blocks.Count; i++)
            {
                WorldNodeModel node = _blocks[i].GetNode(id);
                if (node != null)
                    return node;
            }
            return null;
        }

        public WorldNodeModel GetNode(int row, int col)
        {
            for (int i = 0; i < _blocks.Count; i++)
            {
                WorldNodeModel node = _blocks[i].GetNode(row, col);
                if (node != null)
                    return node;
            }
            return null;
        }

        /// <summary>
        /// Stops after the first block that reports a removal.
        /// </summary>
        public void RemoveNode(int row, int col)
        {
            for (int i = 0; i < _blocks.Count; i++)
            {
                if(_blocks[i].RemoveNode(row,col))
                    return;
            }
        }

        public void RemoveNode(long id)
        {
            for (int i = 0; i < _blocks.Count; i++)
            {
                if (_blocks[i].RemoveNode(id))
                    return;
            }
        }

        /// <summary>
        /// Forwards the slot's row and column to the row and column overload.
        /// </summary>
        public void RemoveNode(SlotInfo slot)
        {
            RemoveNode(slot.row, slot.column);
        }
    }
}
