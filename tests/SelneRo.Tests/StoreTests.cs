/*
 * Each test starts from TestGame.NewRole, uses the store, VIP and pack panels through their
 * handlers, steps game time so each server reply is handled, and then checks the gems, coins, VIP
 * level and pack of the role held by GameSession. Buy is the shared path for purchases: it opens
 * the store, switches to the prop tab, and presses one item's buy button a given number of times.
 * The step after each press lets that purchase's reply arrive before the next press. Prompts and
 * tips are read back through AlertTipWindow, VIPBuyWindow and TestGame.Tip.
 */
using System.Linq;
using SelneRo.IO.Model;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

namespace SelneRo.Tests
{
    /// <summary>The store, VIP and the pack, from the world HUD of a new role (50 gems, 200 coins).</summary>
    public class StoreTests
    {

        /// <summary>Opens the prop tab and presses buy on the item of that name, times over.</summary>
        private static void Buy(TestGame game, string name, int times)
        {
            game.Find<MenuTopGroup>().Handler_Store();
            // Index 1 is the prop tab; the step after it lets the tab build its items before they
            // are searched by name.
            game.Find<StorePanel>().buttonMenu.SetSelected(1);
            game.Step(0.1f);
            // First throws if no item on the tab shows that name.
            PropStoreComponent item = Object.FindObjectsOfType<PropStoreComponent>().First(c => c.nameLabel.text == name);
            for (int i = 0; i < times; i++)
            {
                item.Handler_Buy();
                // Without this step the next press would go out before the previous purchase was
                // applied.
                game.Step(0.2f);
            }
        }

        [Fact]
        public void APropBoughtWithGemsCostsItsPriceAndIsHeld()
        {
            using (TestGame game = TestGame.NewRole())
            {
                Buy(game, "Hourglass", 1);
                RoleModel owner = TestGame.Role;
                // 50 gems less the Hourglass's 10 leaves 40; 4001 is the id it is held under.
                Assert.Equal(40f, owner.gem.basic);
                Assert.Equal(1, owner.pack.GetProp(4001L).number);
                Assert.Empty(game.errors);
            }
        }

        [Fact]
        public void APropDearerThanTheGemsHeldIsRefusedWithTheBuyGemsPrompt()
        {
            using (TestGame game = TestGame.NewRole())
            {
                Buy(game, "War Horn", 4);
                RoleModel owner = TestGame.Role;
                // Three War Horns took 45 gems, so each costs 15; the fourth needs 15 with only 5
                // left and is refused.
                Assert.Equal(5f, owner.gem.basic);
                Assert.Equal(3, owner.pack.GetProp(4002L).number);
                game.Find<AlertTipWindow>().Handler_Sure();
                game.Step(0.2f);
                Assert.Null(game.Find<AlertTipWindow>());
                // Pressing sure on the buy-gems prompt closes it and leaves the store open.
                Assert.NotNull(game.Find<StorePanel>());
            }
        }

        /// <summary>The second Power Drink (200 coins) is refused for the coins held: a tip, not the buy-gems prompt.</summary>
        [Fact]
        public void APropDearerThanTheCoinsHeldIsRefusedWithATip()
        {
            using (TestGame game = TestGame.NewRole())
            {
                Buy(game, "Power Drink", 2);
                // The first drink took all 200 coins, so only one is held after two presses.
                Assert.Equal(1, TestGame.Role.pack.GetProp(4004L).number);
                Assert.Equal("The requirements are not met.", TestGame.Tip);
                Assert.Null(game.Find<AlertTipWindow>());
                Assert.Empty(game.errors);
            }
        }

        /// <summary>
        /// The dungeon's first star award holds a VIP coupon (a Promotion prop, PropsPath.xml): the world's
        /// discount button shows, and the VIP screen it opens offers VIP 1 at the coupon's discount.
        /// </summary>
        [Fact]
        public void AVIPCouponWonInTheDungeonOffersItsDiscount()
        {
            using (TestGame game = TestGame.NewRole())
            {
                SelneRo.IO.Messager.WorldMessager world = GameSession.Instance.messager.world;
                // The world panel is hidden while the dungeon battle runs and shown again
                // afterwards, as Win in WorldTests does for world nodes.
                ZStart.Core.Controller.ZUIController.HidePanel<WorldPanel>();
                world.TryAttackIsland(201, null);
                game.Step(0.5f);
                world.TryBattleOver(true, 201, true, 1, 100);
                game.Step(0.5f);
                world.GetFBAwards(10, 1);
                game.Step(0.5f);
                GameSession.Instance.messager.prop.GetAllProps(); // as WorldFBPanel does on the award
                ZStart.Core.Controller.ZUIController.DisplayPanel<WorldPanel>();
                // Three seconds let the shown world panel refresh from the props just fetched.
                game.Step(3f);
                MenuTopGroup menu = game.Find<MenuTopGroup>();
                Assert.True(menu.discountButton.isActiveAndEnabled);
                menu.Handler_Insterest();
                game.Step(0.5f);
                VIPPanel panel = game.Find<VIPPanel>();
                // A left click on the right button moves the VIP screen to VIP 1.
                panel.rightButton.OnPointerClick(new PointerEventData { button = PointerEventData.InputButton.Left });
                Assert.True(panel.discountButton.isActiveAndEnabled);
                Assert.Equal("VIP discount: 0.5", panel.discountButton.label.text);
                // The label holds only the text; the number is shown in a separate element.
                Assert.Equal("Gem bonus", panel.upGemComp.label.text); // its number beside it, not in it
                Assert.Empty(game.errors);
            }
        }

        [Fact]
        public void AVIPLevelIsBoughtOnlyOnceThePaymentIsMade()
        {
            using (TestGame game = TestGame.NewRole())
            {
                game.Find<MenuTopGroup>().Handler_VIPCommission();
                game.Step(0.2f);
                VIPPanel panel = game.Find<VIPPanel>();
                PointerEventData tap = new PointerEventData { button = PointerEventData.InputButton.Left };
                panel.rightButton.OnPointerClick(tap);
                panel.upgradeButton.OnPointerClick(tap);
                game.Find<VIPBuyWindow>().Handler_Sure();
                game.Step(0.2f);
                Assert.Equal(0, TestGame.Role.VIP);
                // Without payment the level stays at 0 and the tip says it is not completed, while
                // the buy window stays open for another try.
                Assert.Contains("not completed", TestGame.Tip);

                // The server now reports this device's payment as made, so the same sure button
                // succeeds.
                game.server.SetPaid(SystemInfo.deviceUniqueIdentifier, true);
                game.Find<VIPBuyWindow>().Handler_Sure();
                game.Step(0.2f);
                Assert.Equal(1, TestGame.Role.VIP);
                // Gems rise from 50 to 150 with VIP 1, and the buy window closes.
                Assert.Equal(150f, TestGame.Role.gem.basic);
                Assert.Null(game.Find<VIPBuyWindow>());
                Assert.Empty(game.errors);
            }
        }

        [Fact]
        public void ThePackListsThePropsHeld()
        {
            using (TestGame game = TestGame.NewRole())
            {
                Buy(game, "Power Drink", 1);
                game.Find<StorePanel>().Handler_Close();
                game.Find<MenuTopGroup>().Handler_Pack();
                game.Step(0.2f);
                // The Power Drink cost all 200 coins the new role held.
                Assert.Equal(0f, TestGame.Role.gcoin.basic);
                Assert.Equal("Power Drink x1", TestGame.Texts(game.Find<PackPanel>()).Trim());
                game.Find<PackPanel>().Handler_Close();
                // Closing the pack returns to the world panel.
                Assert.NotNull(game.Find<WorldPanel>());
                Assert.Empty(game.errors);
            }
        }
    }
}
