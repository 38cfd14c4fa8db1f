/*
 * Records a fill flag for each share ID of one prop. UpateInfo creates the dictionary on first use
 * and sets or overwrites a flag, IsFilledAll answers true only when no flag is false, and
 * GetShareIDs lists the keys. Because this is a struct, a dictionary created by UpateInfo on a
 * copy lands only in that copy, while a dictionary that already exists is shared by every copy.
 */
using System;
using System.Collections.Generic;

namespace SelneRo.IO.Model
{
    /// <summary>
    /// 道具动态信息
    /// </summary>
    [Serializable]
    public struct PropDynamicInfo
    {
        /// <summary>
        /// 类别
        /// </summary>
        public string prop;
        /// <summary>
        /// 比较
        /// </summary>
        public Dictionary<long, bool> shares;
        /// <summary>
        /// 填充完整
        /// </summary>
        /// <returns>true is need</returns>
        public bool IsFilledAll()
        {
            foreach (KeyValuePair<long, bool> item in this.shares)
            {
                if (!item.Value)
                    return false;
            }
            // An empty dictionary also yields true.
            return true;
        }
        /// <summary>
        /// 更新信息
        /// </summary>
        /// <param name="share">共享ID</param>
        /// <param name="fill">填充值</param>
        public void UpateInfo(long share, bool fill)
        {
            if (this.shares == null)
                this.shares = new Dictionary<long, bool>();
            // The entry is added once and then assigned, so repeated calls for one share keep a
            // single entry.
            if(!this.shares.ContainsKey(share))
                this.shares.Add(share, false);
            this.shares[share] = fill;
        }
        /// <summary>
        /// 获取共享ID
        /// </summary>
        /// <returns>ID集合</returns>
        public List<long> GetShareIDs()
        {
            List<long> result = new List<long>();
            foreach (KeyValuePair<long, bool> item in this.shares)
            {
                result.Add(item.Key);
            }
            return result;
        }
    }
}
