using System.Collections.Generic;
using SelneRo.Fight.Enum;
using ZStart.Core;
using ZStart.Core.Enum;

/// <summary>
/// The effects of an actor kind in each of its states.
/// </summary>
public class ActionEffectModel : ZDataBase
{
    public PropType actorMain;
    public int actorSub;
    public Dictionary<FSMStateType, string> effects = new Dictionary<FSMStateType, string>();

    public void AddEffect(FSMStateType state, string effect)
    {
        effects[state] = effect;
    }
}
