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
            game.Find<StorePanel>().buttonMenu.SetSelected(1);
            game.Step(0.1f);
            PropStoreComponent item = Object.FindObjectsOfType<PropStoreComponent>().First(c => c.nameLabel.text == name);
            for (int i = 0; i < times; i++)
            {
                item.Handler_Buy();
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
                Assert.Equal(5f, owner.gem.basic);
                Assert.Equal(3, owner.pack.GetProp(4002L).number);
                game.Find<AlertTipWindow>().Handler_Sure();
                game.Step(0.2f);
                Assert.Null(game.Find<AlertTipWindow>());
                Assert.NotNull(game.Find<StorePanel>());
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
                Assert.Contains("not completed", TestGame.Tip);

                game.server.SetPaid(SystemInfo.deviceUniqueIdentifier, true);
                game.Find<VIPBuyWindow>().Handler_Sure();
                game.Step(0.2f);
                Assert.Equal(1, TestGame.Role.VIP);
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
                Assert.Equal(0f, TestGame.Role.gcoin.basic);
                Assert.Equal("Power Drink x1", TestGame.Texts(game.Find<PackPanel>()).Trim());
                game.Find<PackPanel>().Handler_Close();
                Assert.NotNull(game.Find<WorldPanel>());
                Assert.Empty(game.errors);
            }
        }
    }
}
