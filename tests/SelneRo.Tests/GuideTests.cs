using System.Linq;
using SelneRo.IO.Enum;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

namespace SelneRo.Tests
{
    /// <summary>The tutorial, the story plots and the missions of a new role.</summary>
    public class GuideTests
    {

        private static void Tap(TestGame game, int node)
        {
            game.Find<WorldIslandGroup>().GetSlotInAll(node).view.OnPointerClick(new PointerEventData());
        }

        /// <summary>
        /// A new role's world shows the guide's phase; past its steps (a placeholder holds none) the
        /// phase is completed on the server and its menus open.
        /// </summary>
        [Fact]
        public void TheGuideCompletesItsPhaseAndOpensTheMenus()
        {
            using (TestGame game = TestGame.NewRole())
            {
                Assert.Null(game.Find<GuideGroup>());
                Assert.True(GuideController.Instance.isComplete);
                Assert.Contains(MenuFunctionType.Mission, TestGame.Role.funMenus);
                GameSession.Instance.messager.role.GetRoleInfo();
                game.Step(0.5f);
                Assert.Equal(new[] { 1 }, TestGame.Role.endGuides);
                Assert.Empty(game.errors);
            }
        }

        /// <summary>
        /// Attacking the bandit's node plays its story plot (a placeholder holds no acts, so it ends at
        /// once); at its end the world goes on to the fight's node panel.
        /// </summary>
        [Fact]
        public void AStoryPlotEndsInTheFightsNodePanel()
        {
            using (TestGame game = TestGame.NewRole())
            {
                Tap(game, 102);
                game.Step(1f);
                Assert.NotNull(game.Find<FightNodePanel>());
            }
        }

        /// <summary>A guide step's battle node, attacked with no node panel ever shown, opens that node's battle.</summary>
        [Fact]
        public void AGuideStepsBattleNodeOpensItsBattle()
        {
            using (TestGame game = TestGame.NewRole())
            {
                GameSession.Instance.messager.world.TryAttackIsland(102, null); // as GuideGroup closes such a step
                game.Step(1f);
                Assert.Contains("Bandit Scout", TestGame.Texts(game.Find<PopNumberPanel>()));
                Assert.Null(game.Find<WorldPanel>());
            }
        }

        /// <summary>The mission panel lists the open missions; a finished one's award is claimed and leaves the list.</summary>
        [Fact]
        public void AFinishedMissionsAwardIsClaimed()
        {
            using (TestGame game = TestGame.NewRole())
            {
                game.Find<MenuTopGroup>().Handler_Mission();
                game.Step(0.5f);
                MissionPanel panel = game.Find<MissionPanel>();
                Assert.Contains("Lord of the City", TestGame.Texts(panel));
                Assert.DoesNotContain("Conqueror", TestGame.Texts(panel));
                float gems = TestGame.Role.gem.basic;
                panel.Handler_Award(4);
                game.Step(0.5f);
                Assert.Equal(gems + 5, TestGame.Role.gem.basic);
                Assert.DoesNotContain("Lord of the City", TestGame.Texts(panel));
                // Back on the map, whose refresh ends in a guide check with no guide left, a tap works.
                panel.Handler_Close();
                game.Step(1f);
                Tap(game, 102);
                game.Step(1f);
                Assert.NotNull(game.Find<FightNodePanel>());
            }
        }

        /// <summary>An award is claimed once, and only for a finished mission: the server refuses the rest.</summary>
        [Fact]
        public void AnAwardClaimedTwiceOrUnfinishedIsRefused()
        {
            using (TestGame game = TestGame.NewRole())
            {
                game.Find<MenuTopGroup>().Handler_Mission();
                MissionPanel panel = game.Find<MissionPanel>();
                panel.Handler_Award(4);
                game.Step(0.5f);
                float gems = TestGame.Role.gem.basic;
                panel.Handler_Award(4);
                game.Step(0.5f);
                Assert.Contains("already", TestGame.Texts(game.Find<AlertController>()));
                panel.Handler_Award(1);
                game.Step(0.5f);
                Assert.Contains("not met", TestGame.Texts(game.Find<AlertController>()));
                GameSession.Instance.messager.role.GetRoleInfo();
                game.Step(0.5f);
                Assert.Equal(gems, TestGame.Role.gem.basic);
                Assert.Equal(new[] { 4 }, TestGame.Role.endMissions);
            }
        }
    }
}
