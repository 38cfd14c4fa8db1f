/*
 * Block state with a remaining number, a pop flag, an attribute type and effect and skill models;
 * PopNumber subtracts from the number and Dispose resets every field.
 */
using System;
using ZStart.Core;
using ZStart.Core.Enum;
using ZStart.Core.Model;
using SelneRo.Fight.Model;

[Serializable]
public class PopBlockModel : ZDataBase
{
    public long number;
    public bool isPop;
    public AttributeType type;

    public AbilityEffectModel effect;
    public SkillAttributeModel skill;

    public PopBlockModel()
    {

    }

    /// <summary>
    /// Subtracts and clamps at 0, so popping 5 from 3 leaves 0.
    /// </summary>
    public void PopNumber(long num)
    {
        number -= num;
        if (number < 0)
        {
            number = 0;
        }
    }

    public override void Dispose()
    {
        number = 0;
        type = 0;
        this.effect = null;
        this.skill = null;
        this.isPop = false;
    }
}
