using System.Collections.Generic;
using UnityEngine;
using SelneRo.Fight;
using SelneRo.Fight.Anim;
using SelneRo.Fight.Enum;
using SelneRo.Fight.Model;

/// <summary>
/// An army of the match-3 battle as an actor of the fight: its fighter is the army that the fight
/// proxy built for its uid, and its states run on the frame loop like any RoleAction's. Spawned it
/// sleeps; Play wakes it (Waken, then Idle) and Pause puts it back to sleep. RoleAction.Start takes
/// the actor's look from its own object, so the look sits beside it.
/// </summary>
[RequireComponent(typeof(GameBaseAnim))]
public class ArmyBehaviour : RoleAction
{
    /// <summary>
    /// The army's model; null before Spawn finds it. It stays after Dispose until the next Spawn, as
    /// the last shots of a finished battle still land on it.
    /// </summary>
    public FightActorModel data
    {
        get { return fighter; }
    }

    /// <summary>
    /// Takes the army of that uid from the team's side of the fight proxy and falls asleep, as a
    /// spawned actor does.
    /// </summary>
    public void Spawn(string uid, TeamType team)
    {
        FightProxy proxy = GameSession.Instance.fightProxy;
        FightPlayerModel player = team == TeamType.Red ? proxy.redPlayer : proxy.bluePlayer;
        fighter = player.GetArmy(uid);
        isSpawn = true;
        TryGotoState(FSMStateType.Sleep, new ActorStateInfo());
    }

    /// <summary>
    /// Wakes a sleeping army; an army that is awake already is left as it is.
    /// </summary>
    public void Play()
    {
        if (currentState.state == FSMStateType.Sleep)
        {
            TryGotoState(FSMStateType.Waken);
        }
    }

    public void Pause()
    {
        TryGotoState(FSMStateType.Sleep);
    }

    /// <summary>
    /// Rounds pass for the army: each of its skills comes that many rounds nearer its turn (the
    /// countdown that FightActorModel.GetMayUseSkills reads), down to zero.
    /// </summary>
    public void UpdateRound(int round)
    {
        List<FightSkillModel> skills = fighter.skills;
        for (int i = 0; i < skills.Count; i++)
        {
            AbilityModel ability = skills[i].ability;
            if (ability != null)
            {
                ability.countdown = Mathf.Max(0, ability.countdown - round);
            }
        }
    }

    /// <summary>
    /// A hit of the fight takes the damage off the army's HP.
    /// </summary>
    public override bool UpdateHealth(AttackStateEnum state, int damage, bool byhero)
    {
        fighter.UpdateHP(-damage);
        return isDead;
    }

    /// <summary>
    /// The army is a part of its panel, so it is not destroyed: it sleeps until the next Spawn.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        TryGotoState(FSMStateType.Sleep);
        isSpawn = false;
    }
}
