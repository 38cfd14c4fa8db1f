using System;
using System.Collections.Generic;
using System.Linq;
using SelneRo.IO.Model;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;
using ZStart.Core.Controller;
using ZStart.Core.Util;

namespace SelneRo.Tests
{
    /// <summary>
    /// The match-3 battle of a world node and of a dungeon level, buying stamina
    /// and strengthening the corps from the result, from the world of a new role
    /// (50 gems, 100 power, 200 coins, a corps attack of 50, two recruits in reserve).
    /// </summary>
    public class BattleTests
    {


        /// <summary>The attack button of the shown FightNodePanel; returns the battle once it is loaded.</summary>
        private static PopFightPanel Attack(TestGame game)
        {
            game.Find<FightNodePanel>().attackButton.OnPointerClick(new PointerEventData());
            game.Step(6f);
            return game.Find<PopFightPanel>();
        }

        /// <summary>The world's fight button (the next node, 102: the Bandit Scout, 300 HP, a PVE_Number level).</summary>
        private static PopFightPanel AttackNext(TestGame game)
        {
            game.Find<WorldIslandGroup>().fightButton.OnPointerClick(new PointerEventData());
            game.Step(5f);
            Assert.Contains("Bandit Scout", TestGame.Texts(game.Find<FightNodePanel>()));
            return Attack(game);
        }

        /// <summary>Presses and releases a soldier of the smallest or the largest group on the board.</summary>
        private static int Press(TestGame game, PopFightPanel panel, bool largest)
        {
            List<PopSlotUnit> groups = panel.popGroup.allSlots.Where(s => s.isActiveable && s.HasSimilar()).OrderBy(s => s.FindSimilarCells().Count).ToList();
            PopSlotUnit slot = largest ? groups.Last() : groups.First();
            int cells = slot.FindSimilarCells().Count;
            slot.view.Handler_PointerDown();
            slot.view.Handler_PointerUp();
            game.Step(3f);
            return cells;
        }

        private static PopResultPanel PlayToWin(TestGame game, PopFightPanel panel)
        {
            for (int i = 0; i < 20 && panel.blueArmy.data.HP > 0; i++) Press(game, panel, true);
            Assert.Equal(0, panel.blueArmy.data.HP);
            game.Step(8f);
            if (panel is PopAssistPanel)
            {
                panel.Handler_ExitPop(); // leaving after the kill and its show settles the win
                game.Step(5f);
            }
            return game.Find<PopResultPanel>();
        }

        /// <summary>The next node once 102 is won: 103, a PVE_Time level of 60 s.</summary>
        private static PopTimePanel AttackTimed(TestGame game)
        {
            PlayToWin(game, AttackNext(game)).Handler_Close();
            game.Step(3f);
            game.Find<WorldIslandGroup>().fightButton.OnPointerClick(new PointerEventData());
            game.Step(5f);
            return Assert.IsType<PopTimePanel>(Attack(game));
        }

        private static WorldNodeModel Node(long id) { return TestGame.Role.territory.GetNode(id); }

        [Fact]
        public void TheNextNodeIsLostByLeavingThenRestartedAndWon()
        {
            using (TestGame game = TestGame.NewRole())
            {
                PopFightPanel panel = AttackNext(game);
                Assert.IsType<PopNumberPanel>(panel);
                Assert.Equal(95, TestGame.Role.power.basic);
                panel.Handler_Pause();
                panel.Handler_ExitPop();
                game.Step(3f);
                PopResultPanel result = game.Find<PopResultPanel>();
                Assert.False(result.isWin);
                Assert.False(Node(102).isOwn);

                result.Handler_Restart();
                game.Step(8f);
                Assert.Null(game.Find<PopResultPanel>());
                Assert.Equal(90, TestGame.Role.power.basic);
                Assert.Equal(300, panel.blueArmy.data.HP);
                Assert.Equal(9, panel.popGroup.spawnSlots.Count);
                result = PlayToWin(game, panel);
                Assert.True(result.isWin);
                Assert.True(Node(102).isOwn);
                Assert.Equal(230, TestGame.Role.gcoin.basic);
                Assert.Contains("+20", TestGame.Texts(result));
                result.Handler_Close();
                game.Step(0.5f);
                Assert.Null(game.Find<PopFightPanel>());
                Assert.NotNull(game.Find<WorldPanel>());
                Assert.Empty(game.errors);
            }
        }

        /// <summary>Each popped soldier of a group hits for a fifth of the corps attack, 1.2 times more than the one before.</summary>
        [Fact]
        public void AMatchTakesTheGrowingHitsOfItsSoldiersOffTheBlueArmy()
        {
            using (TestGame game = TestGame.NewRole())
            {
                PopFightPanel panel = AttackNext(game);
                int cells = Press(game, panel, false);
                double damage = Enumerable.Range(1, cells).Sum(k => Math.Round(TestGame.Role.corps.mine.totalAttack * 0.2 * Math.Pow(1.2, k)));
                Assert.Equal(300 - damage, panel.blueArmy.data.HP);
            }
        }

        [Fact]
        public void ADungeonLevelIsWonForAStarWhoseAwardIsClaimedOnce()
        {
            FBMapGroup map = Resources.Load<FBMapGroup>("FBMapGroup");
            if (map.levels.Length == 0)
            {
                // The map's prefab as the editor saved it: its level buttons and star award buttons.
                map.levels = new[] { TestGame.Saved<FBLevelComponent>(map) };
                map.awardButtons = new[] { TestGame.Saved<AnimationButton>(map) };
            }
            using (TestGame game = TestGame.NewRole())
            {
                game.Step(0.5f);
                Action openDungeon = () =>
                {
                    game.Find<WorldIslandGroup>().GetSlotInAll(106).view.OnPointerClick(new PointerEventData());
                    game.Step(0.5f);
                };
                openDungeon();
                FBLevelComponent level = game.Find<WorldFBPanel>().mapGroup.levels[0];
                Assert.Equal(201, level.id);
                level.Handler_Click();
                game.Step(0.5f);
                Assert.True(GameSession.Instance.fightProxy.isFB);
                PopFightPanel panel = Attack(game);
                Assert.IsType<PopAssistPanel>(panel);
                Assert.Null(game.Find<WorldFBPanel>());
                game.Step(5f);
                Assert.True(PlayToWin(game, panel).isWin);
                Assert.Equal(1, Node(201).star);

                game.Find<PopResultPanel>().Handler_Close();
                game.Step(0.5f);
                openDungeon();
                AnimationButton award = game.Find<WorldFBPanel>().mapGroup.awardButtons[0];
                award.OnPointerClick(new PointerEventData());
                game.Find<FBAwardWindow>().Handler_Sure();
                game.Step(1f);
                Assert.Null(game.Find<FBAwardWindow>());
                Assert.Equal(1, TestGame.Role.pack.GetCountInPack(4001));
                Assert.True(TestGame.Role.territory.HasReceivedAward(10, 1));
                award.OnPointerClick(new PointerEventData());
                Assert.Null(game.Find<FBAwardWindow>());
                Assert.Empty(game.errors);
            }
        }

        /// <summary>
        /// Node 103 (a PVE_Time level of 60 s) once 102 is won: at 0 s the battle stops on PopBuyWindow;
        /// Sure buys 10 s for 10 gems and it goes on, the next costs 20, Close loses.
        /// </summary>
        [Fact]
        public void RunningOutOfTimeOffersMoreForGemsAndClosingLoses()
        {
            using (TestGame game = TestGame.NewRole())
            {
                PopTimePanel panel = AttackTimed(game);
                float gems = TestGame.Role.gem.basic;
                game.Step(62f);
                PopBuyWindow window = game.Find<PopBuyWindow>();
                Assert.Equal("10", window.gemCostComp.label.text);
                window.Handler_Sure();
                game.Step(1f);
                Assert.Null(game.Find<PopBuyWindow>());
                Assert.InRange(panel.surplusTime, 8, 10);
                game.Step(10f);
                Assert.Equal("20", game.Find<PopBuyWindow>().gemCostComp.label.text);
                game.Find<PopBuyWindow>().Handler_Close();
                game.Step(3f);
                Assert.False(game.Find<PopResultPanel>().isWin);
                Assert.Equal(gems - 10, TestGame.Role.gem.basic);
                Assert.Empty(game.errors);
            }
        }

        /// <summary>
        /// The energy bar's prop (103's props_energy, the Hourglass: +10 s) is free: the Hourglass owned
        /// stays, and running out of time still asks the first price.
        /// </summary>
        [Fact]
        public void TheEnergyPropIsNeitherTakenFromThePackNorCountedAsABuy()
        {
            using (TestGame game = TestGame.NewRole())
            {
                GameSession.Instance.messager.store.PurchaseProps(new Dictionary<int, int> { { 4001, 1 } }, ZStart.Core.Enum.AttributeType.gem);
                game.Step(0.5f);
                PopTimePanel panel = AttackTimed(game);
                panel.energy = 100;
                panel.UpdateEnergy(ZStart.Core.Enum.ActorRaceType.Yellow);
                panel.energyComp.Handler_Click();
                game.Step(0.5f);
                Assert.Equal(0f, panel.propBox.localPosition.y); // the items stay, as the Hourglass needs no race
                Assert.Equal(1, TestGame.Role.pack.GetCountInPack(4001));
                game.Step(72f);
                Assert.Equal("10", game.Find<PopBuyWindow>().gemCostComp.label.text);
                Assert.Empty(game.errors);
            }
        }

        /// <summary>
        /// The level's ready props (4001, 4002) fill FightNodePanel's slots: an owned one is taken, one to
        /// buy needs its price in gems (or the buy-gem prompt opens) and is bought before the attack; the
        /// server takes both and the War Horn's 5 soldiers join the 150.
        /// </summary>
        [Fact]
        public void SelectedReadyPropsGoIntoTheAttackOwnedOrBought()
        {
            FightNodePanel prefab = Resources.Load<FightNodePanel>("FightNodePanel");
            if (prefab.itemSlots.Length == 0) prefab.itemSlots = new[] { TestGame.Saved<PropSlotComponent>(prefab), TestGame.Saved<PropSlotComponent>(prefab) }; // as the editor saved the panel
            using (TestGame game = TestGame.NewRole())
            {
                GameSession.Instance.messager.store.PurchaseProps(new Dictionary<int, int> { { 4001, 4 } }, ZStart.Core.Enum.AttributeType.gem);
                game.Step(0.5f);
                game.Find<WorldIslandGroup>().fightButton.OnPointerClick(new PointerEventData());
                game.Step(5f);
                PropSlotComponent[] slots = game.Find<FightNodePanel>().itemSlots;
                Assert.Equal(new long[] { 4001, 4002 }, slots.Select(s => s.propID));
                slots[1].Handler_Click(); // 15 gems of 10
                Assert.False(slots[1].isSelected);
                game.Find<AlertTipWindow>().Handler_Close();
                GameSession.Instance.messager.mail.AcceptGift("System_1"); // the welcome mail's 50 gems
                game.Step(0.5f);
                slots[1].Handler_Click();
                slots[0].Handler_Click();
                Assert.True(slots[0].isSelected && slots[1].isSelected);

                PopFightPanel panel = Attack(game);
                Assert.Equal(new long[] { 4001, 4002 }, GameSession.Instance.fightProxy.readyProps.OrderBy(p => p));
                Assert.Equal(155, panel.popGroup.maxSoldiers);
                Assert.Equal(3, TestGame.Role.pack.GetCountInPack(4001));
                Assert.Equal(0, TestGame.Role.pack.GetCountInPack(4002));
                Assert.Equal(45, TestGame.Role.gem.basic);
                Assert.Empty(game.errors);
            }
        }

        /// <summary>Power is bought up to the most (100) for half a gem a point; with too few gems the server refuses.</summary>
        [Fact]
        public void PowerIsRefilledForGemsAndRefusedWhenTheGemsAreShort()
        {
            using (TestGame game = TestGame.NewRole())
            {
                AttackNext(game).Handler_ExitPop();
                game.Step(3f);
                game.Find<PopResultPanel>().Handler_Close();
                GameSession.Instance.messager.store.PurchaseProps(new Dictionary<int, int> { { 4001, 5 } }, ZStart.Core.Enum.AttributeType.gem);
                game.Step(0.5f);
                Assert.Equal(0, TestGame.Role.gem.basic);

                game.Find<MenuTopGroup>().Handler_BuyPower();
                PowerBuyWindow window = game.Find<PowerBuyWindow>();
                Assert.Equal("2", window.gemComp.label.text);
                window.Handler_BuyPower();
                game.Step(0.5f);
                Assert.Equal(95, TestGame.Role.power.basic);
                Assert.NotNull(game.Find<AlertTipWindow>());

                game.Find<AlertTipWindow>().Handler_Close();
                GameSession.Instance.messager.mail.AcceptGift("System_1"); // the welcome mail's 50 gems
                game.Step(0.5f);
                game.Find<MenuTopGroup>().Handler_BuyPower();
                game.Find<PowerBuyWindow>().Handler_BuyPower();
                game.Step(0.5f);
                Assert.Equal(100, TestGame.Role.power.basic);
                Assert.Equal(48, TestGame.Role.gem.basic);
                Assert.Null(game.Find<PowerBuyWindow>());
                Assert.Empty(game.errors);
            }
        }

        [Fact]
        public void StrengtheningAfterALossPutsTheReservesOnDutyAndTheArmyHitsHarder()
        {
            using (TestGame game = TestGame.NewRole())
            {
                AttackNext(game).Handler_ExitPop();
                game.Step(3f);
                GameSession.Instance.messager.mail.AcceptGift("System_1"); // the welcome mail's 50 gems: 100
                PopResultPanel result = game.Find<PopResultPanel>();
                result.Handler_Stronger();
                game.Step(0.5f);
                StrongerTipWindow window = game.Find<StrongerTipWindow>();
                int cost = int.Parse(window.gemComp.label.text);
                Assert.True(cost > 0);
                window.strongerButton.OnPointerClick(new PointerEventData());
                game.Step(1f);
                Assert.Equal(100 - cost, TestGame.Role.gem.basic);
                Assert.Equal(2, TestGame.Role.corps.activeMembers.Count);
                float attack = TestGame.Role.corps.mine.totalAttack;
                Assert.True(attack > 50);

                result.Handler_Restart();
                game.Step(8f);
                Assert.Equal(attack, game.Find<PopFightPanel>().redArmy.data.attribute.GetBasic(ZStart.Core.Enum.AttributeType.grid_fighters));
                Assert.Empty(game.errors);
            }
        }

        /// <summary>
        /// A level's goals become stars as they are reached: at least a score, at most a number of
        /// batches, and combos, which a longer combo also credits.
        /// </summary>
        [Fact]
        public void GoalsBecomeStarsWhenTheirCountsReachTheAim()
        {
            using (TestGame game = new TestGame())
            {
                PopLevelInfo level = new PopLevelInfo();
                level.UpdateGoals(StringUtil.StringToIntsList("12,100;8,2;2,5"));
                GameSession.Instance.fightProxy.popLevel = level;
                PopGoalGroup group = ZAssetController.Instance.ActivateAsset<PopGoalGroup>(ZUIController.Instance.transform);
                Func<IconLabelComponent> slot = () => ZAssetController.Instance.ActivateAsset<IconLabelComponent>(group.transform);
                group.starComps = new[] { slot(), slot(), slot() };
                group.starGoals = new[] { slot(), slot(), slot() };
                group.UpdateGoals();

                Assert.False(group.UpdateGoal(PopGoalTypeEnum.Score, 60));
                Assert.Equal("40", group.starComps[0].label.text);
                Assert.True(group.UpdateGoal(PopGoalTypeEnum.Score, 40));
                group.UpdateCaromGoal(5);
                group.UpdateCaromGoal(16);
                Assert.Equal(1, group.star);
                group.UpdateCaromGoal(7);
                Assert.Equal(2, group.star);
                Assert.False(group.UpdateGoal(PopGoalTypeEnum.Batch_Max, 6));
                Assert.Equal(2, group.star);
            }
        }

        /// <summary>
        /// The next node's battle (102, a PVE_Number level) with its items (4001 Hourglass, +10; 4002 War
        /// Horn) on the item buttons that the editor saves in the panel: two, and one buy button.
        /// </summary>
        private static PopNumberPanel AttackWithItems(TestGame game)
        {
            PopNumberPanel prefab = Resources.Load<PopNumberPanel>("PopNumberPanel");
            if (prefab.items.Length == 0)
            {
                prefab.items = new[] { new PopItemDetail { button = TestGame.Saved<IconLabelButton>(prefab) }, new PopItemDetail { button = TestGame.Saved<IconLabelButton>(prefab) } };
                prefab.buyItemGroup.buttons = new[] { TestGame.Saved<IconLabelButton>(prefab.buyItemGroup) };
            }
            return Assert.IsType<PopNumberPanel>(AttackNext(game));
        }

        [Fact]
        public void AnItemPressedInABattleTakesEffectAndTheServersCountFalls()
        {
            using (TestGame game = TestGame.NewRole())
            {
                GameSession.Instance.messager.store.PurchaseProps(new Dictionary<int, int> { { 4001, 2 } }, ZStart.Core.Enum.AttributeType.gem);
                game.Step(0.5f);
                PopNumberPanel panel = AttackWithItems(game);
                PopItemDetail hourglass = panel.items[0];
                Assert.Equal(4001, hourglass.id);
                Assert.Equal("2", hourglass.button.label.text);
                int soldiers = panel.surplusSoldiers;

                hourglass.button.OnPointerUp(new PointerEventData());
                game.Step(0.5f);
                Assert.Equal(soldiers + 10, panel.surplusSoldiers);
                Assert.Equal(1, TestGame.Role.pack.GetCountInPack(4001));
                Assert.Equal("1", hourglass.button.label.text);
                Assert.Empty(game.errors);
            }
        }

        /// <summary>
        /// With none left, the item opens the buy buttons at its price; their store closes back to the
        /// battle, and the one bought is used at once.
        /// </summary>
        [Fact]
        public void AnItemWithNoneLeftIsBoughtForGemsAndUsed()
        {
            using (TestGame game = TestGame.NewRole())
            {
                PopNumberPanel panel = AttackWithItems(game);
                int soldiers = panel.surplusSoldiers;
                panel.items[0].button.OnPointerUp(new PointerEventData());
                Assert.True(panel.buyItemGroup.isActiveAndEnabled);
                panel.buyItemGroup.Handler_Store();
                game.Step(0.5f);
                game.Find<StorePanel>().Handler_Close();
                game.Step(0.5f);
                Assert.Null(game.Find<WorldPanel>());
                Assert.True(panel.isActiveAndEnabled);
                IconLabelButton buy = panel.buyItemGroup.buttons[0];
                Assert.Equal("10", buy.label.text);
                Assert.Equal(soldiers, panel.surplusSoldiers);

                buy.OnPointerUp(new PointerEventData());
                game.Step(0.5f);
                Assert.Equal(40f, TestGame.Role.gem.basic);
                Assert.Equal(soldiers + 10, panel.surplusSoldiers);
                Assert.Equal(0, TestGame.Role.pack.GetCountInPack(4001));
                Assert.False(panel.buyItemGroup.isActiveAndEnabled);
                Assert.Empty(game.errors);
            }
        }

        /// <summary>
        /// A battle result that could not be sent is sent again from the battle's alert; a later network
        /// alert's retry does not send it once more (the server would refuse it with a tip).
        /// </summary>
        [Fact]
        public void ABattleResultThatCouldNotBeSentGoesOutOnce()
        {
            using (TestGame game = TestGame.NewRole())
            {
                PopFightPanel panel = AttackNext(game);
                game.Unsent(() => { panel.Handler_Pause(); panel.Handler_ExitPop(); });
                game.Find<AlertTipWindow>().Handler_Sure();
                game.Step(3f);
                Assert.Equal(1, TestGame.Role.territory.pveFailedCount);
                game.Find<PopResultPanel>().Handler_Close();
                game.Step(0.5f);

                game.Unsent(() => GameSession.Instance.messager.role.GetRoleInfo());
                game.Find<AlertTipWindow>().Handler_Sure();
                game.Step(1f);
                Assert.Equal(1, TestGame.Role.territory.pveFailedCount);
                Assert.Equal("", TestGame.Tip);
                Assert.Null(game.Find<AlertTipWindow>());
                Assert.Empty(game.errors);
            }
        }
    }
}
