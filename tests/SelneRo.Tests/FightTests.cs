using System.Collections.Generic;
using SelneRo.Fight;
using SelneRo.Fight.Ability;
using SelneRo.Fight.Anim;
using SelneRo.Fight.Controller;
using SelneRo.Fight.Enum;
using SelneRo.Fight.Item;
using SelneRo.Fight.Manager;
using SelneRo.Fight.Model;
using SelneRo.Fight.Util;
using SelneRo.IO.Model;
using UnityEngine;
using Xunit;
using ZStart.Core.Enum;
using ZStart.Core.Model;

namespace SelneRo.Tests
{
    /// <summary>The battle simulation of 002 on the frame loop.</summary>
    public class FightTests
    {
        /// <summary>
        /// An actor as the game's own subclass makes it: its model takes the damage, and it starts
        /// from the empty state that its prefab holds.
        /// </summary>
        private class Fighter : RoleAction
        {
            protected override void Awake()
            {
                _currentState = new FSMStateBase();
                base.Awake();
            }

            public override bool UpdateHealth(AttackStateEnum state, int damage, bool byhero)
            {
                fighter.UpdateHP(-damage);
                return isDead;
            }
        }

        private class Node : IPathNode<Node>
        {
            public bool Invalid { get; set; }
            public List<Node> Connections { get; } = new List<Node>();
            public Vector3 Position { get; set; }
        }

        private static Fighter Actor(string uid, TeamType team, int hp)
        {
            GameObject go = new GameObject(uid);
            go.AddComponent<Animator>();
            go.AddComponent<GameBaseAnim>();
            Fighter actor = go.AddComponent<Fighter>();
            actor.abilityOwner = go.transform;
            actor.fighter = new FightActorModel { UID = uid, team = team };
            actor.fighter.SetHP(hp);
            return actor;
        }

        /// <summary>An ability from the attacker that hits the target for the damage.</summary>
        private static AbilityModel Hit(RoleAction attacker, RoleAction target, int damage)
        {
            AbilityModel hit = new AbilityModel { ID = 5, UID = "hit", ownActor = attacker, hitTargets = new[] { target } };
            hit.attackInfo.AddInfo(new AttackTipInfo { uid = target.fighter.UID, offset = damage });
            return hit;
        }

        private static void Destroy(params Component[] components)
        {
            foreach (Component c in components) Object.Destroy(c.gameObject);
            FrameLoop.Advance(0.02f);
        }

        [Fact]
        public void DamageOfTheBattleNeedsASkillAndGrowsWithTheCombo()
        {
            AttributeModel attacker = new AttributeModel();
            BufferAttributeModel skill = new BufferAttributeModel();
            skill.actAttribute.AddInfo(AttributeType.Attack, 150);
            BufferAttributeModel addSkill = new BufferAttributeModel();
            addSkill.actAttribute.AddInfo(AttributeType.Attack, 50);

            Assert.Equal(1, AlgorithmUtil.CalculateDamage(attacker, 200, 100, null, null, 0, 0, 2, 0));
            // (200 * 150% - 100) * 1.2^2
            Assert.Equal(288, AlgorithmUtil.CalculateDamage(attacker, 200, 100, skill, null, 0, 0, 2, 0));
            Assert.Equal(300, AlgorithmUtil.CalculateDamage(attacker, 200, 100, skill, addSkill, 0, 0, 0, 0));
            Assert.Equal(1, AlgorithmUtil.CalculateDamage(attacker, 50, 100, skill, null, 0, 0, 0, 0));
            Assert.Equal(0, AlgorithmUtil.CalculateDamage(null, 200, 100, skill, null, 0, 0, 0, 0));
        }

        /// <summary>A percent of 10 in an actor's own attributes adds 10% to what its props give.</summary>
        [Fact]
        public void AnActorsPercentAddsThatPercentOfItsAttribute()
        {
            AttributeModel life = new AttributeModel();
            life.AddInfo(AttributeType.HP, 0, 10, 0, 0);
            RaceInfo race = new RaceInfo();
            race.AddLifeInfo(life);
            ActorModel actor = new ActorModel();
            actor.SetRaceConvert(race, new ConvertAttributeInfo());
            actor.UpdateBasicAttributes();
            PropBaseModel sword = new PropBaseModel { UID = "sword" };
            sword.attribute.AddInfo(AttributeType.HP, 200);
            actor.AddProp(sword);
            actor.UpdatePropAttributes();
            Assert.Equal(220, actor.GetFinalAttribute(AttributeType.HP));
        }

        [Fact]
        public void AnActorGoesFromIdleToAttackAndItsTargetIsHurtThenDies()
        {
            AbilityController abilities = new GameObject("abilities").AddComponent<AbilityController>();
            Fighter red = Actor("red", TeamType.Red, 100);
            Fighter blue = Actor("blue", TeamType.Blue, 30);
            List<object> injured = new List<object>(), died = new List<object>();
            ActionNotifyManager<object>.AddListener(ActionNoticeType.OnFighterInjured, abilities.gameObject, injured.Add);
            ActionNotifyManager<object>.AddListener(ActionNoticeType.OnFighterDie, abilities.gameObject, died.Add);
            FrameLoop.Advance(0.02f);
            red.TryGotoState(FSMStateType.Idle, new ActorStateInfo());
            blue.TryGotoState(FSMStateType.Idle, new ActorStateInfo());

            red.TryGotoState(FSMStateType.Attack, new ActorStateInfo { attackAbility = Hit(red, blue, 20) });
            Assert.Equal(FSMStateType.Attack, red.currentState.state);
            FrameLoop.Advance(0.2f);
            Assert.Equal(10, blue.fighter.HP);
            Assert.Equal(new object[] { blue }, injured);
            Assert.Equal(FSMStateType.Idle, blue.currentState.state);
            FrameLoop.Advance(0.5f);
            Assert.Equal(FSMStateType.Idle, red.currentState.state);

            red.TryGotoState(FSMStateType.Attack, new ActorStateInfo { attackAbility = Hit(red, blue, 20) });
            FrameLoop.Advance(0.2f);
            Assert.Equal(0, blue.fighter.HP);
            Assert.Equal(FSMStateType.Dead, blue.currentState.state);
            Assert.Equal(new object[] { blue }, died);
            Assert.Single(injured);
            Destroy(abilities, red, blue);
        }

        [Fact]
        public void ATriggeredAbilityHitsItsTargetAndCoolsDownUntilItEnds()
        {
            AbilityController abilities = new GameObject("abilities").AddComponent<AbilityController>();
            GameObject template = new GameObject("attack");
            template.AddComponent<BaseAttackAbility>().lifeTime = 1f;
            abilities.templateList = new List<AbilityTemplateInfo> { new AbilityTemplateInfo { type = AbilityType.StateBuffer, prefab = template.transform } };
            Fighter red = Actor("red", TeamType.Red, 100);
            Fighter blue = Actor("blue", TeamType.Blue, 30);
            FrameLoop.Advance(0.02f);
            blue.TryGotoState(FSMStateType.Idle, new ActorStateInfo());

            AbilityModel none = Hit(red, blue, 20);
            none.effectInfo = new AbilityEffectModel();
            Assert.Null(red.TriggerAbility(none));
            Assert.Equal(30, blue.fighter.HP);

            AbilityModel hit = Hit(red, blue, 20);
            hit.effectInfo = new AbilityEffectModel { abilityType = AbilityType.StateBuffer };
            GameBaseAbility ability = red.TriggerAbility(hit);
            Assert.IsType<BaseAttackAbility>(ability);
            Assert.Equal(red.transform, ability.transform.parent);
            Assert.Equal(10, blue.fighter.HP);
            Assert.True(abilities.IsCoolDowning(red.abilityOwner, "hit"));

            FrameLoop.Advance(0.5f);
            Assert.Same(ability, abilities.GetAliveAbility(red.abilityOwner, AbilityType.StateBuffer));
            FrameLoop.Advance(0.6f);
            Assert.False(abilities.IsCoolDowning(red.abilityOwner, "hit"));
            Assert.Null(abilities.GetAliveAbility(red.abilityOwner, AbilityType.StateBuffer));
            Assert.True(ability == null);
            Destroy(abilities, template.transform, red, blue);
        }

        [Fact]
        public void ADropItemWaitsThenFliesToItsActorAndIsPickedUp()
        {
            DropItemController drops = new GameObject("drops").AddComponent<DropItemController>();
            Fighter picker = Actor("picker", TeamType.Red, 10);
            FrameLoop.Advance(0.02f);
            drops.Spawn(new PropSpawnModel { ID = 7, position = new Vector3(1f, 0f, 0f), actor = picker });
            Transform item = drops.items[0].target;
            Assert.Equal(new Vector3(1f, 0f, 0f), item.position);

            FrameLoop.Advance(1.9f);
            Assert.Single(drops.items);
            Assert.Equal(new Vector3(1f, 0f, 0f), item.position);
            FrameLoop.Advance(0.2f);
            Assert.Empty(drops.items);
            Assert.True(item.gameObject.activeSelf);
            Assert.True(item.position.x < 1f);
            FrameLoop.Advance(1f);
            Assert.False(item.gameObject.activeSelf);
            Assert.True(item.position.magnitude <= 0.2f);
            Destroy(drops, item, picker);
        }

        [Fact]
        public void APathGoesRoundABlockedNodeAndNoneReachesAWalledGoal()
        {
            Node[,] grid = new Node[3, 3];
            for (int x = 0; x < 3; x++)
                for (int y = 0; y < 3; y++) grid[x, y] = new Node { Position = new Vector3(x, y, 0f) };
            for (int x = 0; x < 3; x++)
                for (int y = 0; y < 3; y++)
                {
                    if (x > 0) { grid[x, y].Connections.Add(grid[x - 1, y]); grid[x - 1, y].Connections.Add(grid[x, y]); }
                    if (y > 0) { grid[x, y].Connections.Add(grid[x, y - 1]); grid[x, y - 1].Connections.Add(grid[x, y]); }
                }
            grid[1, 1].Invalid = true;

            List<Node> path = AStarUtil.Calculate(grid[0, 1], grid[2, 1]);
            Assert.Equal(5, path.Count);
            Assert.Same(grid[0, 1], path[0]);
            Assert.Same(grid[2, 1], path[4]);
            Assert.DoesNotContain(grid[1, 1], path);
            for (int i = 1; i < path.Count; i++) Assert.Contains(path[i], path[i - 1].Connections);

            grid[1, 0].Invalid = true;
            grid[1, 2].Invalid = true;
            Assert.Null(AStarUtil.Calculate(grid[0, 1], grid[2, 1]));
        }
    }
}
