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
        /// <summary>A new role on the world map, its guide finished when asked.</summary>
        private static TestGame NewRole(bool finishGuide)
        {
            TestGame game = new TestGame();
            game.Find<LoginPanel>().Handler_Login();
            game.Step(1f);
            CreateRolePanel create = game.Find<CreateRolePanel>();
            for (int i = 0; i < 15; i++) create.OnPointerUp(new PointerEventData());
            create.Handler_Create();
            game.Step(5f);
            for (int i = 0; finishGuide && i < 3; i++)
            {
                game.Find<GuideGroup>().OnPointerClick(new PointerEventData());
                game.Step(0.5f);
            }
            return game;
        }

        private static void Tap(int node)
        {
            Object.FindObjectsOfType<IslandComponent>().First(c => c.id == node).OnPointerClick(new PointerEventData());
        }

        /// <summary>A new role's guide shows its steps one by one; past the last it is completed and its menus open.</summary>
        [Fact]
        public void TheGuideRunsThroughItsStepsAndOpensTheMenus()
        {
            using (TestGame game = NewRole(false))
            {
                for (int step = 1; step <= 3; step++)
                {
                    Assert.Equal("stepComps[" + (step - 1) + "]", game.Find<GuideStepComponent>().name);
                    Assert.False(GuideController.Instance.isComplete);
                    game.Find<GuideStepComponent>().Handler_Close();
                    game.Step(0.5f);
                }
                Assert.Null(game.Find<GuideGroup>());
                Assert.True(GuideController.Instance.isComplete);
                Assert.Contains(MenuFunctionType.Mission, GameSession.Instance.account.owner.funMenus);
                GameSession.Instance.messager.role.GetRoleInfo();
                game.Step(0.5f);
                Assert.Equal(new[] { 1 }, GameSession.Instance.account.owner.endGuides);
                Assert.Empty(game.errors);
            }
        }

        /// <summary>
        /// Attacking the bandit's node plays its story act by act, a tap each; at its end the world
        /// goes on to the fight's node panel.
        /// </summary>
        [Fact]
        public void AStoryPlotPlaysActByActToItsEnd()
        {
            using (TestGame game = NewRole(true))
            {
                Tap(102);
                game.Step(1f);
                PlotGroup plot = game.Find<PlotGroup>();
                for (int act = 0; act < 3; act++)
                {
                    Assert.Equal(new[] { "girlOpenActs[" + act + "]" }, plot.GetComponentsInChildren<PlotActComponent>().Select(c => c.name));
                    Assert.Null(game.Find<FightNodePanel>());
                    plot.OnPointerClick(new PointerEventData());
                    game.Step(1.5f);
                }
                // (What the fight panel then logs is the battle's: job 7.)
                Assert.NotNull(game.Find<FightNodePanel>());
            }
        }

        /// <summary>The mission panel lists the open missions; a finished one's award is claimed and leaves the list.</summary>
        [Fact]
        public void AFinishedMissionsAwardIsClaimed()
        {
            using (TestGame game = NewRole(true))
            {
                game.Find<MenuTopGroup>().Handler_Mission();
                game.Step(0.5f);
                MissionPanel panel = game.Find<MissionPanel>();
                Assert.Contains("Lord of the City", TestGame.Texts(panel));
                Assert.DoesNotContain("Conqueror", TestGame.Texts(panel));
                float gems = GameSession.Instance.account.owner.gem.basic;
                panel.Handler_Award(4);
                game.Step(0.5f);
                Assert.Equal(gems + 5, GameSession.Instance.account.owner.gem.basic);
                Assert.DoesNotContain("Lord of the City", TestGame.Texts(panel));
                // Back on the map, whose refresh ends in a guide check with no guide left, a tap works.
                panel.Handler_Close();
                game.Step(1f);
                Tap(102);
                game.Step(1f);
                Assert.NotNull(game.Find<PlotGroup>());
                Assert.Empty(game.errors);
            }
        }

        /// <summary>An award is claimed once, and only for a finished mission: the server refuses the rest.</summary>
        [Fact]
        public void AnAwardClaimedTwiceOrUnfinishedIsRefused()
        {
            using (TestGame game = NewRole(true))
            {
                game.Find<MenuTopGroup>().Handler_Mission();
                MissionPanel panel = game.Find<MissionPanel>();
                panel.Handler_Award(4);
                game.Step(0.5f);
                float gems = GameSession.Instance.account.owner.gem.basic;
                panel.Handler_Award(4);
                game.Step(0.5f);
                Assert.Contains("already", TestGame.Texts(game.Find<AlertController>()));
                panel.Handler_Award(1);
                game.Step(0.5f);
                Assert.Contains("not met", TestGame.Texts(game.Find<AlertController>()));
                GameSession.Instance.messager.role.GetRoleInfo();
                game.Step(0.5f);
                Assert.Equal(gems, GameSession.Instance.account.owner.gem.basic);
                Assert.Equal(new[] { 4 }, GameSession.Instance.account.owner.endMissions);
            }
        }
    }
}
