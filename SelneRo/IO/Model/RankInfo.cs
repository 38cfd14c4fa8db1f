/*
 * Holds one ranking row and defines equality loosely. A row matches a string equal to its uid, a
 * long equal to its id, or another row when either uid or id agrees. Its hash is the id truncated
 * to int.
 */
using System;

namespace SelneRo.IO.Model
{
    public struct RankInfo : IEquatable<RankInfo>
    {
        public string uid;
        public long id;
        public string name;
        public int score;
        public int rank;
        public bool fight;

        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;
            else if (obj is string)
            {
                if ((string)obj == this.uid)
                    return true;
                return false;
            }
            else if (obj is long)
            {
                if ((long)obj == this.id)
                    return true;
                return false;
            }
            else if (obj is RankInfo)
            {
                RankInfo temp = (RankInfo)obj;
                // Either field agreeing is enough, so two rows with the same id but different uids
                // count as equal.
                if (temp.uid == this.uid || temp.id == this.id)
                    return true;
                return false;
            }
            return false;
        }

        public override int GetHashCode()
        {
            return (int)this.id;
        }

        public bool Equals(RankInfo other)
        {
            if (other.uid == this.uid || other.id == this.id)
                return true;
            return false;
        }
    }

}
