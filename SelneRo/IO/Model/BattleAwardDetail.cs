/*
 * Collects the result of one battle: win flag, node, star count, npc, an attribute set and a list
 * of gift items. Dispose clears and then nulls both collections, so the object cannot be used
 * afterwards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZStart.Core.Model;

namespace SelneRo.IO.Model
{
    public class BattleAwardDetail
    {
        public AttributeModel attribute;
        public List<GiftInfo> props;
        public bool win = false;
        public long node = 0;
        public int star = 0;
        public long npc = 0;

        public BattleAwardDetail() 
        {
            attribute = new AttributeModel();
            props = new List<GiftInfo>();
        }

        public void AddProp(GiftInfo info)
        {
            props.Add(info);
        }

        /// <summary>
        /// Returns default(GiftInfo) when the index is at or past the end of the list.
        /// </summary>
        public GiftInfo GetProp(int index)
        {
            if (index < props.Count)
                return props[index];
            return default(GiftInfo);
        }

        public void Dispose()
        {
            attribute.Dispose();
            props.Clear();
            attribute = null;
            props = null;
        }
    }

}
