using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.UI;

namespace SelneRo.Tests
{
    /// <summary>
    /// The game as the Player starts it: the server's stand-in on loopback (game time as its clock),
    /// the scene's one object holding GameSession, and the frame loop; Step lets game time pass.
    /// Exceptions the engine logs are collected (Errors).
    /// </summary>
    public sealed class TestGame : IDisposable
    {
        public readonly GameServer.Server server;
        public readonly GameObject root;
        public readonly List<string> errors = new List<string>();

        /// <summary>A new user: logs in, creates a role and reaches the world.</summary>
        public static TestGame NewRole()
        {
            string name;
            return NewRole(out name);
        }

        /// <summary>As NewRole, with the name the form showed and the role was created with.</summary>
        public static TestGame NewRole(out string name)
        {
            TestGame game = new TestGame();
            game.Find<LoginPanel>().Handler_Login();
            game.Step(1f);
            CreateRolePanel create = game.Find<CreateRolePanel>();
            for (int i = 0; i < 15; i++) { create.OnPointerUp(new UnityEngine.EventSystems.PointerEventData()); game.Step(0.1f); }
            name = create.nameInput.text;
            create.Handler_Create();
            game.Step(2f);
            return game;
        }

        public TestGame()
        {
            PlayerPrefs.DeleteAll();
            UnityEngine.Random.InitState(1); // the same board each run
            // A new server: the other players' heads known under its ids are another server's.
            typeof(ZStart.Core.Controller.ZIconController).GetField("_instance", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);
            server = new GameServer.Server(Application.dataPath);
            DateTime started = DateTime.Now;
            server.Clock = () => started.AddSeconds(Time.realtimeSinceStartup);
            server.Start(0);
            Environment.SetEnvironmentVariable("SELNERO_SERVER", server.Url);
            Application.logMessageReceived += Log;
            root = new GameObject("GameSession");
            root.AddComponent<GameSession>();
            Step(0.1f);
        }

        private void Log(string condition, string stack, LogType type)
        {
            if (type == LogType.Exception) errors.Add(condition + "\n" + stack);
        }

        public void Step(float seconds)
        {
            FrameLoop.Advance(seconds);
        }

        /// <summary>The active instance of T (the n-th one).</summary>
        public T Find<T>(int n = 0) where T : Component
        {
            T[] all = UnityEngine.Object.FindObjectsOfType<T>();
            return all.Length > n ? all[n] : null;
        }

        /// <summary>The role of the account logged in.</summary>
        public static SelneRo.IO.Model.RoleModel Role { get { return GameSession.Instance.account.owner; } }

        /// <summary>The text of the floating tip.</summary>
        public static string Tip { get { return AlertController.Instance.tipLabel.text; } }

        /// <summary>Types into the input field at the path of fields under a component.</summary>
        public static void Type(Component owner, string path, string text)
        {
            Transform t = owner.transform;
            foreach (string part in path.Split('/')) t = t.Find(part);
            t.GetComponent<InputField>().text = text;
        }

        /// <summary>An element of an array that the editor saves in a prefab (a placeholder holds none): a placeholder under its owner.</summary>
        public static T Saved<T>(Component owner) where T : Component
        {
            return UnityEngine.Object.Instantiate(Resources.Load<T>(typeof(T).Name), owner.transform);
        }

        /// <summary>
        /// Runs the action while the server's port takes a request and closes without answering (the
        /// request could not be sent: Network), then serves again.
        /// </summary>
        public void Unsent(Action action)
        {
            int port = server.Port;
            server.Stop();
            TcpListener drop = new TcpListener(IPAddress.Loopback, port);
            drop.Start();
            Task.Run(() => { using (TcpClient c = drop.AcceptTcpClient()) c.GetStream().Read(new byte[65536], 0, 65536); });
            action();
            Step(0.5f);
            drop.Stop();
            server.Start(port);
        }

        /// <summary>The active texts under a component.</summary>
        public static string Texts(Component owner)
        {
            return string.Join("\n", owner.GetComponentsInChildren<Text>().Where(t => t.enabled).Select(t => t.text));
        }

        public void Dispose()
        {
            Application.logMessageReceived -= Log;
            UnityEngine.Object.Destroy(root);
            Step(0.02f);
            server.Stop();
        }
    }
}
