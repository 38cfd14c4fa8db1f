/*
 * Stores one week's commission values under an id. AddCommission creates the list on first use, so
 * a default-valued struct can take values.
 */
using System.Collections.Generic;
using UnityEngine;

namespace SelneRo.IO.Model
{
    public struct CommissionWeekInfo
    {
        public long id;
        public int nowWeek;
        public List<int> commissions;

        public void AddCommission(int val)
        {
            if (commissions == null)
                commissions = new List<int>();
            commissions.Add(val);
        }
    }
}
