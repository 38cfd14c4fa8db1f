/*
 * Checks the messagers' HTTP exchange against an HttpListener opened on a free loopback port.
 * Exchange lets one request be served, answers it with a scripted reply, advances a frame so the
 * messager's handler runs, and decodes the posted form back into "cookies module/opt body". Listen
 * records each notice as "Type:data" in heard, and Exchange clears that list first, so each test
 * can compare exactly the notices that one reply raised.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;
using SelneRo.IO;
using SelneRo.IO.Enum;
using SelneRo.IO.Manager;
using SelneRo.IO.Messager;
using SelneRo.IO.Model;
using UnityEngine;
using Xunit;
using ZStart.Core.Model;

namespace SelneRo.Tests
{
    /// <summary>
    /// The network layer: the request a messager builds (read back by a listener of the test's own
    /// on loopback) and what its handler makes of a reply that succeeds, fails or does not parse.
    /// </summary>
    public class NetworkTests : IDisposable
    {
        private readonly HttpListener http = new HttpListener();
        private readonly GameObject target = new GameObject("NetworkTests");
        private readonly AccountModel account = new AccountModel();
        private readonly List<string> heard = new List<string>();

        public NetworkTests()
        {
            // Binding to port 0 yields a free port. The probe is stopped so that the HttpListener
            // can take that port.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            http.Prefixes.Add("http://127.0.0.1:" + port + "/");
            http.Start();
            // Every messager posts to this URL, so the requests reach the listener above.
            IOContext.HTTP_SERVER_OPTION = "http://127.0.0.1:" + port + "/option.ashx";
        }

        public void Dispose()
        {
            // Destroying the target removes the owner the notice listeners were registered with.
            UnityEngine.Object.DestroyImmediate(target);
            http.Close();
        }

        private void Listen(params IONotifyType[] types)
        {
            foreach (IONotifyType type in types)
            {
                IONotifyType t = type;
                IONotifyManager.AddListener(t, target, data => heard.Add(t + ":" + data));
            }
        }

        private static string Ok(int module, int opt, string body)
        {
            // Builds the success envelope: ErrID 0, with the module, the message id and the body
            // under Data.
            return "{\"ErrID\":0,\"Data\":{\"ModuleId\":" + module + ",\"MsgId\":" + opt + ",\"MsgBody\":" + body + "}}";
        }

        /// <summary>Lets the messager send, answers with the reply, and returns the request as "Cookies module/opt body".</summary>
        private string Exchange(string reply, Action send)
        {
            // Serves exactly one request on a background task, so the messager's send does not
            // block on the test thread.
            Task<string> served = Task.Run(() =>
            {
                HttpListenerContext ctx = http.GetContext();
                string form = new StreamReader(ctx.Request.InputStream).ReadToEnd();
                byte[] bytes = Encoding.UTF8.GetBytes(reply);
                ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
                ctx.Response.Close();
                return form;
            });
            heard.Clear();
            send();
            // The request goes out and its reply is handled during this frame.
            FrameLoop.Advance(0.1f);
            Assert.True(served.Wait(5000), "no request was sent");
            // The form body is "v=" followed by URL-encoded JSON. Its Data field is a JSON array
            // of bytes holding gzip-compressed JSON, whose MsgBody is in turn a byte array of
            // UTF-8 text.
            JsonElement outer = JsonDocument.Parse(WebUtility.UrlDecode(served.Result.Substring("v=".Length))).RootElement;
            MemoryStream plain = new MemoryStream();
            new GZipStream(new MemoryStream(Bytes(outer.GetProperty("Data"))), CompressionMode.Decompress).CopyTo(plain);
            JsonElement data = JsonDocument.Parse(plain.ToArray()).RootElement;
            // An empty session gives a leading space, as in " 2/2 …".
            return outer.GetProperty("Cookies").GetString() + " " + data.GetProperty("ModuleId") + "/" + data.GetProperty("MsgId") + " "
                + Encoding.UTF8.GetString(Bytes(data.GetProperty("MsgBody")));
        }

        private static byte[] Bytes(JsonElement array)
        {
            List<byte> list = new List<byte>();
            // GetByte throws for any element outside 0 to 255.
            foreach (JsonElement b in array.EnumerateArray()) list.Add(b.GetByte());
            return list.ToArray();
        }

        [Fact]
        public void LoginSendsItsFormKeepsTheSessionAndReportsFailures()
        {
            Listen(IONotifyType.OnLogin, IONotifyType.OnValidateUpdate, IONotifyType.OnOptionException);
            LoginMessager login = new LoginMessager(account);

            // Before login the cookie is empty. The reply's Cookies value then becomes the
            // account's session, and OnLogin carries no data.
            Assert.Equal(" 2/2 {\"Deviceid\":\"dev-1\"}", Exchange(Ok(2, 2, "{\"Cookies\":\"S1\"}"), () => login.Login("dev-1")));
            Assert.Equal("S1", account.session);
            Assert.Equal(new[] { "OnLogin:" }, heard);

            account.phone = "555";
            // The saved session is now sent. Error 4 raises OnValidateUpdate with False and then
            // OnOptionException with 4.
            Assert.Equal("S1 2/6 {\"Phone\":\"555\"}", Exchange("{\"ErrID\":4,\"Data\":null}", () => login.GetPhoneCode()));
            Assert.Equal(new[] { "OnValidateUpdate:False", "OnOptionException:4" }, heard);

            // A reply that is not JSON is reported as exception 10.
            Exchange("<html>busy</html>", () => login.CheckPhone("555"));
            Assert.Equal(new[] { "OnOptionException:10" }, heard);
        }

        [Theory]
        [InlineData(40, "OnRoleNotExit:")]
        [InlineData(50, "OnRoleExited:")]
        [InlineData(20, "OnLogout:|OnOptionException:20")]
        public void RoleErrorCodesGiveTheirNotices(int code, string notices)
        {
            Listen(IONotifyType.OnRoleNotExit, IONotifyType.OnRoleExited, IONotifyType.OnLogout, IONotifyType.OnOptionException);
            account.session = "S2";
            RoleMessager role = new RoleMessager(account);
            // The reply has no Data at all, only the error code, and each code maps to the notices
            // listed in its InlineData.
            Assert.Equal("S2 3/3 {\"ShowName\":\"Bob\",\"Sex\":1}", Exchange("{\"ErrID\":" + code + "}", () => role.CreateRole("Bob", 1)));
            Assert.Equal(notices, string.Join("|", heard));
        }

        [Fact]
        public void WorldAttackSendsItsPropsAndAppliesTheReply()
        {
            Listen(IONotifyType.OnWorldNodeAttack);
            RoleModel owner = new RoleModel { ID = 1, UID = "1" };
            // The role holds 2 of prop 4001 before the attack.
            owner.pack.AddProp(new PropBaseModel { ID = 4001, UID = "4001", number = 2 });
            account.AddMineRole(owner);
            account.SelectMineRole("1");
            WorldMessager world = new WorldMessager(account);

            string reply = Ok(4, 6, "{\"Zone\":{\"ZoneID\":7,\"Star\":0,\"PveWin\":false,\"BattleEnemy\":null},\"TotalBattleCount\":3,"
                + "\"LastPower\":40,\"LastCollected\":0,\"UsedProp\":[{\"Id\":4001,\"Num\":0}]}");
            // UsedProps is sent as a JSON string nested inside the body, hence the escaped quotes.
            Assert.Equal(" 4/6 {\"Zoneid\":7,\"UsedProps\":\"[{\\\"Id\\\":4001,\\\"Num\\\":2}]\"}",
                Exchange(reply, () => world.TryAttackIsland(7, new Dictionary<long, int> { { 4001, 2 } })));
            Assert.Equal(new[] { "OnWorldNodeAttack:7" }, heard);
            Assert.Equal(3, owner.territory.battleCount);
            Assert.Equal(40f, owner.power.basic);
            // The reply gives the prop's count as 0, so it is taken out of the pack rather than
            // kept at zero.
            Assert.Null(owner.pack.GetProp(4001L));
        }
    }
}
