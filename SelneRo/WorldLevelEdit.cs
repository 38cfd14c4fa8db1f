/*
 * Lays out a grid of interlocking diamond tiles under tileBox, driven from the inspector even in
 * edit mode. Setting isUpdate makes the next Update run CreateRhombusTiles once.
 * CreateRhombusTiles walks worldSize rows and half its columns, asks LogicUtil for each slot's
 * position, instantiates tilePrefab there and wires its click to TileClickHandler. Clear destroys
 * the views held in allSlots and empties that list.
 */
using UnityEngine;
using System.Collections.Generic;

using SelneRo.IO.Model;

[ExecuteInEditMode]
public class WorldLevelEdit : MonoBehaviour 
{
    public RectTransform tileBox;
    public GameObject tilePrefab;
    public SlotInfo worldSize = new SlotInfo (64, 36);
    public Vector2 slotSize = new Vector2 (288f, 150f);
    /// <summary>
    /// Acts as a one-shot trigger: Update resets it before building, so each time it is ticked the
    /// tiles are built once.
    /// </summary>
    public bool isUpdate;

    public List<WorldNodeUnit> allSlots;

    void Awake()
    {
        allSlots = new List<WorldNodeUnit> ();
    }

    void Update()
    {
        if (isUpdate)
        {
            // Cleared before building, so an exception thrown during CreateRhombusTiles does not
            // cause a rebuild attempt on every later Update.
            isUpdate = false;
            CreateRhombusTiles ();
        }
    }

    void CreateRhombusTiles()
    {
        WorldModel proxy = ConfigContext.Instance.proxy.world;
        // Each row holds half the columns, e.g. 64 columns give 32 tiles per row.
        int columnCount = Mathf.RoundToInt (worldSize.column * 0.5f);
        for (int row = 0; row < worldSize.row; row++) 
        {
            // Rows and columns are 1-based. For example, row index 1 with column index 0 gives r =
            // 2 and c = 0 * 2 + 2 = 2.
            int r = row + 1;
            for (int column = 0; column < columnCount; column++) 
            {
                int c = column + 1;
                // Even row indices use columns 1, 3 … 63 and odd ones use 2, 4 … 64, so
                // neighbouring rows interlock into diamonds.
                if (row % 2 == 0) 
                {
                    c = column * 2 + 1;                    
                }
                else 
                {
                    c = column * 2 + 2;
                }

                Vector2 pos = LogicUtil.GetWorldNodePosition (new SlotInfo (r , c), slotSize, worldSize);
                WorldNodeUnit wn = new WorldNodeUnit ();
                wn.row = r;
                wn.column = c;
                wn.name = string.Format ("slot-{0}-({1},{2})", wn.id , LogicUtil.IntToCharactor (wn.column), wn.row);
                wn.size = new Vector2( slotSize.x, slotSize.y);
                wn.position = new Vector3 (pos.x,pos.y);
                wn.state = WorldNodeUnit.IslandState.Close_Unknow;


                GameObject go = Object.Instantiate (tilePrefab);
                WorldTileComponent tile = go.GetComponent<WorldTileComponent> ();

                string title = LogicUtil.IntToCharactor (c) + "," + r;
                go.name = "slot--(" + title + ")";
                // Without a WorldTileComponent the tile is still placed, just unlabelled and not
                // clickable.
                if (tile != null)
                {
                    tile.UpdateLabel (title);
                    tile.AddListener (TileClickHandler);
                }
                // SetParent keeps the world transform, so scale and local position are reset
                // afterwards.
                go.transform.SetParent (tileBox);
                go.transform.localScale = Vector3.one;
                // pos is a Vector2, so the tile's local z becomes 0.
                go.transform.localPosition = pos;
            }
        }
    }

    void TileClickHandler(WorldTileComponent tile)
    {
        // Clicks are only logged, and the clicked tile is not used.
        Debug.LogWarning ("TileClickHandler....");
    }

    void Clear()
    {
        for (int i = 0; i < allSlots.Count; i++)
        {
            Object.Destroy (allSlots [i].view);
        }
        allSlots.Clear ();
    }
}
