/*
 * Drives LoginPanel through its handlers the way a user would: it types into input fields found by
 * path under the panel, steps game time after each request, then checks the tip text, the panel's
 * views and which panels exist. Register and LogIn wrap the multi-step flows that the tests share.
 * Each test builds its own TestGame in a using block, so that game is disposed when the test ends.
 * Two tests also assert that game.errors stayed empty.
 */
using Xunit;
using ZStart.Core.Manager;

namespace SelneRo.Tests
{
    /// <summary>Logging in, registering a phone account, resetting its password and the relogin, through LoginPanel's views.</summary>
    public class AccountTests
    {
        private const string Phone = "13812345678";

        /// <summary>Registers the phone with the code the server sent, as the user types them.</summary>
        private static void Register(TestGame game, LoginPanel login)
        {
            login.Handler_Register();
            TestGame.Type(login, "valideComp/phoneInput", Phone);
            login.Handler_SendCode();
            game.Step(0.2f);
            // The code is read back from the test server, after the step that lets the send-code
            // request go through.
            TestGame.Type(login, "registerComp/codeInput", game.server.LastPhoneCode(Phone));
            TestGame.Type(login, "registerComp/pswInput", "secret1");
            login.Handler_RegisterSure();
            game.Step(0.2f);
        }

        private static void LogIn(TestGame game, LoginPanel login, string psw)
        {
            login.Handler_ChangeAccount();
            TestGame.Type(login, "changeComp/phoneInput", Phone);
            TestGame.Type(login, "changeComp/pswInput", psw);
            login.Handler_ChangeSure();
            game.Step(0.3f);
        }

        [Fact]
        public void ARegisteredPhoneLogsInWithItsPasswordOnly()
        {
            using (TestGame game = new TestGame())
            {
                LoginPanel login = game.Find<LoginPanel>();
                // Sends a code before any phone is typed; the asserted result is that the flow
                // does not move on to the code-and-password view.
                login.Handler_Register();
                login.Handler_SendCode();
                game.Step(0.2f);
                Assert.False(login.registerComp.isActiveAndEnabled);

                Register(game, login);
                Assert.Equal(ZLanguageManager.GetPopupwin("Login.Register.Success"), TestGame.Tip);
                Assert.True(login.loginBox.activeSelf);

                // Once the phone is registered, checking it again must put the unavailable message
                // in the validation view's error label.
                login.Handler_Register();
                TestGame.Type(login, "valideComp/phoneInput", Phone);
                login.Handler_CheckPhone();
                game.Step(0.2f);
                Assert.Equal(ZLanguageManager.GetPopupwin("Login.Phone.Unavilable"), login.valideComp.errorLabel.text);

                // A wrong password gives the operation-6 exception tip and opens no
                // CreateRolePanel; only the registered password opens it.
                LogIn(game, login, "wrong");
                Assert.Equal(ZLanguageManager.GetException("Exception.Operation.6"), TestGame.Tip);
                Assert.Null(game.Find<CreateRolePanel>());
                LogIn(game, login, "secret1");
                Assert.NotNull(game.Find<CreateRolePanel>());
                Assert.Empty(game.errors);
            }
        }

        [Fact]
        public void AForgottenPasswordIsResetWithThePhoneCode()
        {
            using (TestGame game = new TestGame())
            {
                LoginPanel login = game.Find<LoginPanel>();
                Register(game, login);
                login.Handler_ForgetPsw();
                TestGame.Type(login, "recoverComp/phoneInput", Phone);
                login.Handler_CheckPhone();
                // Asserted right after CheckPhone, with no Step in between.
                Assert.True(login.recoverComp.sendButton.interactable);
                login.Handler_SendCode();
                game.Step(0.2f);
                TestGame.Type(login, "resetComp/codeInput", game.server.LastPhoneCode(Phone));
                TestGame.Type(login, "resetComp/pswInput", "newpass");
                // The repeat field is deliberately one letter short, so UpdatePsw must refuse with
                // the no-match tip; the second call, with matching fields, succeeds.
                TestGame.Type(login, "resetComp/repeatInput", "newpas");
                login.Handler_UpdatePsw();
                Assert.Equal(ZLanguageManager.GetPopupwin("Login.Psw.Nomatch"), TestGame.Tip);
                TestGame.Type(login, "resetComp/repeatInput", "newpass");
                login.Handler_UpdatePsw();
                game.Step(0.2f);
                Assert.Equal(ZLanguageManager.GetPopupwin("Login.Psw.Success"), TestGame.Tip);
                Assert.True(login.loginBox.activeSelf);

                LogIn(game, login, "newpass");
                Assert.NotNull(game.Find<CreateRolePanel>());
            }
        }

        /// <summary>
        /// The login chain ends on WorldPanel; a session the server no longer knows (its reply to the
        /// next request, the resource check) leads through the relogin alert back to LoginPanel.
        /// </summary>
        [Fact]
        public void LogInOpensTheWorldAndATimedOutSessionLeadsBackToLogin()
        {
            using (TestGame game = TestGame.NewRole())
            {
                Assert.NotNull(game.Find<WorldPanel>());
                Assert.Null(game.Find<LoginPanel>());

                // Replaces the session with one the server does not know, then advances 601
                // seconds so the next request carries it.
                GameSession.Instance.account.session = "timed-out";
                game.Step(601f);
                AlertTipWindow window = game.Find<AlertTipWindow>();
                Assert.Contains(ZLanguageManager.GetException("Alert.Option.Relogin"), TestGame.Texts(window));
                window.Handler_Sure();
                game.Step(0.5f);
                Assert.Null(game.Find<WorldPanel>());

                // The stored account logs straight back in and reaches WorldPanel without
                // CreateRolePanel.
                game.Find<LoginPanel>().Handler_Login();
                game.Step(1f);
                Assert.NotNull(game.Find<WorldPanel>());
                Assert.Null(game.Find<CreateRolePanel>());
                Assert.Empty(game.errors);
            }
        }
    }
}
