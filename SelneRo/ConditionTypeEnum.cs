
/// <summary>
/// Condition kinds, numbered implicitly from None at 0 through VIP at 8.
/// </summary>
public enum ConditionTypeEnum
{
    None,
    HomeCity,
    BattleCount,
    Battle_Win,
    Battle_Failed,
    OwnNode_PVE,
    Strike_Back,
    Player_Invited,
    VIP,
}
