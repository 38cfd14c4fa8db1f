using System;
using ZStart.Core.Enum;

namespace ZStart.Core.Model
{
    /// <summary>
    /// An item of the store: what it costs and what it gives.
    /// </summary>
    [Serializable]
    public class StoreItemInfo
    {
        public int id = 0;
        public string name = string.Empty;
        public string sprite = string.Empty;
        public long prop = 0;
        public AttributeType priceType = AttributeType.None;
        public int priceNumber = 0;
        public int priceOldNumber = 0;
        public AttributeType gainType = AttributeType.None;
        public int gainNumber = 0;

        /// <summary>
        /// The price of the next item when count have been bought (in a battle): each costs priceNumber
        /// more than the one before, so the first costs priceNumber.
        /// </summary>
        public int GetPrice(int count)
        {
            return priceNumber * (count + 1);
        }
    }
}
