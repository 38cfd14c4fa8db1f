/*
 * Drives the corps screens of a new role through their UI handlers, then checks both the role's
 * model and the texts the panels show. PutOnDuty opens the corps grid from the top menu, opens the
 * reserve list, puts a member on duty and returns the grid's first slot; the member tests start
 * from it. After each handler the tests step game time, so the request and its panels settle
 * before anything is asserted. Most tests end by checking that game.errors stayed empty.
 */
using System.Linq;
using SelneRo.IO.Model;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

namespace SelneRo.Tests
{
    /// <summary>The corps, the commission and the master screen, from the world HUD.</summary>
    public class CorpsTests
    {

        /// <summary>From the corps grid: the reserve list, a member put on duty; returns its slot.</summary>
        private static CorpsFighterComponent PutOnDuty(TestGame game)
        {
            game.Find<MenuTopGroup>().Handler_Corps();
            game.Step(1f);
            game.Find<CorpsPanel>().Handler_Members();
            game.Step(0.5f);
            // The first reserve entry with a non-empty user is put on duty; First throws if the
            // list shows no member at all.
            Object.FindObjectsOfType<CorpsMemberComponent>().First(c => c.user.Length > 0).Handler_Fight();
            game.Step(0.5f);
            // This assumes the member lands in the first slot; the first test confirms it by
            // comparing slot.user with the active member's UID.
            return game.Find<CorpsPanel>().items[0];
        }

        /// <summary>
        /// The getter is evaluated on every access, so each assertion reads the role's corps as it
        /// is at that moment.
        /// </summary>
        private static CorpsModel Corps { get { return TestGame.Role.corps; } }

        [Fact]
        public void AMemberGoesFromTheReserveToASlotAndBack()
        {
            using (TestGame game = TestGame.NewRole())
            {
                CorpsFighterComponent slot = PutOnDuty(game);
                Assert.Null(game.Find<CorpsReserveDutyPanel>());
                Assert.Single(Corps.activeMembers);
                Assert.Equal(Corps.activeMembers[0].UID, slot.user);
                Assert.Contains("Active members: 1", TestGame.Texts(game.Find<CorpsPanel>()));

                // Clicking the filled slot opens CorpsMemberPanel for its member; Takeoff sends
                // the member back to the reserve, which closes the panel and empties slot.user.
                slot.Handler_Click();
                game.Step(0.5f);
                game.Find<CorpsMemberPanel>().Handler_Takeoff();
                game.Step(0.5f);
                Assert.Null(game.Find<CorpsMemberPanel>());
                Assert.Empty(Corps.activeMembers);
                Assert.Equal("", slot.user);
                Assert.Contains("Active members: 0", TestGame.Texts(game.Find<CorpsPanel>()));
                Assert.Empty(game.errors);
            }
        }

        /// <summary>
        /// Level 1 costs 100 of the 200 coins (CorpsUp.xml); level 2 costs 300: the button then sends
        /// nothing and the cost shows red.
        /// </summary>
        [Fact]
        public void UpgradingAMemberSpendsCoinsUntilTheyAreTooFew()
        {
            using (TestGame game = TestGame.NewRole())
            {
                PutOnDuty(game).Handler_Click();
                game.Step(0.5f);
                CorpsMemberPanel panel = game.Find<CorpsMemberPanel>();
                CorpsMemberModel member = Corps.GetMember(panel.user);
                // The first upgrade costs 100, so the starting 200 coins drop to 100 and the shown
                // cost moves on to the next level's 300.
                panel.Handler_Upgrade();
                game.Step(1f);
                Assert.Equal(1, member.upGrade);
                Assert.Equal(100, (int)TestGame.Role.gcoin.basic);
                Assert.Contains("Troop attack: 20", TestGame.Texts(panel));
                Assert.Equal("300", panel.relyComp.label.text);

                // With 100 coins left and 300 needed, nothing changes: the grade stays 1, the
                // coins stay 100, and the cost label turns red.
                panel.Handler_Upgrade();
                game.Step(1f);
                Assert.Equal(1, Corps.GetMember(panel.user).upGrade);
                Assert.Equal(100, (int)TestGame.Role.gcoin.basic);
                Assert.Equal(Color.red, panel.relyComp.label.color);
                Assert.Empty(game.errors);
            }
        }

        [Fact]
        public void TheCommissionPanelShowsTheRanks()
        {
            using (TestGame game = TestGame.NewRole())
            {
                // The commission panel is looked up only after the activity window closes, and
                // this test reaches it that way.
                Alert.ShowWindow<ActivityWindow>();
                game.Step(0.1f);
                game.Find<ActivityWindow>().Handler_Close();
                game.Step(1f);
                CommissionPanel panel = game.Find<CommissionPanel>();
                Assert.Contains("With VIP 1 you earn 0 commission.", TestGame.Texts(panel));
                panel.Handler_Ranks();
                game.Step(1f);
                // The rank list of a new role is checked for that role's own name in first place.
                RankComponent row = game.Find<RankComponent>();
                Assert.Equal(TestGame.Role.name, row.nameLabel.text);
                Assert.Equal("1", row.rankLabel.text);
                Assert.Empty(game.errors);
            }
        }

        [Fact]
        public void TheMenuOpensTheMasterScreen()
        {
            using (TestGame game = TestGame.NewRole())
            {
                // The master screen shows the role's 200 starting coins; closing it returns to the
                // world panel.
                game.Find<MenuTopGroup>().Handler_Master();
                game.Step(0.1f);
                Assert.Contains("Coins: 200", TestGame.Texts(game.Find<MasterPanel>()));
                game.Find<MasterPanel>().Handler_Close();
                game.Step(0.1f);
                Assert.Null(game.Find<MasterPanel>());
                Assert.NotNull(game.Find<WorldPanel>());
            }
        }
    }
}
