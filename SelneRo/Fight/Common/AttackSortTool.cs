/*
 * Picks target actors from a battle formation of slot objects. One instance holds sortingPoints,
 * an array of slot instances whose actor field names the occupant. The entries are laid out in
 * columns of rowNumber, so the first rowNumber entries form the front row and entry start + i *
 * rowNumber belongs to row start. GetOpponentPoints turns a requested target count into a
 * selection rule, gathers candidate slots through the row helpers and then keeps only actors that
 * exist and are not dead.
 */
namespace SelneRo.Fight.Common
{
    using System.Collections.Generic;
    using ZStart.Core;
    using ZStart.Core.Util;
    using UnityEngine;
    using SelneRo.Fight.Controller;
    using SelneRo.Fight.Util;
    using ZStart.Core.Enum;
    using SelneRo.Fight.Enum;
    using SelneRo.Fight.Model;


    public class AttackSortTool : ZBehaviourBase
    {
        /// <summary>
        /// Slots of the formation, read column by column in groups of rowNumber; a null entry or
        /// one without an actor counts as an empty slot.
        /// </summary>
        public AttackSortTool[] sortingPoints;
        public Transform selfCenter = null;
        public Transform oppCenter = null;
        public int rowNumber = 3;
        public int columnNumber = 2;

        public LayerMaskType layer = default(LayerMaskType);
        public int sortLayer = 0;
        /// <summary>
        /// Row index that GetOpponentPoints starts from when it is asked for columnNumber targets.
        /// </summary>
        public int slot = 0;
        public bool isBoss = false;

        /// <summary>
        /// Occupant of this slot; null means empty, and an actor with isDead set is skipped by
        /// every lookup here.
        /// </summary>
        public RoleAction actor;

        void Start()
        {
            if (this.rowNumber > this.sortingPoints.Length)
                Debug.LogError("Array length is two short!!!");
            if (this.columnNumber > this.sortingPoints.Length)
                Debug.LogError("Array length is two short!!!");
        }

        /// <summary>
        /// True when at least one entry is non-null and holds a living actor; a null array gives
        /// false.
        /// </summary>
        bool HasAliveActor(AttackSortTool[] array)
        {
            if (array.IsNull()) return false;
            for (int i = 0; i < array.Length; i++)
            {
                if (array[i] != null && array[i].actor != null && !array[i].actor.isDead)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Keeps only the slots with a living actor, in input order, so the result can be empty; a
        /// null input gives null.
        /// </summary>
        AttackSortTool[] GetAlives(AttackSortTool[] array)
        {
            if (array.IsNull()) return null;
            List<AttackSortTool> alives = new List<AttackSortTool>();
            for (int i = 0; i < array.Length; i++)
            {
                if (array[i] != null && array[i].actor != null && !array[i].actor.isDead)
                    alives.Add(array[i]);
            }
            return alives.ToArray();
        }

        /// <summary>
        /// Walks rows from start onward and returns the first row holding a living actor. For
        /// example, with row 0 all dead and row 1 holding one, row 1 comes back with its dead
        /// entries still inside. If no row qualifies, the walk stops once index passes rowNumber
        /// and returns the last row fetch, which is null past the last row.
        /// </summary>
        AttackSortTool[] GetAlivesRow(int start)
        {
            if (start > this.rowNumber) return null;
            int index = start;
            AttackSortTool[] array = this.GetRowPoints(start);

            while (!this.HasAliveActor(array))
            {
                index++;
                array = GetRowPoints(index);
                if (index > this.rowNumber)
                {
                    break;
                }
            }
            return array;
        }

        /// <summary>
        /// Returns exactly count entries, filled with the first living slots in sortingPoints
        /// order; the unfilled tail stays null. Example: count 2 with slot 0 dead and slots 1 and 2
        /// alive gives {slot1, slot2}.
        /// </summary>
        public AttackSortTool[] GetOrderPoints(int count)
        {
            AttackSortTool[] points = new AttackSortTool[count];
            int index = 0;
            for (int i = 0; i < this.sortingPoints.Length; i++)
            {
                if (index >= count)
                    break;
                if (this.sortingPoints[i] != null && this.sortingPoints[i].actor != null && !this.sortingPoints[i].actor.isDead)
                {
                    points[index] = this.sortingPoints[i];
                    index++;
                }
            }
            return points;
        }

        /// <summary>
        /// The count chooses the rule. 1 takes the first living slot, columnNumber takes the first
        /// row with a living actor at or after slot, rowNumber takes the living front row and falls
        /// back to the back row when all of it is dead, and any other count takes every living
        /// slot. With the defaults 3 and 2, asking for 2 means one row and 3 means the front or
        /// back line.
        /// </summary>
        public RoleAction[] GetOpponentPoints(int count)
        {
            if (count == 0) return null;

            AttackSortTool[] points = new AttackSortTool[count];
            if (count == 1)
            {
                points = this.GetOrderPoints(count);
            }
            else if (count == this.columnNumber)
            {
                points = this.GetAlivesRow(this.slot);
            }
            else if (count == this.rowNumber)
            {
                AttackSortTool[] temps = this.GetFrontRowPoints();
                points = this.GetAlives(temps);
                if (points.Length == 0)
                {
                    temps = this.GetBackRowPoints();
                    points = this.GetAlives(temps);
                }
            }
            else
            {
                points = this.GetAlives(this.sortingPoints);
            }

            // Picks from GetOrderPoints and GetAlivesRow can still hold null slots or dead actors,
            // so this final filter removes them.
            if (points.IsNull()) return null;

            List<RoleAction> actors = new List<RoleAction>();
            for (int i = 0; i < points.Length; i++)
            {
                if (points[i] != null && points[i].actor != null && !points[i].actor.isDead)
                    actors.Add(points[i].actor);
            }

            return actors.ToArray();
        }

        public AttackSortTool[] GetFrontRowPoints()
        {
            // The front row is the first rowNumber entries of sortingPoints.
            AttackSortTool[] points = new AttackSortTool[this.rowNumber];
            for (int i = 0; i < this.rowNumber; i++)
            {
                points[i] = this.sortingPoints[i];
            }
            return points;
        }

        public AttackSortTool[] GetBackRowPoints()
        {
            AttackSortTool[] points = new AttackSortTool[this.rowNumber];
            // Entries from rowNumber onward are shifted down to start at 0; with 6 slots and
            // rowNumber 3, entries 3 to 5 fill positions 0 to 2.
            for (int i = this.rowNumber; i < this.sortingPoints.Length; i++)
            {
                points[i - this.rowNumber] = this.sortingPoints[i];
            }
            return points;
        }

        public AttackSortTool[] GetRowPoints(int start)
        {
            int length = this.sortingPoints.Length;
            // Allows start up to the array length divided by columnNumber. With 6 slots and
            // rowNumber 3, start 0 to 2 picks {s, s+3}.
            int size = length / this.columnNumber;
            if (start >= size) return null;

            // Takes columnNumber entries at a stride of rowNumber, one from each column.
            AttackSortTool[] points = new AttackSortTool[this.columnNumber];
            for (int i = 0; i < this.columnNumber; i++)
            {
                points[i] = this.sortingPoints[start + i * this.rowNumber];
            }
            return points;
        }
    }
}
