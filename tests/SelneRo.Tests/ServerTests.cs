/*
 * Runs the real login and role messagers against an in-process GameServer.Server on a free
 * loopback port, advancing one frame after each send so its reply is handled. Every notice the
 * listeners hear is recorded as "Type:data", and the test compares that sequence: a new device
 * gets no role, creates one, and then logs in by phone with its bound password.
 */
using System;
using System.Collections.Generic;
using SelneRo.IO;
using SelneRo.IO.Enum;
using SelneRo.IO.Manager;
using SelneRo.IO.Messager;
using SelneRo.IO.Model;
using UnityEngine;
using Xunit;

namespace SelneRo.Tests
{
    /// <summary>The real messagers against the GameServer stand-in on loopback.</summary>
    public class ServerTests : IDisposable
    {
        private readonly GameServer.Server server = new GameServer.Server(Application.dataPath);
        private readonly GameObject target = new GameObject("ServerTests");
        private readonly List<string> heard = new List<string>();

        public ServerTests()
        {
            // Port 0 is passed to Start, and the server's Url is then used as the messagers'
            // endpoint.
            server.Start(0);
            IOContext.HTTP_SERVER_OPTION = server.Url;
            foreach (IONotifyType type in new[] { IONotifyType.OnLogin, IONotifyType.OnRoleNotExit, IONotifyType.OnAccountInit, IONotifyType.OnRoleUpdate, IONotifyType.OnOptionException })
            {
                IONotifyType t = type;
                IONotifyManager.AddListener(t, target, data => heard.Add(t + ":" + data));
            }
        }

        public void Dispose()
        {
            UnityEngine.Object.DestroyImmediate(target);
            server.Stop();
        }

        private void Run(Action send)
        {
            send();
            FrameLoop.Advance(0.1f);
        }

        [Fact]
        public void NewDeviceCreatesItsRoleAndOnlyTheRightPasswordLogsIn()
        {
            AccountModel account = new AccountModel { phone = "13800000042" };
            LoginMessager login = new LoginMessager(account);
            RoleMessager role = new RoleMessager(account);
            Run(() => login.Login("device-42"));
            Run(() => role.GetRoleInfo());
            Run(() => role.CreateRole("Alice", 1));
            Run(() => role.GetRoleInfo());
            // The first role query finds no role, and after CreateRole the same query returns it.
            Assert.Equal(new[] { "OnLogin:", "OnRoleNotExit:", "OnAccountInit:", "OnRoleUpdate:" }, heard);
            Assert.Equal("Alice", account.owner.master.name);

            Run(() => login.GetPhoneCode());
            // The phone code is read straight from the server, so binding needs no real message.
            Run(() => login.BindAccount("secret", server.LastPhoneCode(account.phone), ""));
            // The list is cleared so only the two logins' notices are compared.
            heard.Clear();
            Run(() => login.Login(account.phone, "wrong"));
            Run(() => login.Login(account.phone, "secret"));
            // The wrong password raises Login_Failed and leaves the account able to log in with
            // the right one.
            Assert.Equal(new[] { "OnOptionException:" + (int)ExceptionState.Login_Failed, "OnLogin:" }, heard);
        }
    }
}
