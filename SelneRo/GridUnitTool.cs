/*
 * Represents one grid tile. GridTool sets its row, column, size and six neighbour links, and the
 * tile exposes its connections and position through IPathNode. Fill marks the tile occupied, and a
 * Hero-type tile also marks every linked neighbour, so one hero blocks up to seven tiles from
 * GridTool's spawn lookups. Selected likewise flags the tile and its neighbours, which hides their
 * plain white outline.
 */
using UnityEngine;
using System.Collections.Generic;
using SelneRo.Fight;
using ZStart.Core;
using SelneRo.Fight.Enum;

[ExecuteInEditMode]
public class GridUnitTool : ZBehaviourBase, IPathNode<GridUnitTool>
{
    public int row;
    public int column;

    public GridUnitTool upTile;
    public GridUnitTool downTile;
    public GridUnitTool leftTile;
    public GridUnitTool rightTile;

    public GridUnitTool topTile;
    public GridUnitTool bottomTile;

    public bool isFill;
    public bool isSelected;
    public List<GridUnitTool> connections;

    public float gizmoScale = 1f;
    public Vector2 size = Vector2.zero;

    public GridPriorityEnum priority = GridPriorityEnum.Grade_1;
    public GridTypeEnum type = GridTypeEnum.Monster;
    public TeamType team = TeamType.Blue;



    public bool Invalid
    {
        get
        {
            // Unity overloads == so that a destroyed component compares equal to null, so this
            // turns true once the tile is destroyed even while references to it remain.
            return this == null;
        }
    }

    public List<GridUnitTool> Connections {
        get
        {
            return connections;
        }
    }

    public Vector3 Position {
        get
        {
            return mTransform.position;
        }
    }

    void OnDrawGizmos()
    {
        if (!this.enabled)
        {
            return;
        }

        Gizmos.color = Color.white;
       
        // Tiles flagged by Selected skip this white outline.
        if (!isSelected)
        {
            DrwaGizmos(transform.position);
        }

        // A tile with no team, or with the type whose value is 0, gets no marker sphere.
        if (team == TeamType.None || type == 0)
        {
            return;
        }

        // Marker colours: red heroes are red and other red tiles magenta, blue heroes are blue and
        // other blue tiles green, and any other team is white.
        if (team == TeamType.Red)
        {
            if (type == GridTypeEnum.Hero)
            {
                Gizmos.color = Color.red;
            }
            else
            {
                Gizmos.color = Color.magenta;
            }
        }
        else if (team == TeamType.Blue)
        {
            if (type == GridTypeEnum.Hero)
            {
                Gizmos.color = Color.blue;
            }
            else
            {
                Gizmos.color = Color.green;
            }
        }
        else
        {
            Gizmos.color = Color.white;
        }

        // The radius is a fixed 0.006 world units and does not follow gizmoScale.
        Gizmos.DrawSphere(transform.position, 0.006f);        
    }

    void OnDrawGizmosSelected()
    {
        // When the tile is picked in the editor, it is outlined in black and each linked neighbour
        // in its own colour: up red, down yellow, left blue, right cyan, top magenta, bottom
        // green.
        Gizmos.color = Color.black;

        DrwaGizmos(transform.position);

        if (upTile != null)
        {
            Gizmos.color = Color.red;
            DrwaGizmos(upTile.transform.position);
        }

        if (downTile != null)
        {
            Gizmos.color = Color.yellow;
            DrwaGizmos(downTile.transform.position);
        }

        if (leftTile != null)
        {
            Gizmos.color = Color.blue;
            DrwaGizmos(leftTile.transform.position);
        }

        if (rightTile != null)
        {
            Gizmos.color = Color.cyan;
            DrwaGizmos(rightTile.transform.position);
        }

        if (topTile != null)
        {
            Gizmos.color = Color.magenta;
            DrwaGizmos(topTile.transform.position);
        }

        if (bottomTile != null)
        {
            Gizmos.color = Color.green;
            DrwaGizmos(bottomTile.transform.position);
        }
    }

    public void Selected(bool select)
    {
        // Missing links are skipped, and every existing neighbour receives the same value as this
        // tile.
        isSelected = select;

        if (upTile != null)
        {
            upTile.isSelected = select;
        }

        if (downTile != null)
        {
            downTile.isSelected = select;
        }

        if (leftTile != null)
        {
            leftTile.isSelected = select;
        }

        if (rightTile != null)
        {
            rightTile.isSelected = select;
        }

        if (topTile != null)
        {
            topTile.isSelected = select;
        }

        if (bottomTile != null)
        {
            bottomTile.isSelected = select;
        }
    }


    public void Fill(bool fill)
    {
        isFill = fill;

        // Only hero tiles spread the value, and neighbours receive it whether it fills or clears.
        if (type == GridTypeEnum.Hero)
        {
            if (upTile != null)
            {
                upTile.isFill = fill;
            }

            if (downTile != null)
            {
                downTile.isFill = fill;
            }

            if (leftTile != null)
            {
                leftTile.isFill = fill;
            }

            if (rightTile != null)
            {
                rightTile.isFill = fill;
            }

            if (topTile != null)
            {
                topTile.isFill = fill;
            }

            if (bottomTile != null)
            {
                bottomTile.isFill = fill;
            }
        }
    }

    void DrwaGizmos(Vector3 center)
    {
        Vector2 top = new Vector2(center.x, center.y + size.y * 0.5f * gizmoScale);
        Vector2 bottom = new Vector2(center.x, center.y - size.y * 0.5f * gizmoScale);
        Vector2 left = new Vector2(center.x - size.x * 0.5f * gizmoScale, center.y);
        Vector2 right = new Vector2(center.x + size.x * 0.5f * gizmoScale, center.y);

        Gizmos.DrawLine(top, right);
        Gizmos.DrawLine(right, bottom);
        Gizmos.DrawLine(bottom, left);
        Gizmos.DrawLine(left, top);
    }
}
