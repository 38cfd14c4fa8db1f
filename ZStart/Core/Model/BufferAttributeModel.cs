using System;
using ZStart.Core.Enum;

namespace ZStart.Core.Model
{
    /// <summary>
    /// A buffer that a skill puts on its target (or its user when affectSelf is set): what it needs
    /// and what it does. A skill is a buffer with more to it, so a skill goes wherever a buffer is
    /// asked for.
    /// </summary>
    [Serializable]
    public class BufferAttributeModel : ZDataBase
    {
        public SkillType type = SkillType.NormalAttack;
        public int grade = 0;
        public bool affectSelf = false;
        public long effects = 0;
        public AttributeModel relyAttribute = new AttributeModel();
        public AttributeModel actAttribute = new AttributeModel();

        public override void Copy(object data)
        {
            BufferAttributeModel model = data as BufferAttributeModel;
            if (model == null) return;
            base.Copy(model);
            type = model.type;
            grade = model.grade;
            affectSelf = model.affectSelf;
            effects = model.effects;
            relyAttribute.Copy(model.relyAttribute);
            actAttribute.Copy(model.actAttribute);
        }
    }
}
