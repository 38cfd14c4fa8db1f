using System.Linq;
using System.Net.Http;
using System.Text;
using System.Text.Json;
using SelneRo.IO.Enum;
using SelneRo.IO.Model;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

namespace SelneRo.Tests
{
    /// <summary>Mail, rankings and visits, the home city and invite codes.</summary>
    public class SocityTests
    {
        /// <summary>Another player: a second device's role, made through the server's API.</summary>
        private class Other
        {
            private readonly string url;
            private string session = "";
            public long id;
            public string code;

            public Other(TestGame game, string name)
            {
                url = game.server.Url;
                session = Send(2, 2, "{\"Deviceid\":\"" + name + "\"}").GetProperty("Cookies").GetString();
                JsonElement role = Send(3, 3, "{\"ShowName\":\"" + name + "\",\"Sex\":1}").GetProperty("Role");
                id = role.GetProperty("Id").GetInt64();
                code = role.GetProperty("Code").GetString();
            }

            public JsonElement Send(int module, int opt, string body)
            {
                string v = "{\"Cookies\":\"" + session + "\",\"Data\":{\"ModuleId\":" + module + ",\"MsgId\":" + opt + ",\"MsgBody\":" + body + "}}";
                using (HttpClient http = new HttpClient())
                {
                    string reply = http.PostAsync(url, new StringContent(v, Encoding.UTF8)).Result.Content.ReadAsStringAsync().Result;
                    JsonElement e = JsonDocument.Parse(reply).RootElement;
                    Assert.Equal(0, e.GetProperty("ErrID").GetInt32());
                    return e.GetProperty("Data").GetProperty("MsgBody");
                }
            }
        }



        /// <summary>The social screen from the HUD, on a tab (0 mail, 1 parents' ranking, 2 children's, 3 contacts).</summary>
        private static SocityPanel Socity(TestGame game, int tab)
        {
            game.Find<MenuTopGroup>().Handler_Socity();
            game.Step(1f);
            SocityPanel panel = game.Find<SocityPanel>();
            panel.parentGroup.isParent = true; // as the editor saved the screen: tab 1 is the parents' ranking
            panel.menuBar.SetSelected(tab);
            game.Step(1f);
            return panel;
        }

        /// <summary>Bob sends the role a gift; the mail tab shows it as Bob's mail.</summary>
        private static MailComponent GiftMail(TestGame game)
        {
            new Other(game, "Bob").Send(5, 13, "{\"MemberID\":" + TestGame.Role.ID + "}");
            Assert.Contains("Bob sent you a gift of power.", TestGame.Texts(Socity(game, 0)));
            return Object.FindObjectsOfType<MailComponent>().Single(m => m.uid.StartsWith("Friend_"));
        }

        [Fact]
        public void AFriendsGiftArrivesAsMailAndIsAddedOnAccepting()
        {
            using (TestGame game = TestGame.NewRole())
            {
                MailComponent mail = GiftMail(game);
                mail.Handler_Receive();
                game.Step(0.5f);
                Assert.Equal(105, (int)TestGame.Role.power.basic);
                Assert.False(mail.isActiveAndEnabled);
                Assert.Contains("Welcome", TestGame.Texts(game.Find<SocityPanel>()));
                Assert.True(game.errors.Count == 0, string.Join("\n", game.errors));
            }
        }

        /// <summary>A double tap sends the mail once (the same request waiting is not queued again): the gift is added once.</summary>
        [Fact]
        public void AcceptingAGiftTwiceAddsItOnce()
        {
            using (TestGame game = TestGame.NewRole())
            {
                MailComponent mail = GiftMail(game);
                mail.Handler_Receive();
                mail.Handler_Receive();
                game.Step(0.5f);
                Assert.Equal(105, (int)TestGame.Role.power.basic);
                Assert.NotEqual("This has already been done.", TestGame.Tip);
            }
        }

        /// <summary>
        /// The parents' ranking lists every role by rank, the children's only the invitees, each named
        /// when the notice of its head arrives.
        /// </summary>
        [Fact]
        public void TheRankingsListTheRolesByRank()
        {
            using (TestGame game = TestGame.NewRole())
            {
                Other bob = new Other(game, "Bob"), cid = new Other(game, "Cid");
                cid.Send(5, 1, "{\"Code\":\"" + TestGame.Role.myCode + "\"}");
                Socity(game, 1);
                string[] rows = Object.FindObjectsOfType<RankComponent>().Select(r => r.rankLabel.text + " " + r.user).ToArray();
                Assert.Equal(new[] { "1 " + TestGame.Role.ID, "2 " + bob.id, "3 " + cid.id }, rows);
                game.Find<SocityPanel>().menuBar.SetSelected(2);
                game.Step(1f);
                Assert.Equal("Cid", Object.FindObjectsOfType<RankComponent>().Single().nameLabel.text);
                Assert.True(game.errors.Count == 0, string.Join("\n", game.errors));
            }
        }

        /// <summary>
        /// The own home city from the world's castle; another's from its ranking row, whose gift arrives
        /// as that player's mail and makes the player a contact.
        /// </summary>
        [Fact]
        public void AVisitSendsAGiftThatArrivesAsTheOthersMail()
        {
            using (TestGame game = TestGame.NewRole())
            {
                game.Find<WorldIslandGroup>().GetSlotByType(WorldNodeType.Castle).view.OnPointerClick(new PointerEventData());
                game.Step(0.5f);
                Assert.Contains("My home city", TestGame.Texts(game.Find<HomeCityPanel>()));
                game.Find<HomeCityPanel>().Handler_Close();

                Other bob = new Other(game, "Bob");
                Socity(game, 1);
                Object.FindObjectsOfType<RankComponent>().Single(r => r.user == bob.id.ToString()).Handler_Click();
                game.Step(1f);
                HomeCityPanel home = game.Find<HomeCityPanel>();
                Assert.Contains("Home city of Bob", TestGame.Texts(home));
                Assert.Contains("Members: 2", TestGame.Texts(home));
                home.Handler_SendGift();
                game.Step(0.5f);
                Assert.Contains(TestGame.Role.master.name + " sent you a gift", bob.Send(7, 10, "{\"Start\":0,\"Count\":10}").GetRawText());
                home.Handler_Close();
                game.Find<SocityPanel>().menuBar.SetSelected(3);
                game.Step(0.5f);
                Assert.Equal("Bob", game.Find<ContactComponent>().nameLabel.text);
                Assert.True(game.errors.Count == 0, string.Join("\n", game.errors));
            }
        }

        /// <summary>A wrong invite code is refused; the inviter's binds once, for the gems the window shows, and the bind box goes.</summary>
        [Fact]
        public void AnInviteCodeBindsTheInviter()
        {
            using (TestGame game = TestGame.NewRole())
            {
                Other inviter = new Other(game, "Ann");
                game.Find<MenuTopGroup>().Handler_Bind();
                game.Step(0.5f);
                InviteBindWindow window = game.Find<InviteBindWindow>();
                window.codeInput.text = "ZZZZZ";
                window.Handler_BindSure();
                game.Step(0.5f);
                Assert.Equal("This does not exist.", TestGame.Tip);
                window.codeInput.text = inviter.code;
                window.Handler_BindSure();
                game.Step(0.5f);
                Assert.Equal(inviter.id, TestGame.Role.parent);
                Assert.Equal("50", window.bindComp.label.text); // GameConfig.xml's Corps_Code_Award
                Assert.Equal(50 + 50, (int)TestGame.Role.gem.basic);
                Assert.False(window.bindBox.activeSelf);
                Assert.True(game.errors.Count == 0, string.Join("\n", game.errors));
            }
        }

        /// <summary>A code longer than five characters is a gift code: redeemed once.</summary>
        [Fact]
        public void AGiftCodeIsRedeemedOnce()
        {
            using (TestGame game = TestGame.NewRole())
            {
                game.Find<MenuTopGroup>().Handler_Bind();
                game.Step(0.5f);
                InviteBindWindow window = game.Find<InviteBindWindow>();
                window.codeInput.text = "WELCOME2024";
                window.Handler_BindSure();
                game.Step(0.5f);
                Assert.Equal("Gift code redeemed: 50 gems.", TestGame.Tip);
                window.Handler_BindSure();
                game.Step(0.5f);
                Assert.Equal("This has already been done.", TestGame.Tip);
                Assert.Equal(100, (int)TestGame.Role.gem.basic);
            }
        }
    }
}
