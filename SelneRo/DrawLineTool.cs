using UnityEngine;
using System.Collections.Generic;

public class DrawLineTool : MonoBehaviour
{
    public Material lineMat;
    public LineRenderer lineRender;
    public List<Transform> points;

    void Awake()
    {
        points = new List<Transform>();
    }

    public void UpdatePoints(Transform from, Transform to)
    {
        points.Clear();
        points.Add(from);
        points.Add(to);
    }

    public void UpdatePoints(Transform[] array)
    {
        points.Clear();
        points.AddRange(array);
    }

    /// <summary>
    /// Draws one GL segment for each consecutive pair of points, so n points give n-1 lines and a
    /// single point draws nothing.
    /// </summary>
    void DrawConnectingLines()
    {
        if (points != null && points.Count > 0)
        {
            for (int i = 0; i < points.Count - 1; i++)
            {
                Vector3 from = points[i].position;
                Vector3 to = points[i + 1].position;

                lineMat.SetPass(0);
                GL.Begin(GL.LINES);
                // The vertex colour copies the material colour, alpha included.
                GL.Color(new Color(lineMat.color.r, lineMat.color.g, lineMat.color.b, lineMat.color.a));
                GL.Vertex3(from.x, from.y, from.z);
                GL.Vertex3(to.x, to.y, to.z);
                GL.End();
            }
        }
    }

    /// <summary>
    /// Unity calls OnPostRender only on components on a camera, so in play this has to sit on a
    /// camera to draw.
    /// </summary>
    void OnPostRender()
    {
        DrawConnectingLines();
    }

    void OnDrawGizmos()
    {
        DrawConnectingLines();
    }
}
