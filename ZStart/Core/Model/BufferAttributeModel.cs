using System;

namespace ZStart.Core.Model
{
    /// <summary>
    /// A buffer that a skill puts on its target (or its user when affectSelf is set).
    /// </summary>
    [Serializable]
    public class BufferAttributeModel : SkillAttributeModel
    {
    }
}
