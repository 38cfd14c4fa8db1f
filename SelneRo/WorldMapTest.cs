using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SelneRo.IO;
using SelneRo.IO.Model;
using SelneRo.IO.Enum;
using ZStart.Core;
using SelneRo.IO.Util;
using ZStart.Core.Util;
using DG.Tweening;
using ZStart.Core.Enum;

/// <summary>
/// 测试世界地图坐标转换
/// </summary>
public class WorldMapTest : MonoBehaviour {
    /// <summary>
    /// Lays out the world map as a staggered diamond grid of tiles and records a WorldNodeUnit for
    /// each cell that the configured world model defines. Start launches a coroutine that waits a
    /// frame, builds the grid, then yields once per recorded island before reading the NewBorn
    /// node. Positions come from GetPosition in half-slot steps around the grid's center, and
    /// MoveToCenter animates the content panel toward a cell.
    /// </summary>
    public RectTransform contentBox;
    public RectTransform bgBox;
    public RectTransform tileBox;
    public RectTransform slotBox;
    public RectTransform stateBox;
    public RectTransform blockBox;
    public GameObject tilePrefab;

	public  SlotInfo worldSize = new SlotInfo(63, 17);
	public Vector2 slotSize = new Vector2(192, 100);

    public List<WorldNodeUnit> allIslands;
	void Start () {
		allIslands = new List<WorldNodeUnit> ();
		StartCoroutine(InspectorInit());
	}
    IEnumerator InspectorInit() {
        yield return null;
        CreateRhombusTiles();
        yield return null;
        int count = 0;
        // One frame is yielded per island, so this wait grows with the island count.
        int lenth = allIslands.Count;
        while (count < lenth){
            count ++;
            yield return null;
        }
        WorldNodeModel node = ConfigContext.Instance.proxy.world.GetNode(WorldNodeType.NewBorn);
    }
    /// <summary>
    /// 生成菱形格子
    /// </summary>
    private void CreateRhombusTiles() {
        WorldModel worldModel = ConfigContext.Instance.proxy.world;
		for (int i = 0; i < worldSize.row; i++) {
			int row = i + 1;
			for (int j = 0; j < worldSize.column; j++) {
				int column = j + 1;
				// Columns interleave between rows: even i (rows 1, 3, ...) uses odd columns 1, 3,
				// 5, and odd i uses even columns, so i = 0, j = 2 gives row 1, column 5.
				if(i%2 == 0){
					column = j * 2 + 1;
				}else{
					column = j * 2 + 2;
				}
                Vector2 pos = GetPosition(row, column);

                WorldNodeModel mapNode = worldModel.GetNode(row, column);
                // A unit is recorded only where the world model has a node, but a tile is
                // instantiated for every cell of the grid.
                if (mapNode != null) {
	                WorldNodeUnit unit = new WorldNodeUnit();
                    unit.row = row;
                    unit.column = column;
					unit.id = (int)mapNode.ID;
					unit.name = "slot-" + unit.id + "-(" + LogicUtil.IntToCharactor(unit.column) + "," + unit.row + ")";
                    unit.size = new Vector2(slotSize.x, slotSize.y);
                    unit.position =  new Vector3(pos.x, pos.y);
                    unit.state = WorldNodeUnit.IslandState.Close_Unknow;
                    unit.info = mapNode;
                    allIslands.Add(unit);
                }

                GameObject tile = Instantiate(tilePrefab);
                tile.transform.SetParent(tileBox);
                tile.transform.localScale = Vector3.one;
                tile.transform.localPosition = GetPosition(row, column);
				tile.name = "slot-" + "-(" + LogicUtil.IntToCharactor(column) + "," + row + ")";

			}
		}
	}
    /// <summary>
    /// Cells step by half a slot in each direction, which makes adjacent diamonds overlap. Row 1,
    /// column 1 sits at x = -middle.x and y = +middle.y, the top-left of the centered grid.
    /// middle.y is a quarter of rows times slot height, because each row advances only half a slot.
    /// </summary>
    public Vector2 GetPosition(int row, int column) {
        Vector3 pos = Vector3.zero;
        Vector2 middle = new Vector2(slotSize.x * worldSize.column * 0.5f, slotSize.y * worldSize.row * 0.5f * 0.5f);
        pos.y = -(slotSize.y * (row - 1) * 0.5f) + middle.y;
        pos.x = slotSize.x * (column - 1) * 0.5f - middle.x;
        return pos;
    }
	void MoveToCenter(long id){
		WorldNodeUnit unit = GetSlotInAll (id);
		if (unit == null) {
			return;
		}
		MoveToCenter (unit.row, unit.column);
	}
    void MoveToCenter(int row, int column) {
        // Rows and columns are 1-based, so zero marks an unset cell and is ignored.
        if (row == 0 || column == 0) {
            return;
        }
        Vector2 middle = new Vector2(worldSize.row / 2.0f - 2, worldSize.column + 1);
        int top = Mathf.RoundToInt(row - middle.x);
        int left = Mathf.RoundToInt(middle.y - column);
        Vector2 pos = new Vector2(slotSize.x * 0.5f * left, slotSize.y * 0.5f * top);
        // The content panel's anchored position is tweened over 0.2 seconds via DOTween.
        contentBox.DOAnchorPos(pos, 0.2f);
    }

    private WorldNodeUnit GetSlotInAll(long id) {
        for (int i = 0; i < allIslands.Count; i++) {
            // Linear search by node ID; returns null when no recorded island matches.
            if (allIslands[i].info.ID == id) {
                return allIslands[i];
            }
        }
        return null;
    }
}
