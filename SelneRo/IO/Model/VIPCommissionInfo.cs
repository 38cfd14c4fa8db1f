/*
 * A value type for one VIP grade's money figures. Equality and the hash code use only grade, so
 * two values with the same grade but different amounts are equal and count as the same key in a
 * dictionary or set.
 */
using System;

namespace SelneRo.IO.Model
{
    public struct VIPCommissionInfo : IEquatable<VIPCommissionInfo>
    {
        public int grade;

        public int historyMoney;

        public int nowMoney;

        public int predictMoney;

        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;
            if (!(obj is VIPCommissionInfo))
            {
                return false;
            }
            if (((VIPCommissionInfo)obj).grade == grade)
                return true;
            return false;
        }

        public override int GetHashCode()
        {
            return grade;
        }

        /// <summary>
        /// Prints only the grade: grade 3 gives "(3)".
        /// </summary>
        public override string ToString()
        {
            return "(" + grade + ")";
        }

        public bool Equals(VIPCommissionInfo other)
        {
            if (other.grade == grade) return true;
            return false;
        }
    }
}
