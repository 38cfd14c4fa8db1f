/*
 * Builds a staggered grid of tile prefabs, links each tile to six neighbours, and answers spawn
 * queries using each tile's fill state, team, type and priority. Ticking isCreate or isUpdate in
 * the Inspector works as a one-shot button. CreateGrids must run before UpdateGrids, because only
 * UpdateGrids fills the neighbour links, and it finds tiles by row and column in allSpawns. Spawn
 * lookups skip tiles whose isFill is set by GridUnitTool.Fill and cleared by ResetTiles.
 */
using UnityEngine;
using System.Collections.Generic;
using SelneRo.Fight;
using SelneRo.Fight.Enum;
using ZStart.Core;

[ExecuteInEditMode]
public class GridTool : ZBehaviourBase
{
    public GameObject tilePrefab;
    public Transform itemParent;
    public List<GridUnitTool> allSpawns;
    public bool isUpdate;
    public bool isCreate;
    public GameObject selectedObj;
    public float gizmoScale = 1f;
    public Vector2 offPos = new Vector2(10f, 0f);
    public Vector2 gridRC = new Vector2(3, 6);
    public Vector2 gridSize = Vector2.one;

    void Update()
    {
        if (isCreate)
        {
            // The flag is cleared before the work so the action runs once. When both flags are set
            // in one frame, creation runs first, so the new links point to the new tiles.
            isCreate = false;
            CreateGrids();
        }

        if (isUpdate)
        {
            isUpdate = false;

            UpdateGrids();
        }
    }

    void OnDrawGizmos()
    {
        
    }

    /// <summary>
    /// Outlines a diamond whose points lie half a cell, times gizmoScale, above, below, left and
    /// right of the centre.
    /// </summary>
    void DrwaGizmos(Vector3 center)
    {
        Vector2 top = new Vector2(center.x, center.y + gridSize.y* 0.5f*gizmoScale);
        Vector2 bottom = new Vector2(center.x, center.y - gridSize.y * 0.5f * gizmoScale);
        Vector2 left = new Vector2(center.x - gridSize.x * 0.5f * gizmoScale , center.y);
        Vector2 right = new Vector2(center.x + gridSize.x * 0.5f * gizmoScale, center.y);

        Gizmos.DrawLine(top, right);
        Gizmos.DrawLine(right, bottom);
        Gizmos.DrawLine(bottom, left);
        Gizmos.DrawLine(left, top);
    }

    void UpdateGrids()
    {
        for (int i = 0; i < allSpawns.Count; i++)
        {
            GridUnitTool gridUnit = allSpawns[i];

            // Odd rows are shifted half a cell to the right, so an even row's diagonal neighbours
            // start one column to the left. For example, tile (2,3) gets up (1,2), right (1,3),
            // down (3,3) and left (3,2), while odd tile (1,3) gets up (0,3), right (0,4), down
            // (2,4) and left (2,3). Off-grid lookups give null.
            if (gridUnit.row % 2 == 0)
            {
                gridUnit.upTile = GetTile(gridUnit.row - 1, gridUnit.column - 1);
                gridUnit.rightTile = GetTile(gridUnit.row - 1, gridUnit.column);
                gridUnit.downTile = GetTile(gridUnit.row + 1, gridUnit.column);
                gridUnit.leftTile = GetTile(gridUnit.row + 1, gridUnit.column - 1);
            }
            else
            {
                gridUnit.upTile = GetTile(gridUnit.row - 1, gridUnit.column);
                gridUnit.rightTile = GetTile(gridUnit.row - 1, gridUnit.column + 1);
                gridUnit.downTile = GetTile(gridUnit.row + 1, gridUnit.column + 1);
                gridUnit.leftTile = GetTile(gridUnit.row + 1, gridUnit.column);
            }

            // Two rows apart is one full cell height, so these are the tiles straight above and
            // below in the same column.
            gridUnit.topTile = GetTile(gridUnit.row - 2, gridUnit.column);
            gridUnit.bottomTile = GetTile(gridUnit.row + 2, gridUnit.column);
        }
    }

    void CreateGrids()
    {
        for (int i = 0; i < allSpawns.Count; i++)
        {
            // DestroyImmediate is used because the component also runs in edit mode, where
            // deferred Destroy is not allowed.
            DestroyImmediate(allSpawns[i].gameObject);
        }

        allSpawns.Clear();


        for (int r = 0; r < gridRC.x; r++)
        {
            Vector3 center = Vector3.zero;
            // Rows step down half a cell height and odd rows shift half a cell width, so the cells
            // interlock as diamonds. With gridSize (1,1) and offPos (10,0), tile 1-2 sits at
            // (12.5, -0.5).
            center.y = (-gridSize.y * r * 1f * 0.5f) + offPos.y;

            for (int c = 0; c < gridRC.y; c++)
            {
                center.x = (gridSize.x * c * 1f) + offPos.x;

                if (r % 2 != 0)
                {
                    center.x = center.x + gridSize.x * 1f * 0.5f;
                }

                GameObject obj = GameObject.Instantiate(tilePrefab);
                obj.name = "Tile-" + r + "-" + c;
                obj.transform.parent = itemParent;
                obj.transform.localScale = Vector3.one;
                obj.transform.localPosition = new Vector3(center.x, center.y);

                GridUnitTool unit = obj.GetComponent<GridUnitTool>();

                // A prefab without GridUnitTool gets one added, so every spawned tile has a unit
                // to link.
                if (unit == null)
                {
                    unit = obj.AddComponent<GridUnitTool>();
                }

                unit.row = r;
                unit.column = c;
                unit.gizmoScale = gizmoScale;
                unit.size = new Vector2(gridSize.x, gridSize.y);

                allSpawns.Add(unit);
            }
        }
    }

    /// <summary>
    /// Linear search that returns null when no tile matches, which UpdateGrids relies on at the
    /// grid edges.
    /// </summary>
    GridUnitTool GetTile(int row, int column)
    {
        for (int i = 0; i < allSpawns.Count; i++)
        {
            if (allSpawns[i].row == row && allSpawns[i].column == column)
            {
                return allSpawns[i];
            }
        }

        return null;
    }


    List<GridUnitTool> GetSpawnTiles(GridPriorityEnum priotity)
    {
        List<GridUnitTool> list = new List<GridUnitTool>();

        for (int i = 0; i < allSpawns.Count; i++)
        {
            if (allSpawns[i].priority == priotity && allSpawns[i].isFill == false)
            {
                list.Add(allSpawns[i]);
            }
        }

        return list;
    }

    public bool HasTile(GridUnitTool tile)
    {
        for (int i = 0; i < allSpawns.Count; i++)
        {
            // Only the same component instance matches.
            if (allSpawns[i] == tile)
            {
                return true;
            }
        }

        return false;
    }
    
    List<GridUnitTool> GetEmptySpawnTiles()
    {
        List<GridUnitTool> list = new List<GridUnitTool>();

        for (int i = 0; i < allSpawns.Count; i++)
        {
            if (allSpawns[i].isFill == false)
            {
                list.Add(allSpawns[i]);
            }
        }

        return list;
    }

    public void ResetTiles()
    {
        for (int i = 0; i < allSpawns.Count; i++)
        {
            allSpawns[i].isFill = false;
        }
    }


    /// <summary>
    /// Returns a new empty list whatever tiles are passed.
    /// </summary>
    public List<GridUnitTool> FindPath(GridUnitTool startTile, GridUnitTool endTile)
    {
        List<GridUnitTool> nodeList = new List<GridUnitTool>();        
              
        return nodeList;
    }


    /// <summary>
    /// Always returns true and hands back aimTile unchanged as the next tile.
    /// </summary>
    public bool MoveTo(GridUnitTool startTile, GridUnitTool aimTile, out GridUnitTool nextTile)
    {
        nextTile = aimTile;
        return true;
    }


    /// <summary>
    /// Picks uniformly among free tiles that match both team and type, across all priorities. The
    /// int Random.Range excludes its upper bound, so the index stays in range; the result is null
    /// when nothing matches.
    /// </summary>
    public GridUnitTool GetSpawnTile(TeamType team, GridTypeEnum type)
    {
        List<GridUnitTool> fillVacancy = GetEmptySpawnTiles();
        List<GridUnitTool> matchTypes = new List<GridUnitTool>();

        for (int i = 0; i < fillVacancy.Count; i++)
        {
            if (fillVacancy[i].team == team && fillVacancy[i].type == type)
            {
                matchTypes.Add(fillVacancy[i]);
            }
        }



        if (matchTypes.Count == 0)
        {
            return null;
        }

        int index = UnityEngine.Random.Range(0, matchTypes.Count);

        return matchTypes[index];
    }


    /// <summary>
    /// Tries grades 1 to 6 in order and draws at random from the first grade that still has a free
    /// tile, ignoring team and type. With Grade_1 full and two Grade_2 tiles free, one of those two
    /// is returned; the result is null when none of the six grades has a free tile.
    /// </summary>
    public GridUnitTool GetMonsterSpawnTile()
    {
        List<GridUnitTool> fillVacancy = GetSpawnTiles(GridPriorityEnum.Grade_1);

        if (fillVacancy.Count == 0)
        {
            fillVacancy = GetSpawnTiles(GridPriorityEnum.Grade_2);
        }

        if (fillVacancy.Count == 0)
        {
            fillVacancy = GetSpawnTiles(GridPriorityEnum.Grade_3);
        }

        if (fillVacancy.Count == 0)
        {
            fillVacancy = GetSpawnTiles(GridPriorityEnum.Grade_4);
        }

        if (fillVacancy.Count == 0)
        {
            fillVacancy = GetSpawnTiles(GridPriorityEnum.Grade_5);
        }

        if (fillVacancy.Count == 0)
        {
            fillVacancy = GetSpawnTiles(GridPriorityEnum.Grade_6);
        }

        if (fillVacancy.Count == 0)
        {
            return null;
        }

        int index = UnityEngine.Random.Range(0, fillVacancy.Count);

        return fillVacancy[index];
    }


    /// <summary>
    /// Like the two-argument overload, but limited to free tiles of the given priority.
    /// </summary>
    public GridUnitTool GetSpawnTile(TeamType team, GridTypeEnum type, GridPriorityEnum priority)
    {
        List<GridUnitTool> fillVacancy = GetSpawnTiles(priority);
        List<GridUnitTool> matchTypes = new List<GridUnitTool>();

        for (int i = 0; i < fillVacancy.Count; i++)
        {
            if (fillVacancy[i].team == team && fillVacancy[i].type == type)
            {
                matchTypes.Add(fillVacancy[i]);
            }
        }

        if (matchTypes.Count == 0)
        {
            return null;
        }

        int index = UnityEngine.Random.Range(0, matchTypes.Count);

        return matchTypes[index];
    }

}
