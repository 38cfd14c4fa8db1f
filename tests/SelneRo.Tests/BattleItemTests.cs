using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

namespace SelneRo.Tests
{
    /// <summary>
    /// Items during a battle (job 7): the level's items (4001 Hourglass, +10; 4002 War Horn) on the
    /// battle's item buttons, from the world of a new role (50 gems), at node 102 (a PVE_Number level).
    /// </summary>
    public class BattleItemTests
    {
        /// <summary>
        /// The battle panel's prefab as the editor saves it: two item buttons and one buy button (a
        /// placeholder holds none); then the attack on the next node.
        /// </summary>
        private static PopNumberPanel Attack(TestGame game)
        {
            PopNumberPanel prefab = Resources.Load<PopNumberPanel>("PopNumberPanel");
            if (prefab.items.Length == 0)
            {
                System.Func<Component, IconLabelButton> button = owner => Object.Instantiate(Resources.Load<IconLabelButton>("IconLabelButton"), owner.transform);
                prefab.items = new[] { new PopItemDetail { button = button(prefab) }, new PopItemDetail { button = button(prefab) } };
                prefab.buyItemGroup.buttons = new[] { button(prefab.buyItemGroup) };
            }
            game.Find<WorldIslandGroup>().fightButton.OnPointerClick(new PointerEventData());
            game.Step(5f);
            game.Find<FightNodePanel>().attackButton.OnPointerClick(new PointerEventData());
            game.Step(6f);
            return game.Find<PopNumberPanel>();
        }

        [Fact]
        public void AnItemPressedInABattleTakesEffectAndTheServersCountFalls()
        {
            using (TestGame game = TestGame.NewRole())
            {
                GameSession.Instance.messager.store.PurchaseProps(new Dictionary<int, int> { { 4001, 2 } }, ZStart.Core.Enum.AttributeType.gem);
                game.Step(0.5f);
                PopNumberPanel panel = Attack(game);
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

        /// <summary>With none left, the item opens the buy buttons at its price; the one bought is used at once.</summary>
        [Fact]
        public void AnItemWithNoneLeftIsBoughtForGemsAndUsed()
        {
            using (TestGame game = TestGame.NewRole())
            {
                PopNumberPanel panel = Attack(game);
                int soldiers = panel.surplusSoldiers;
                panel.items[0].button.OnPointerUp(new PointerEventData());
                Assert.True(panel.buyItemGroup.isActiveAndEnabled);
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
    }
}
