using UnityEngine;
using ZStart.Core;

/// <summary>
///     后期辅助Rect延迟加载: 自适应高度的空白区域，例如海报界面背景.
/// </summary>
[ExecuteInEditMode]
public class UIHeightAdaptTool : ZUIBehaviour {
	/// <summary>
	/// The update now.
	/// </summary>
	public bool isUpdate;
	/// <summary>
	/// The standard size.
	/// </summary>
	public Vector2 standardSize = new Vector2(640, 960);

	/// <summary>
	/// The off size.
	/// </summary>
	public Vector2 offSize = new Vector2(50, 50);

	/// <summary>
	/// Update this instance.
	/// </summary>
	private void Update() {
		if (isUpdate) {
			isUpdate = false;
			ZLog.isLog = true;

			//普通屏大小960 640
			float h = Screen.height;
			// For example, with a screen height of 1136, the size is (690, (1136 - 640) * 0.5 +
			// 50) = (690, 298).
			mTransform.sizeDelta = new Vector2(standardSize.x + offSize.x, (h - 640) * 0.5f + offSize.y);
		}
	}
}
