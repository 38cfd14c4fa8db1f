using System;

namespace ZStart.Core.Model
{
    /// <summary>
    /// An NPC at one age: its attributes, what can be robbed from it, its skills and the battle
    /// level it fights on.
    /// </summary>
    [Serializable]
    public class NPCAttributeModel : ZDataBase
    {
        public int templet = 0;
        public int grade = 0;
        public int level = 0;
        public long[] skills = new long[0];
        public AttributeModel attribute = new AttributeModel();
        public AttributeModel robAttribute = new AttributeModel();
    }
}
