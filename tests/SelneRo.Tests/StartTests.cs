/*
 * Starts the game through TestGame, drives its panels by calling their handlers, and uses Step to
 * let game time pass so server replies and timed work are handled. The tests cover the first
 * start, the saved login across a restart, that every XML file in the Config folder parses fully,
 * and how requests that fail behave. Unsent and a stopped server stand in for the two network
 * failures: a connection that closes without an answer, and a port where nothing listens. Each
 * check on errors asserts that no exception was logged while the steps ran.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using UnityEngine;
using Xunit;

namespace SelneRo.Tests
{
    public class StartTests
    {
        [Fact]
        public void TheGameStartsOnItsLoginScreen()
        {
            using (TestGame game = new TestGame())
            {
                Assert.NotNull(game.Find<LoginPanel>());
                Assert.NotNull(game.Find<StageLevel>());
                // Let 700 seconds of game time pass so that timed work after the start also runs
                // before the errors are checked.
                game.Step(700f);
                Assert.Empty(game.errors);
            }
        }

        /// <summary>The account that logged in last is saved, and the next start fills the login form with it.</summary>
        [Fact]
        public void TheNextStartFillsTheLoginWithTheLastAccount()
        {
            using (TestGame game = TestGame.NewRole())
            {
                // Read the UID before the session's object is destroyed, since the next start is
                // compared against it.
                string uid = GameSession.Instance.account.UID;
                UnityEngine.Object.Destroy(game.root);
                // Destroy takes effect only at the end of the frame, so a step is needed before a
                // second GameSession is added.
                game.Step(0.1f);
                // PlayerPrefs is cleared only in TestGame's constructor, so whatever the first
                // session saved is still there for this second one.
                GameObject next = new GameObject("GameSession");
                try
                {
                    next.AddComponent<GameSession>();
                    game.Step(0.5f);
                    Assert.Empty(game.errors);
                    Assert.Equal(uid, game.Find<LoginPanel>().changeComp.phoneInput.text);
                }
                finally
                {
                    // Dispose destroys only game.root, so the second session object is destroyed
                    // here, also when an assertion fails.
                    UnityEngine.Object.Destroy(next);
                }
            }
        }

        /// <summary>Each config file of the data folder gives its parser's model with every item it holds.</summary>
        [Fact]
        public void EveryShippedConfigFileIsParsedWithItsItems()
        {
            ConfigContext config = new ConfigContext();
            config.Load();
            ConfigProxy proxy = config.proxy;
            // Follows a prop element's path attribute to the root element of another XML file
            // under Config.
            Func<XElement, XElement> listed = p => XDocument.Load(Path.Combine(Application.dataPath, "Config", (string)p.Attribute("path") + ".xml")).Root;
            // Each key is "File/element": the part before the slash picks the file, the part after
            // is the element tag counted in it. Each value returns how many of those items the
            // parsed config holds, either from a model's count or by checking each XML element's
            // id against the config.
            Dictionary<string, Func<XDocument, int>> parsed = new Dictionary<string, Func<XDocument, int>>
            {
                { "World/node", doc => proxy.world.blocks.Sum(b => b.nodes.Count) },
                { "NPC/up", doc => proxy.NPCs.Sum(n => n.ages.Count) },
                { "Prop/advanced", doc => doc.Descendants("advanced").Count(a => proxy.propCollection.GetAttribute(long.Parse((string)a.Attribute("id"))) != null) },
                { "Store/item", doc => proxy.store.items.Count },
                { "CorpsUp/item", doc => proxy.corpsUpList.Count },
                { "ADImages/image", doc => proxy.ADImages.Count },
                { "Mission/mission", doc => proxy.mission.missions.Count },
                { "Guide/guide", doc => proxy.guide.totalPhase },
                { "Story/plot", doc => proxy.story.plots.Count },
                { "VIP/vip", doc => proxy.vips.Count },
                { "HomeCity/up", doc => proxy.homeCity.upAttributes.Count },
                { "PVEMap/level", doc => doc.Descendants("level").Count(l => config.GetPVELevelByID(long.Parse((string)l.Attribute("id"))).sceneID > 0) },
                { "Scene/scene", doc => proxy.sceneList.Count },
                { "Bundle/bundle", doc => proxy.bundleList.Count },
                { "Skill/attribute", doc => proxy.skillList.Sum(k => k.attributes.Count) },
                { "SkillsPath/prop", doc => doc.Descendants("prop").Count(p => config.GetSkillInfo(long.Parse((string)listed(p).Attribute("templet"))) != null) },
                { "PropsPath/prop", doc => doc.Descendants("prop").Count(p => listed(p).Elements("advanced").All(a => proxy.propCollection.GetAttribute(long.Parse((string)a.Attribute("id"))) != null)) },
                { "AbilityEffect/relate", doc => proxy.abilityEffects.Count },
                { "PopCell/slot", doc => proxy.popEffect.infoList.Count },
                { "PopTemplet/templet", doc => proxy.popMap.levels.Count },
                { "NPCSkin/item", doc => proxy.npcSkin.girlSkins.Count + proxy.npcSkin.boySkins.Count + proxy.npcSkin.monsterSkins.Count },
                { "MapFB/map", doc => proxy.mapFBs.Count },
                { "GameConfig/item", doc => Enum.GetValues(typeof(GameConfigEnum)).Cast<GameConfigEnum>().Count(t => config.GetConfigItem(t).Length > 0) },
            };
            // Every XML file in the folder must have exactly one entry, so a new config file fails
            // this test until one is added.
            foreach (string file in Directory.GetFiles(Path.Combine(Application.dataPath, "Config"), "*.xml"))
            {
                string name = Path.GetFileNameWithoutExtension(file);
                // The slash keeps "Prop" from matching "PropsPath/prop"; Single throws when a file
                // has no entry or more than one.
                KeyValuePair<string, Func<XDocument, int>> entry = parsed.Single(p => p.Key.StartsWith(name + "/"));
                XDocument doc = XDocument.Load(file);
                // Descendants counts the tag at any depth, so nesting in the file does not change
                // the total.
                int items = doc.Descendants(entry.Key.Split('/')[1]).Count();
                Assert.True(items > 0, name);
                // On a mismatch the message gives the parsed count, then the count in the file.
                Assert.True(items == entry.Value(doc), name + ": " + entry.Value(doc) + " of " + items);
            }
        }

        /// <summary>A login to an address where no server answers ends in the network alert; its sure button closes it.</summary>
        [Fact]
        public void AFailedRequestShowsTheNetworkAlert()
        {
            using (TestGame game = new TestGame())
            {
                GameServer.Server closed = new GameServer.Server(Application.dataPath);
                // Port 0 lets the system pick a free port; stopping straight away leaves a URL
                // where nothing listens.
                closed.Start(0);
                closed.Stop();
                SelneRo.IO.IOContext.HTTP_SERVER_OPTION = closed.Url;
                game.Find<LoginPanel>().Handler_Login();
                game.Step(0.2f);
                AlertTipWindow window = game.Find<AlertTipWindow>();
                Assert.Contains("network", TestGame.Texts(window), StringComparison.OrdinalIgnoreCase);
                window.Handler_Sure();
                game.Step(0.5f);
                Assert.Null(game.Find<AlertTipWindow>());
            }
        }

        /// <summary>A request whose connection breaks while sending gives the Network alert, whose sure button sends it again.</summary>
        [Fact]
        public void ARequestThatCouldNotBeSentIsSentAgainFromTheNetworkAlert()
        {
            using (TestGame game = new TestGame())
            {
                // Unsent lets the login's connection be accepted and closed without a reply, then
                // serves again on the same port.
                game.Unsent(() => game.Find<LoginPanel>().Handler_Login());
                game.Find<AlertTipWindow>().Handler_Sure();
                game.Step(0.5f);
                // Once it is sent again, the login reaches the role creation panel.
                Assert.NotNull(game.Find<CreateRolePanel>());
            }
        }

        /// <summary>
        /// A login sent while no server listened (no response) is not sent again by the retry of a later
        /// request that could not be sent: its stale session would end the game's.
        /// </summary>
        [Fact]
        public void ARequestThatGotNoResponseIsNotRetried()
        {
            using (TestGame game = new TestGame())
            {
                // The same port is reused on restart because the game was given this server's URL
                // at start.
                int port = game.server.Port;
                game.server.Stop();
                game.Find<LoginPanel>().Handler_Login();
                game.Step(0.5f);
                // This first login got no response at all; the alert is dismissed and a second
                // login goes through once the server is back.
                game.Find<AlertTipWindow>().Handler_Sure();
                game.server.Start(port);
                game.Find<LoginPanel>().Handler_Login();
                game.Step(1f);
                CreateRolePanel create = game.Find<CreateRolePanel>();
                create.Handler_RandomName();
                create.Handler_Create();
                game.Step(2f);

                // If the retry also sent the stale login, the world panel would not remain and an
                // alert would be showing.
                game.Unsent(() => GameSession.Instance.messager.role.GetRoleInfo());
                game.Find<AlertTipWindow>().Handler_Sure();
                game.Step(1f);
                Assert.Null(game.Find<AlertTipWindow>());
                Assert.NotNull(game.Find<WorldPanel>());
            }
        }
    }
}
