using System.IO;
using System.Linq;
using SelneRo.IO.Enum;
using SelneRo.IO.Model;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;
using ZStart.Core.Controller;

namespace SelneRo.Tests
{
    /// <summary>A new role on the world map: its tiles, income and invasions.</summary>
    public class WorldTests
    {

        /// <summary>A node won with 3 stars as the battle wins it: the world hidden, the node attacked, the battle over.</summary>
        private static void Win(TestGame game, int node)
        {
            ZUIController.HidePanel<WorldPanel>();
            GameSession.Instance.messager.world.TryAttackIsland(node, null);
            game.Step(0.5f);
            GameSession.Instance.messager.world.TryBattleOver(true, node, false, 3, 100);
            game.Step(0.5f);
            ZUIController.DisplayPanel<WorldPanel>();
            game.Step(3f);
        }

        private static WorldTileComponent Tile(TestGame game, int id)
        {
            return game.Find<WorldIslandGroup>().blockGroup.tiles.FirstOrDefault(t => t.id == id);
        }

        [Fact]
        public void ANewRoleWithARandomNameReachesTheMapOfItsHomeCity()
        {
            string name;
            using (TestGame game = TestGame.NewRole(out name))
            {
                Assert.Contains(File.ReadAllLines(Path.Combine(Application.dataPath, "Language", "Names.txt")), line => line.EndsWith("=" + name));
                Assert.Null(game.Find<CreateRolePanel>());
                Assert.Equal(name, TestGame.Role.master.name);
                WorldIslandGroup world = game.Find<WorldIslandGroup>();
                Assert.Equal(101, world.GetSlotByType(WorldNodeType.Castle).id);
                // The dungeon's levels are on its own map, not the world's.
                Assert.Equal(new[] { 101, 102, 103, 105, 106 }, world.foundIslands.Where(s => s.view.isActiveAndEnabled).Select(s => s.id).OrderBy(id => id));
                Assert.Equal(new[] { "0", "6" }, new[] { 104, 107 }.Select(id => Tile(game, id).costLabel.text));
                Assert.True(world.fightButton.isActiveAndEnabled);
                Assert.Empty(game.errors);
            }
        }

        [Fact]
        public void AnAffordableTileNextToTheLandOpensForItsPower()
        {
            using (TestGame game = TestGame.NewRole())
            {
                Tile(game, 104).Handler_Click();
                game.Step(5f);
                Assert.Null(Tile(game, 104));
                Assert.Contains(game.Find<WorldIslandGroup>().foundIslands, s => s.id == 104 && s.view.isActiveAndEnabled);
                string[] hud = TestGame.Texts(game.Find<MenuTopGroup>()).Split('\n').Where(t => t.Length > 0).ToArray();
                Assert.Equal(new[] { "55", "90" }, hud.Take(2)); // gems with the tile's reward, power less its cost
                Assert.Empty(game.errors);
            }
        }

        /// <summary>With every node won, the fight button sends the horse to open the next tile (107, 6 stars), not to one opened before.</summary>
        [Fact]
        public void WithEveryNodeWonTheFightButtonOpensTheNextTile()
        {
            using (TestGame game = TestGame.NewRole())
            {
                Win(game, 102);
                Win(game, 103);
                Tile(game, 104).Handler_Click();
                game.Step(5f);
                Win(game, 104);
                game.Find<WorldIslandGroup>().fightButton.OnPointerClick(new PointerEventData());
                game.Step(8f);
                Assert.True(TestGame.Role.territory.HasNode(107));
                Assert.Empty(game.errors);
            }
        }

        /// <summary>
        /// A won node's effects (World.xml): its HP bonus in the home city, its ice bonus in the tip's
        /// window (its skill in PopTemplet.xml), its output in its own window; the 3 stars won on the
        /// world's map are not the dungeon's.
        /// </summary>
        [Fact]
        public void AWonNodesBonusesShowInTheHomeCityAndItsWindows()
        {
            OwnNodeWindow saved = Resources.Load<OwnNodeWindow>("OwnNodeWindow");
            if (saved.iconComps.Length == 0) saved.iconComps = new[] { TestGame.Saved<IconLabelComponent>(saved) };
            using (TestGame game = TestGame.NewRole())
            {
                Win(game, 102);
                WorldIslandGroup world = game.Find<WorldIslandGroup>();
                Assert.Equal("0/6", world.GetSlotInAll(106).view.nameLabel.text);
                world.GetSlotInAll(101).view.OnPointerClick(new PointerEventData());
                game.Step(0.5f);
                HomeCityPanel home = game.Find<HomeCityPanel>();
                Assert.Equal("50", home.hpComp.label.text);
                home.Handler_IceTip();
                game.Step(0.5f);
                OwnNodeWindow window = game.Find<OwnNodeWindow>();
                Assert.Equal("Ice Ward", window.titleLabel.text);
                Assert.Equal("5", window.iconComps[0].label.text);
                window.Handler_Close();
                home.Handler_Close();
                game.Step(0.5f);
                world.GetSlotInAll(102).view.OnPointerClick(new PointerEventData());
                game.Step(0.5f);
                Assert.Equal("Wood output +2", game.Find<OwnNodeWindow>().iconComps[0].label.text);
                Assert.Empty(game.errors);
            }
        }

        /// <summary>ConsumeUtil finds the stars short: the horse stays and nothing is asked of the server.</summary>
        [Fact]
        public void ATileShortOfStarsIsRefusedBeforeTheHorseSetsOut()
        {
            using (TestGame game = TestGame.NewRole())
            {
                Transform horse = game.Find<WorldIslandGroup>().horseItem.transform;
                Vector3 at = horse.localPosition;
                Tile(game, 107).Handler_Click();
                game.Step(5f);
                Assert.Equal(at, horse.localPosition);
                Assert.NotNull(Tile(game, 107));
                Assert.False(TestGame.Role.territory.HasNode(107));
                Assert.False(AlertController.Instance.tipLabel.gameObject.activeSelf);
                Assert.Empty(game.errors);
            }
        }

        [Fact]
        public void TheCarriageCollectsTheIncomeOfTenMinutes()
        {
            using (TestGame game = TestGame.NewRole())
            {
                WorldCarriageItem carriage = game.Find<WorldIslandGroup>().carriageItem;
                carriage.Handler_Click();
                game.Step(0.5f);
                Assert.Equal("There is nothing to collect yet.", TestGame.Tip);
                game.Step(600f);
                Assert.True(carriage.fullImage.enabled);
                carriage.Handler_Click();
                game.Step(0.5f);
                int amount = int.Parse(game.Find<CollectTipWindow>().iconComp.label.text);
                Assert.InRange(amount, 170, 185); // 3 owned zones, 6 coins a minute each
                Assert.Equal(200 + amount, TestGame.Role.gcoin.basic);
                Assert.False(carriage.fullImage.enabled);
                Assert.Empty(game.errors);
            }
        }

        [Fact]
        public void APaidInvasionCheckTakesTheWonNodeAndItsCoins()
        {
            using (TestGame game = TestGame.NewRole())
            {
                Win(game, 102);
                Assert.True(TestGame.Role.territory.GetNode(102).isOwn);

                game.Find<MenuTopGroup>().Handler_CheckInvade();
                game.Step(0.5f);
                AlertTipWindow alert = game.Find<AlertTipWindow>();
                Assert.Equal("14", alert.costComp.label.text); // a gem for each whole minute left of 15
                alert.Handler_Sure();
                game.Step(1f);
                InvadeTipWindow tip = game.Find<InvadeTipWindow>();
                Assert.Equal("You were invaded and lost 1 nodes.", tip.tipLabel.text);
                Assert.Equal("30", tip.items[0].label.text);
                Assert.False(TestGame.Role.territory.GetNode(102).isOwn);
                Assert.Empty(game.errors);
            }
        }

        /// <summary>When the invade timer runs out, the check that each fixed step sends goes out once and its notice stays open.</summary>
        [Fact]
        public void TheInvasionNoticeStaysOpenWhenTheTimerRunsOut()
        {
            using (TestGame game = TestGame.NewRole())
            {
                Win(game, 102);
                game.Step(900f);
                game.Step(1f);
                Assert.Equal("You were invaded and lost 1 nodes.", game.Find<InvadeTipWindow>().tipLabel.text);
            }
        }
    }
}
