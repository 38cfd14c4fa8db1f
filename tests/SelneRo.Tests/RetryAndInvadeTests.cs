using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using Xunit;

namespace SelneRo.Tests
{
    /// <summary>Retrying from the network alert (job 22): only what could not be sent goes out again.</summary>
    public class RetryAndInvadeTests
    {
        /// <summary>
        /// A login sent while no server listened (no response) is not sent again by the retry of a later
        /// request that could not be sent: its stale session would end the game's.
        /// </summary>
        [Fact]
        public void ARequestThatGotNoResponseIsNotRetried()
        {
            using (TestGame game = new TestGame())
            {
                int port = game.server.Port;
                game.server.Stop();
                game.Find<LoginPanel>().Handler_Login();
                game.Step(0.5f);
                game.Find<AlertTipWindow>().Handler_Sure();
                game.server.Start(port);
                game.Find<LoginPanel>().Handler_Login();
                game.Step(1f);
                CreateRolePanel create = game.Find<CreateRolePanel>();
                create.Handler_RandomName();
                create.Handler_Create();
                game.Step(2f);

                game.server.Stop();
                TcpListener drop = new TcpListener(IPAddress.Loopback, port);
                drop.Start();
                Task.Run(() => { using (TcpClient c = drop.AcceptTcpClient()) c.GetStream().Read(new byte[65536], 0, 65536); });
                GameSession.Instance.messager.role.GetRoleInfo();
                game.Step(0.5f);
                drop.Stop();
                game.server.Start(port);
                game.Find<AlertTipWindow>().Handler_Sure();
                game.Step(1f);
                Assert.Null(game.Find<AlertTipWindow>());
                Assert.NotNull(game.Find<WorldPanel>());
            }
        }
    }
}
