/*
 * Holds one level of a skill, built on the buffer fields it inherits, and copies itself field by
 * field. Copy checks the source's type first, then lets the buffer and base copies fill the shared
 * fields before it takes the skill's own, so a source of any other type changes nothing.
 */
using System;
using System.Collections.Generic;
using ZStart.Core.Enum;

namespace ZStart.Core.Model
{
    /// <summary>
    /// A skill at one level: what it needs and what it does when used (as a buffer has), what it
    /// gives while held, and its buffers.
    /// </summary>
    [Serializable]
    public class SkillAttributeModel : BufferAttributeModel
    {
        public int templet = 0;
        public string description = string.Empty;
        public string spritePath = string.Empty;
        public string assetPath = string.Empty;
        public PropColorType color = PropColorType.WHITE;
        public AbilityRangeType rangeType = AbilityRangeType.None;
        public AbilityOwnType ownType = AbilityOwnType.None;
        public AbilityTriggerType trigger = AbilityTriggerType.Normal;
        public int priority = 0;
        public int fireCounter = 0;
        public int fireSegments = 0;
        public int upTime = 0;
        public int upExp = 0;
        public int score = 0;
        public bool isUsed = false;
        public AttributeModel passAttribute = new AttributeModel();
        public List<BufferAttributeModel> buffers = new List<BufferAttributeModel>();

        /// <summary>
        /// A null buffer is skipped, so buffers added here are never null.
        /// </summary>
        public void AddBuffer(BufferAttributeModel buffer)
        {
            if (buffer != null) buffers.Add(buffer);
        }

        /// <summary>
        /// The base value of a type in what the skill does when used.
        /// </summary>
        public float GetAttribute(AttributeType type)
        {
            // Reads actAttribute, the values for when the skill is used; passAttribute, what the
            // skill gives while held, is not consulted.
            return actAttribute.GetBasic(type);
        }

        public override void Copy(object data)
        {
            SkillAttributeModel model = data as SkillAttributeModel;
            // A plain BufferAttributeModel or any other type leaves this model untouched, base
            // fields included.
            if (model == null) return;
            base.Copy(model);
            templet = model.templet;
            description = model.description;
            spritePath = model.spritePath;
            assetPath = model.assetPath;
            color = model.color;
            rangeType = model.rangeType;
            ownType = model.ownType;
            trigger = model.trigger;
            priority = model.priority;
            fireCounter = model.fireCounter;
            fireSegments = model.fireSegments;
            upTime = model.upTime;
            upExp = model.upExp;
            score = model.score;
            isUsed = model.isUsed;
            // Copies into this model's own passAttribute object instead of sharing the source's,
            // as base.Copy does for relyAttribute and actAttribute.
            passAttribute.Copy(model.passAttribute);
            // A new list holding the same buffer objects: adding or removing buffers on one model
            // leaves the other's list alone, but editing a buffer shows in both.
            buffers = new List<BufferAttributeModel>(model.buffers);
        }
    }
}
