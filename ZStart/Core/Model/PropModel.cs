using System;
using System.Collections.Generic;

namespace ZStart.Core.Model
{
    /// <summary>
    /// A prop template of the config and its levels.
    /// </summary>
    [Serializable]
    public class PropModel : PropAttributeModel
    {
        private readonly List<PropAttributeModel> advanced = new List<PropAttributeModel>();

        public void AddAttribute(PropAttributeModel model)
        {
            if (model != null) advanced.Add(model);
        }

        public PropAttributeModel GetAttributeByID(long id)
        {
            for (int i = 0; i < advanced.Count; i++)
            {
                if (advanced[i].ID == id) return advanced[i];
            }
            return null;
        }

        /// <summary>
        /// The level of that grade, or null.
        /// </summary>
        public PropAttributeModel GetAdvancedAttribute(int grade)
        {
            for (int i = 0; i < advanced.Count; i++)
            {
                if (advanced[i].attribute.grade == grade) return advanced[i];
            }
            return null;
        }
    }
}
