/*
 * Computes a screen-space Rect for this object. The centre is its screen point from the scene or
 * UI camera, and the size is size scaled from a 960x640 reference screen. The y origin is measured
 * from the top edge of the screen.
 */
using UnityEngine;
using ZStart.Core;

/// <summary>
/// UI上的物体大小和实际显示大小匹配.
/// 通过Rect信息与UITexture补图
/// </summary>
public class ObjectSizeTool : ZBehaviourBase {
	/// <summary>
	/// UI界面相机.
	/// </summary>
	public Camera uiCamera;

	/// <summary>
	/// 实际UI上显示的大小.
	/// </summary>
	public Vector2 size;

	/// <summary>
	/// true 用于地图界面同一相机
	/// false 用于UI界面是相机
	/// </summary>
	public bool isMap = false;

	private Vector2 zoomScale;

	private void Awake() {
		if (isMap) {
			uiCamera = GameObject.Find("SceneCamera").GetComponent<Camera>();
		} else {
			uiCamera = GameObject.Find("UICamera").GetComponent<Camera>();
		}
	}

	/// <summary>
	/// 获取当前物体以UI显示的大小.
	/// </summary>
	/// <returns>当前物体以UI显示的大小</returns>
	public Rect GetObjectSize() {
		// Each call looks the camera up by object name again, so a change to isMap after Awake
		// takes effect here.
		if (isMap) {
			uiCamera = GameObject.Find("SceneCamera").GetComponent<Camera>();
		} else {
			uiCamera = GameObject.Find("UICamera").GetComponent<Camera>();
		}

		// On a 1920x1280 screen both factors are 2, so a size of (100,50) becomes 200x100.
		zoomScale = new Vector2(Screen.width / 960f, Screen.height / 640f);

		Rect rtSize = new Rect(0, 0, 0, 0);

		Vector3 pos = uiCamera.WorldToScreenPoint(transform.position);

		rtSize.width = size.x * zoomScale.x;
		rtSize.height = size.y * zoomScale.y;

		rtSize.x = pos.x - rtSize.width / 2f;
		// Example: with the screen point y at 300, a height of 100 and a screen height of 1280, y
		// = 1280 - 350 = 930.
		rtSize.y = Screen.height - (pos.y + rtSize.height / 2f);

		return rtSize;
	}
}
