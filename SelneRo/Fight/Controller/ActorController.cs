namespace SelneRo.Fight.Controller
{
    using System.Collections.Generic;
    using UnityEngine;
    using UnityEngine.Events;
    using UnityEngine.EventSystems;
    using ZStart.Core;
    using ZStart.Core.Controller;
    using ZStart.Core.Enum;
    using ZStart.Core.Util;
    using SelneRo.Fight.Util;
    using SelneRo.Fight.Enum;
    using SelneRo.Fight.Manager;
    using SelneRo.Fight.Controller;
    using SelneRo.Fight.Model;

    /// <summary>
    /// Keeps every spawned combatant in one of two lists: sleepList from spawn until woken,
    /// bornList from waking until destroyed. The query methods below read bornList only, so
    /// sleeping actors are invisible to them.
    /// </summary>
    public class ActorController : ZBehaviourBase
    {
        /// <summary>
        /// Set by the most recent Awake; a second instance in the scene replaces the first.
        /// </summary>
        private static ActorController _instance = null;
        public static ActorController Instance
        {
            get { return ActorController._instance; }
        }

        [System.Serializable]
        public struct TeamColorInfo
        {
            public TeamType team;
            public Color color;
            /// <summary>
            /// Marks a colour as taken so each Fighter or Leader of a team gets a distinct colour;
            /// DestroyAll clears the flags.
            /// </summary>
            public bool used;
        }

        public TeamColorInfo[] colors;

        public Transform actorRoot;
        public Transform effectRoot;
        public List<PropSpawnModel> bornList;
        public List<PropSpawnModel> spawnList;
        // 沉睡list
        public List<PropSpawnModel> sleepList;

        public bool isWakeUp = false;
        public float wakeInterval = 0.1f;
        public float wakeCounter = 0f;

        public Color[] hpColors;

        protected ActorController() { }

        void Awake()
        {
            ActorController._instance = this;

            this.bornList = new List<PropSpawnModel>();
            this.spawnList = new List<PropSpawnModel>();
            this.sleepList = new List<PropSpawnModel>();

            // Listeners are registered against this GameObject, so the notify manager can tie them
            // to its lifetime.
            ActionNotifyManager<object>.AddListener(ActionNoticeType.OnActorsSpawn, this.gameObject, Action_SpawnActors);
            ActionNotifyManager<object>.AddListener(ActionNoticeType.OnActorDestroy, this.gameObject, Action_DestroyActor);
            ActionNotifyManager<object>.AddListener(ActionNoticeType.OnActorsActive, this.gameObject, Action_ActiveActors);
        }
		
		private void Action_SpawnActors(object data)
		{
            // The OnActorsSpawn payload must be a PropSpawnModel array; any other type throws an
            // InvalidCastException here.
            PropSpawnModel[] spawns = (PropSpawnModel[])data;
            this.SpawnActors(spawns);
		}

        private void Action_DestroyActor(object data)
        {
            // A null payload means destroy every actor; a non-RoleAction payload becomes null and
            // DestroyActor ignores it.
            if (data == null)
                this.DestroyAll();
            else
            {
                RoleAction actor = data as RoleAction;
                this.DestroyActor(actor);
            }
        }

        private void Action_ActiveActors(object data)
        {
            this.ActiveActors();
        }

        /// <summary>
        /// Scans bornList, not sleepList, so it finds only actors already moved over that went back
        /// to the Sleep state.
        /// </summary>
        private List<RoleAction> GetSleepActors()
        {
            List<RoleAction> sleeps = new List<RoleAction>();
            for (int i = 0; i < this.bornList.Count; i++)
            {
                RoleAction child = this.bornList[i].actor;
                if (child.currentState.state == FSMStateType.Sleep)
                {
                    sleeps.Add(child);
                }
            }
            return sleeps;
        }

        private void ActiveFirstActor()
        {
            // Throws if sleepList is empty; callers must check the count first.
            PropSpawnModel child = this.sleepList[0];
            child.actor.TryGotoState(FSMStateType.Waken);
            this.bornList.Add(child);
            this.sleepList.RemoveAt(0);
            // Re-sorting after each wake keeps the Fighters' action order in step with the new
            // roster.
            this.SortHeros();
        }

        private void ActiveActors()
        {
            for (int i = 0; i < this.sleepList.Count; i++)
            {
                PropSpawnModel child = this.sleepList[i];
                child.actor.TryGotoState(FSMStateType.Waken);
                this.bornList.Add(child);
            }
            // Cleared after the loop instead of removed inside it, so the index stays valid while
            // iterating.
            this.sleepList.Clear();
            this.SortHeros();
        }

        public RoleAction ActiveActor(string uid)
        {
            PropSpawnModel info = null;
            RoleAction result = null;
            // Only the first sleeping entry with a matching UID is woken. Returns null if none
            // matches or if the actor is already awake.
            for (int i = 0; i < this.sleepList.Count; i++)
            {
                info = this.sleepList[i];
                if (info.UID == uid)
                {
                    result = info.actor;
                    info.actor.TryGotoState(FSMStateType.Waken);
                    this.bornList.Add(info);
                    // Safe to remove inside the loop because the break follows at once.
                    this.sleepList.RemoveAt(i);
                    break;
                }
            }
            return result;
        }

        public void ActiveActors(float delayTime)
        {
            this.isWakeUp = true;
            // Sets the wake flag and interval, then still wakes every sleeper at once.
            this.wakeInterval = delayTime;
            this.ActiveActors();
        }

        /// <summary>
        /// Affects only actors already in bornList that are back in Sleep; actors still in
        /// sleepList are left alone.
        /// </summary>
        public void ActiveActors(TeamType team)
        {
            for (int i = 0; i < this.bornList.Count; i++)
            {
                RoleAction child = this.bornList[i].actor;
                if (child.fighter.team == team && child.currentState.state == FSMStateType.Sleep)
                {
                    child.TryGotoState(FSMStateType.Waken);
                }
            }
        }

        #region spawn
        public void SpawnActors(PropSpawnModel[] spawns)
        {
            if (spawns == null || spawns.Length < 1) return;

            for (int i = 0; i < spawns.Length; i++)
            {
                this.SpwanActor(spawns[i]);
            }
        }

        /// <summary>
        /// Hands out the first unused colour for the team. When none is left, every further actor
        /// of that team gets white.
        /// </summary>
        private Color GetColor(TeamType team)
        {
            for (int i = 0; i < this.colors.Length; i++)
            {
                if (!this.colors[i].used && this.colors[i].team == team)
                {
                    this.colors[i].used = true;
                    return this.colors[i].color;
                }
            }
            return Color.white;
        }

        private void SpwanActor(PropSpawnModel info)
        {
            if (info == null) return;

            Transform parent = info.parent == null ? this.actorRoot : info.parent;
            RoleAction actor = ZAssetController.Instance.ActivateAsset<RoleAction>(info.asset, parent);
            actor.mTransform.position = info.position;
            Color color = Color.white;
            // Only Fighters and Leaders take a team colour; every other role stays white.
            if (info.role == RoleType.Fighter || info.role == RoleType.Leader)
                color = this.GetColor(info.team);
            actor.Spawn(info.UID, info.team, color);
            info.actor = actor;
            info.target = actor.mTransform;
            // New actors start asleep and stay out of all queries until woken.
            this.sleepList.Add(info);
        }

        public RoleAction SpwanAndActive(PropSpawnModel info, bool manager)
        {
            if (info == null) return null;

            Transform parent = info.parent == null ? this.actorRoot : info.parent;
            RoleAction actor = ZAssetController.Instance.ActivateAsset<RoleAction>(info.asset, parent);
            actor.mTransform.position = info.position;
            Color color = Color.white;
            if (info.role == RoleType.Fighter || info.role == RoleType.Leader)
                color = this.GetColor(info.team);
            actor.Spawn(info.UID, info.team, color);
            // Woken at once, so it skips sleepList. With manager false it is never tracked here,
            // and DestroyAll will not dispose of it.
            actor.TryGotoState(FSMStateType.Waken);

            if (manager)
            {
                info.actor = actor;
                info.target = actor.mTransform;
                this.bornList.Add(info);
            }
            return actor;

        }
        #endregion

        #region destroy
        public void DestroyActor(RoleAction actor)
        {
            if (actor == null) return;

            for (int i = 0; i < this.bornList.Count; i++)
            {
                if (this.bornList[i].actor == actor)
                {
                    // Dispose comes first because the entry owns the actor; RemoveAt then drops
                    // the tracking.
                    this.bornList[i].Dispose();
                    this.bornList.RemoveAt(i);
                    return;
                }
            }
        }

        public void DestroyAll()
        {
            for (int i = 0; i < this.bornList.Count; i++)
            {
                this.bornList[i].Dispose();
            }
            for (int i = 0; i < this.sleepList.Count; i++)
            {
                this.sleepList[i].Dispose();
            }

            // Frees the team colours so the next fight can hand them out again.
            for (int i = 0; i < this.colors.Length; i++)
            {
                this.colors[i].used = false;
            }

            this.bornList.Clear();
            this.isWakeUp = false;
            this.sleepList.Clear();
            this.spawnList.Clear();
        }
        #endregion

        #region get
        public RoleAction[] GetWakeUpActors()
        {
            List<RoleAction> actors = new List<RoleAction>();
            for (int i = 0; i < this.bornList.Count; i++)
            {
                PropSpawnModel info = this.bornList[i];
                if (info.actor.currentState.state != FSMStateType.Sleep)
                {
                    actors.Add(info.actor);
                }
            }
            return actors.ToArray();
        }

        public RoleAction[] GetAllActors()
        {
            RoleAction[] actors = new RoleAction[this.bornList.Count];
            for (int i = 0; i < this.bornList.Count; i++)
            {
                actors[i] = this.bornList[i].actor;
            }
            return actors;
        }

        public RoleAction GetActor(string uid)
        {
            for (int i = 0; i < this.bornList.Count; i++)
            {
                if (this.bornList[i].UID == uid)
                    return this.bornList[i].actor;
            }
            return null;
        }

        /// <summary>
        /// Picks number actors at random with repeats, so the same actor can appear more than once.
        /// Returns null, not an empty array, when nothing matches. Skips actors already marked
        /// simulateDead.
        /// </summary>
        public RoleAction[] GetActors(TeamType team, int number, params RoleType[] types)
        {
            List<RoleAction> temp = new List<RoleAction>();
            for (int i = 0; i < this.bornList.Count; i++)
            {
                if (this.bornList[i].team == team && types.HasElement(this.bornList[i].actor.fighter.roleType) && !this.bornList[i].actor.fighter.simulateDead)
                {
                    temp.Add(this.bornList[i].actor);
                }
            }
            // Callers must handle null here.
            if (temp.Count == 0) return null;

            RoleAction[] actors = new RoleAction[number];
            for (int i = 0; i < number; i++)
            {
                int index = UnityEngine.Random.Range(0, temp.Count);
                actors[i] = temp[index];
            }

            return actors;
        }

        public RoleAction[] GetActors(TeamType team, params RoleType[] types)
        {
            List<RoleAction> actors = new List<RoleAction>();
            for (int i = 0; i < this.bornList.Count; i++)
            {
                if (this.bornList[i].actor.fighter.team == team && types.HasElement(this.bornList[i].actor.fighter.roleType))
                {
                    actors.Add(this.bornList[i].actor);
                }
            }
            return actors.ToArray();
        }

        /// <summary>
        /// Returns at most count actors of the team, in bornList order.
        /// </summary>
        public RoleAction[] GetActors(TeamType team, int count)
        {
            List<RoleAction> actors = new List<RoleAction>();
            int index = 0;

            for (int i = 0; i < this.bornList.Count; i++)
            {
                if (this.bornList[i].actor.fighter.team == team)
                {
                    index++;
                    actors.Add(this.bornList[i].actor);
                    if (index >= count)
                        break;
                }
            }

            return actors.ToArray();
        }

        public RoleAction[] GetActors(TeamType team)
        {
            List<RoleAction> actors = new List<RoleAction>();
            for (int i = 0; i < this.bornList.Count; i++)
            {
                if (this.bornList[i].actor.fighter.team == team)
                    actors.Add(this.bornList[i].actor);
            }
            return actors.ToArray();
        }

        public RoleAction[] GetActors(params RoleType[] types)
        {
            List<RoleAction> actors = new List<RoleAction>();
            for (int i = 0; i < this.bornList.Count; i++)
            {
                // Matches on the role stored in the spawn entry, unlike the overloads above, which
                // read fighter.roleType.
                if (types.HasElement(this.bornList[i].role))
                    actors.Add(this.bornList[i].actor);
            }
            return actors.ToArray();
        }


        /// <summary>
        /// 获取周围相应信息actors
        /// </summary>
        public RoleAction[] GetAroundActors(RoleAction self, TeamType team, int dist, int number)
        {
            // GetActors can return null, which is treated as no picks. Duplicate picks are added
            // more than once.
            RoleAction[] npcs = this.GetActors(team, number, new RoleType[] { RoleType.Fighter, default(RoleType) });
            if (npcs == null) npcs = new RoleAction[0];
            List<RoleAction> childs = new List<RoleAction>();
            childs.AddRange(npcs);

            for (int j = 0; j < npcs.Length; j++)
            {
                // Adds NPCs within dist of each picked actor, once each.
                List<RoleAction> temps = this.GetAroundActors(npcs[j], team, RoleType.Npc, dist);
                for (int i = 0; i < temps.Count; i++)
                {
                    if (!childs.HasElement(temps[i]))
                        childs.Add(temps[i]);
                }
            }

            List<RoleAction> temps2 = this.GetAroundActors(self, team, RoleType.Npc, dist);
            for (int i = 0; i < temps2.Count; i++)
            {
                if (!childs.HasElement(temps2[i]))
                    childs.Add(temps2[i]);
            }

            return childs.ToArray();
        }

        public List<RoleAction> GetAroundActors(RoleAction role, TeamType team, RoleType type, int dist)
        {
            RoleAction[] actors = this.GetActors(team, type);

            List<RoleAction> child = new List<RoleAction>();
            for (int i = 0; i < actors.Length; i++)
            {
                // Compares local positions, so both actors must share a parent space. The int dist
                // converts to float.
                if (Vector2.Distance(actors[i].mTransform.localPosition, role.mTransform.localPosition) <= dist)
                {
                    child.Add(actors[i]);
                }
            }
            return child;
        }

        /// <summary>
        /// Auto-resolves the fight using TryAttack results. The attack order is fixed by one speed
        /// sort, and actors marked simulateDead are dropped at the end of each round.
        /// </summary>
        public List<AttackSettleInfo> SortActors(out TeamType winTeam)
        {
            List<AttackSettleInfo> settles = new List<AttackSettleInfo>();
            List<RoleAction> childs = new List<RoleAction>();
            for (int i = 0; i < this.bornList.Count; i++)
            {
                if (this.bornList[i].actor == null)
                {
                    ZLog.Warning("SortActors::can not find actor!!!!");
                    continue;
                }
                childs.Add(this.bornList[i].actor);
            }
            // After more than 30 rounds (31 in all) with no winner, Blue is declared the winner.
            int timeout = 30;

            winTeam = TeamType.None;

            AlgorithmUtil.SortBySpeed(childs);
            int round = 0;
            List<RoleAction> temps = new List<RoleAction>();
            while (winTeam == TeamType.None)
            {
                if (round > timeout)
                {
                    winTeam = TeamType.Blue;
                    break;
                }

                // Length is read once, so actors removed this round still take their turn until
                // the round ends.
                int len = childs.Count;
                round++;
                for (int i = 0; i < len; i++)
                {
                    AttackSettleInfo settle = childs[i].TryAttack();
                    // A settle with no attacker is taken to mean no valid target, so the winner is
                    // checked at once.
                    if (settle.attacker != null)
                    {
                        for (int j = 0; j < settle.targets.Length; j++)
                        {
                            if (settle.targets[j].fighter.simulateDead)
                            {
                                temps.Add(settle.targets[j]);
                            }
                        }
                        settle.round = round;
                        settles.Add(settle);
                    }
                    else
                    {
                        winTeam = this.GetWinTeam(childs);
                        Debug.Break();
                    }
                }
                for (int i = 0; i < temps.Count; i++)
                {
                    childs.Remove(temps[i]);
                }
                temps.Clear();

                // This overwrites any winner found inside the round, so the round's removals
                // decide the result.
                winTeam = this.GetWinTeam(childs);
            }

            return settles;
        }

        /// <summary>
        /// Checks Red first, so when both teams are empty the result is Blue.
        /// </summary>
        public TeamType GetWinTeam(List<RoleAction> actors)
        {
            int blue = 0;
            int red = 0;
            for (int i = 0; i < actors.Count; i++)
            {
                if (actors[i].fighter.team == TeamType.Blue)
                    blue++;
                if (actors[i].fighter.team == TeamType.Red)
                    red++;
            }

            if (red == 0) return TeamType.Blue;
            if (blue == 0) return TeamType.Red;
            return TeamType.None;
        }

        public void SortHeros()
        {
            List<RoleAction> childs = new List<RoleAction>();

            for (int i = 0; i < this.bornList.Count; i++)
            {
                if (this.bornList[i].role == RoleType.Fighter)
                {
                    childs.Add(this.bornList[i].actor);
                }
            }

            AlgorithmUtil.SortBySpeed(childs);
            int count = childs.Count;
            for (int i = 0; i < count; i++)
            {
                // In speed order, slowest first, each gets a smaller share: with 3 Fighters 1, 2/3, 1/3.
                childs[i].RestAction((float)(count - i) / count);
            }
        }

        /// <summary>
        /// Alternates Soldiers by team, Red first and then Blue, each in speed order. When one side
        /// runs out, the rest of the other side follow in order.
        /// </summary>
        public List<RoleAction> GetSortArmys()
        {
            List<RoleAction> blues = new List<RoleAction>();
            List<RoleAction> reds = new List<RoleAction>();

            for (int i = 0; i < this.bornList.Count; i++)
            {
                if (this.bornList[i].actor.fighter.roleType == RoleType.Solider)
                {
                    if (this.bornList[i].actor.fighter.team == TeamType.Blue)
                    {
                        blues.Add(this.bornList[i].actor);
                    }
                    else
                    {
                        reds.Add(this.bornList[i].actor);
                    }
                }
            }

            AlgorithmUtil.SortBySpeed(blues);
            AlgorithmUtil.SortBySpeed(reds);

            List<RoleAction> temps = new List<RoleAction>();
            int num = Mathf.Max(reds.Count, blues.Count);
            int ib = 0, ir = 0;
            for (int i = 0; i < num; i++)
            {
                if (ir < reds.Count)
                {
                    temps.Add(reds[ir++]);
                }

                if (ib < blues.Count)
                {
                    temps.Add(blues[ib++]);
                }
            }

            return temps;
        }

        #endregion

        /// <summary>
        /// Counts every tracked actor, whatever its state; bornList holds only woken actors.
        /// </summary>
        public bool HasAliveActor(TeamType team, RoleType type)
        {
            for (int i = 0; i < this.bornList.Count; i++)
            {
                if (this.bornList[i].actor.fighter.roleType == type && this.bornList[i].team == team)
                {
                    return true;
                }
            }
            return false;
        }

        public bool HasAliveActor(TeamType team)
        {
            for (int i = 0; i < this.bornList.Count; i++)
            {
                if (this.bornList[i].team == team)
                {
                    return true;
                }
            }
            return false;
        }
        #region logic 
        /// <summary>
        /// Every actor not on the winning team, including neutral ones, is sent to Dead.
        /// </summary>
        public void FightOver(TeamType winTeam)
        {

            for (int i = 0; i < this.bornList.Count; i++)
            {
                if (this.bornList[i].team == winTeam)
                {
                    this.bornList[i].actor.TryGotoState(FSMStateType.Victory);
                }
                else
                    this.bornList[i].actor.TryGotoState(FSMStateType.Dead);
            }
        }
        #endregion

    }
}
