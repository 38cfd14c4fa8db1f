/*
 * Each frame, also in edit mode, turns arrowTarget to the euler angles LogicUtil.GetDirection2
 * derives from aimTarget and startTarget. It also builds a 100-pixel screen square around
 * startTarget for LogicUtil.IsInScreen. It needs Camera.main and all three targets set.
 */
using UnityEngine;
using ZStart.Core.Util;

/// <summary>
/// 方向测试/
/// </summary>
[ExecuteInEditMode]
public class DirectionTest : MonoBehaviour
{
    public Transform startTarget;
    public Transform aimTarget;
    public Transform arrowTarget;
    public Vector3 eular = Vector3.zero;
    public float angle;
    public bool isUpdate = false;

    public Vector3 direction;
    public DrawLineTool lineTool;
    public Bounds bounds = new Bounds();
    public Vector3 boundCenter = Vector3.zero;

    void Start()
    {

    }

    void Update()
    {
        Vector3 startPos = Camera.main.WorldToScreenPoint(startTarget.position);
        // Centred on the start point: a screen position of (400, 300) gives x 350–450 and y
        // 250–350.
        Rect viewPort = new Rect(startPos.x - 50, startPos.y - 50, 100, 100);

        arrowTarget.eulerAngles = LogicUtil.GetDirection2(aimTarget.position, startTarget.position);

        bool isIn = LogicUtil.IsInScreen(viewPort);
    }
}
