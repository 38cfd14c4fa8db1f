using System;
using System.Collections.Generic;

namespace ZStart.Core.Model
{
    /// <summary>
    /// A skill template of the config and its levels.
    /// </summary>
    [Serializable]
    public class SkillModel : SkillAttributeModel
    {
        public List<SkillAttributeModel> attributes = new List<SkillAttributeModel>();

        public void AddAttribute(SkillAttributeModel model)
        {
            if (model != null) attributes.Add(model);
        }
    }
}
