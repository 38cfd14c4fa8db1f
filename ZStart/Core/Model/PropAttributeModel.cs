using System;

namespace ZStart.Core.Model
{
    /// <summary>
    /// The config data of a prop at one level: its effects, the skills it brings and what it
    /// relies on.
    /// </summary>
    [Serializable]
    public class PropAttributeModel : PropBaseModel
    {
        public long effects = 0;
        public int maxCounter = 0;
        public long[] bornSkills = new long[0];
        public string relyMessage = string.Empty;

        public override void Copy(object data)
        {
            base.Copy(data);
            PropAttributeModel model = data as PropAttributeModel;
            if (model == null) return;
            effects = model.effects;
            maxCounter = model.maxCounter;
            bornSkills = model.bornSkills;
            relyMessage = model.relyMessage;
        }

        public PropAttributeModel Clone()
        {
            PropAttributeModel model = new PropAttributeModel();
            model.Copy(this);
            return model;
        }
    }
}
