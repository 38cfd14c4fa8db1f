/*
 * Instantiates developer scene objects from Resources the way the Player starts a scene, advances
 * FrameLoop so they run their first frames, and checks what they build: the world map's tiles and
 * islands, a mass spawn, an FPS readout, a level scene and GridTool's six-neighbour grid with its
 * path search. The last three tests call SortUtil, ColorUtil and LogicUtil directly, with no
 * scene. Scene<T> records every object it makes, and Dispose destroys them all, because xUnit
 * creates and disposes a new instance of the class for each test.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SelneRo.Fight.Enum;
using SelneRo.Fight.Util;
using UnityEngine;
using Xunit;
using ZStart.Core.Enum;
using ZStart.Core.Model;

namespace SelneRo.Tests
{
    /// <summary>
    /// The developer scenes and tools, each started as the Player starts a scene (its object as the
    /// editor saved it), and the rules of the helpers beside them.
    /// </summary>
    public class DeveloperSceneTests : IDisposable
    {
        /// <summary>
        /// Holds every object made by Scene&lt;T&gt;, so that Dispose can remove it and no scene
        /// object is left over for the next test.
        /// </summary>
        private readonly List<GameObject> scenes = new List<GameObject>();

        private T Scene<T>() where T : Component
        {
            // The prefab is loaded by the type's name, so each scene type needs a Resources asset
            // with exactly that name. Advancing a tenth of a second gives the new object its first
            // frames before the test reads it.
            T scene = (T)UnityEngine.Object.Instantiate(Resources.Load(typeof(T).Name, typeof(T)));
            scenes.Add(scene.gameObject);
            FrameLoop.Advance(0.1f);
            return scene;
        }

        public void Dispose()
        {
            foreach (GameObject scene in scenes) UnityEngine.Object.Destroy(scene);
            // Unity's Destroy only takes effect after the current frame, so a short advance lets
            // the destroys complete.
            FrameLoop.Advance(0.02f);
        }

        [Fact]
        public void TheScenesBuildTheWorldGridPressTheirButtonsAndShowTheRate()
        {
            WorldMapTest map = Scene<WorldMapTest>();
            DataTest data = Scene<DataTest>();
            FPSTool fps = Scene<FPSTool>();
            LevelTest level = Scene<LevelTest>();
            // The level list is set after the scene has started, and the full second that follows
            // gives it time to act on that list.
            level.levels = new List<int> { 80101000 };
            FrameLoop.Advance(1f);

            Assert.Equal(63 * 17, map.tileBox.childCount);
            Assert.Equal(ConfigContext.Instance.proxy.world.blocks.Sum(b => b.nodes.Count(n => n.slot.row > 0)), map.allIslands.Count); // a dungeon level has no slot
            Assert.Contains(map.allIslands, unit => unit.name == "slot-101-(E,5)" && unit.info.ID == 101);

            Assert.True(GUI.Press("Test"));
            Assert.Equal(10000, data.parent.childCount);
            Assert.StartsWith("(1280,720)FPS:50 ", fps.fpsText.text);
            // The next level is instantiated under parentScene, so the check reads the name of its
            // first child clone.
            Assert.True(GUI.Press("TextNextLevel"));
            FrameLoop.Advance(0.1f);
            Assert.Equal("Scene_Forest(Clone)", level.parentScene.GetChild(0).name);
        }

        /// <summary>
        /// Lists the six links in the order up, right, down, left, top, bottom, with "-" for a
        /// missing link. For example, Tile-2-1 gives up Tile-1-0, right Tile-1-1 and top Tile-0-1.
        /// </summary>
        private static string Links(GridUnitTool t)
        {
            return string.Join(" ", new[] { t.upTile, t.rightTile, t.downTile, t.leftTile, t.topTile, t.bottomTile }.Select(n => n == null ? "-" : n.name));
        }

        /// <summary>
        /// The tool's diamond grid links six neighbours by row parity; a hero fills them with its tile;
        /// over those links a path goes round a destroyed tile.
        /// </summary>
        [Fact]
        public void TheGridLinksNeighboursByRowParityForHeroesAndPaths()
        {
            GridTool grid = Scene<GridTool>();
            // The two flags are set one at a time with a frame in between, so creation runs and
            // the tiles exist before the update sets their links.
            grid.isCreate = true;
            FrameLoop.Advance(0.02f);
            grid.isUpdate = true;
            FrameLoop.Advance(0.02f);
            Dictionary<string, GridUnitTool> tiles = grid.allSpawns.ToDictionary(t => t.name);

            Assert.Equal(18, tiles.Count);
            Assert.Equal("Tile-1-0 Tile-1-1 - - Tile-0-1 -", Links(tiles["Tile-2-1"]));
            Assert.Equal("Tile-0-1 Tile-0-2 Tile-2-2 Tile-2-1 - -", Links(tiles["Tile-1-1"]));

            // Filling a Hero tile marks the tile and every linked neighbour. Tile-1-1 has four
            // links, so five tiles end up filled.
            tiles["Tile-1-1"].type = GridTypeEnum.Hero;
            tiles["Tile-1-1"].Fill(true);
            Assert.Equal(5, grid.allSpawns.Count(t => t.isFill));
            grid.ResetTiles();
            Assert.DoesNotContain(grid.allSpawns, t => t.isFill);

            foreach (GridUnitTool t in grid.allSpawns)
            {
                // The path search walks connections, so these are rebuilt from the six links with
                // the empty ones dropped.
                t.connections = new[] { t.upTile, t.rightTile, t.downTile, t.leftTile, t.topTile, t.bottomTile }.Where(n => n != null).ToList();
            }
            // DestroyImmediate removes Tile-0-1 at once instead of at the end of the frame.
            // Tile-1-1's links do not include Tile-1-0, so the path needs one tile in between:
            // Tile-2-1, whose up link is Tile-1-0 and whose right link is Tile-1-1.
            UnityEngine.Object.DestroyImmediate(tiles["Tile-0-1"].gameObject);
            List<GridUnitTool> path = AStarUtil.Calculate(tiles["Tile-1-0"], tiles["Tile-1-1"]);
            Assert.Equal(new[] { "Tile-1-0", "Tile-2-1", "Tile-1-1" }, path.Select(t => t.name));
        }

        /// <summary>
        /// The UID is built as "id-grade", so the order of sorted results can be read back from the
        /// UIDs.
        /// </summary>
        private static PropAttributeModel Prop(PropColorType color, long id, int grade)
        {
            PropAttributeModel prop = new PropAttributeModel { ID = id, UID = id + "-" + grade, color = color };
            prop.attribute.grade = grade;
            return prop;
        }

        /// <summary>Props sort by colour (unlisted colours dropped), then id, then grade; each colour has its tint.</summary>
        [Fact]
        public void PropsSortByColourIdAndGradeAndColoursHaveTheirTints()
        {
            PropBaseModel[] props = { Prop(PropColorType.BLUE, 3, 0), Prop(PropColorType.WHITE, 1, 0), Prop(PropColorType.BLUE, 2, 0), Prop(PropColorType.Gold, 4, 0) };
            // With white 1, blue 2, blue 3 and Gold 4, ascending gives 1, 2, 3 with the Gold prop
            // dropped. Descending puts blue before white, but inside blue the ids stay 2 then 3.
            Assert.Equal(new long[] { 1, 2, 3 }, SortUtil.SortPropsByColor(props, SortUtil.SortEnum.ASC).Select(p => p.ID));
            Assert.Equal(new long[] { 2, 3, 1 }, SortUtil.SortPropsByColor(props, SortUtil.SortEnum.DESC).Select(p => p.ID));
            // An empty array gives null, not an empty list.
            Assert.Null(SortUtil.GetUIDsOfProps(new PropBaseModel[0]));

            List<PropAttributeModel> sorted = SortUtil.SortByMultiAttribute(new List<PropAttributeModel>
            {
                Prop(PropColorType.Blue, 5, 1), Prop(PropColorType.Blue, 7, 2), Prop(PropColorType.Orange, 6, 1), Prop(PropColorType.Blue, 7, 3),
            });
            // Orange 6 comes first, then the blue props: id 7 before id 5, and within id 7, grade
            // 3 before grade 2.
            Assert.Equal(new[] { "6-1", "7-3", "7-2", "5-1" }, sorted.Select(p => p.UID));

            Assert.Equal(Color.red, ColorUtil.GetColor(PropColorType.Orange));
            Assert.Equal(Color.gray, ColorUtil.GetColor(PropColorType.Greenish));
            Assert.Equal(Color.white, ColorUtil.GetColor(PropColorType.WHITE));
            Assert.Equal(Color.magenta, ColorUtil.GetColor(ActorRaceType.Science));
        }

        /// <summary>The tips of the upgrade, network and server states, and of a level's score.</summary>
        [Fact]
        public void StatesGiveTheirTipsWithTheirParameters()
        {
            // Upgrade tips fill in paramInt and paramStr. A state with no tip, such as
            // Create_Could or HttpStateType.Error, gives an empty string.
            Assert.Equal("You must reach level 7 first.", LogicUtil.GetUpgradeTip(new UpgradeInfo { state = UpStateEnum.Less_Territory, paramInt = 7 }));
            Assert.Equal("Barracks must reach level 3 first.", LogicUtil.GetUpgradeTip(new UpgradeInfo { state = UpStateEnum.Less_Grade, paramStr = "Barracks", paramInt = 3 }));
            Assert.Equal(string.Empty, LogicUtil.GetUpgradeTip(new UpgradeInfo { state = UpStateEnum.Create_Could }));
            Assert.Equal("The connection timed out.", LogicUtil.GetHttpStateTip(HttpStateType.TimeOut));
            Assert.Equal(string.Empty, LogicUtil.GetHttpStateTip(HttpStateType.Error));
            Assert.Equal(LogicUtil.GetStateTip(ServerStateEnum.Free), LogicUtil.GetStateTip(ServerStateEnum.Recommend));
            // A score of 4000 gives Great and 4001 gives Excellent, so the border between the two
            // lies there; 2400 gives Poor.
            Assert.Equal("Great", LogicUtil.GetScoreTip(4000));
            Assert.Equal("Excellent", LogicUtil.GetScoreTip(4001));
            Assert.Equal("Poor", LogicUtil.GetScoreTip(2400));
        }
    }
}
