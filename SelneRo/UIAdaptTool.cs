using UnityEngine;
using ZStart.Core;
/// <summary>
///     后期作用: IOS X粒子背景适配
/// UIRoot自动适配.
/// 海报界面
/// 按照画布的高度与固定一个宽度，通过两个固定比值计算UIRoot的分辨率
/// 适配方式1是://按照比值缩放
/// 缺陷是画布大小固定,靠中心缩放，所以会出现上下两端没有内容的问题
/// </summary>
[ExecuteInEditMode]
public class UIAdaptTool : ZUIBehaviour {
	/// <summary>
	/// The update now.
	/// </summary>
	public bool isUpdate;

	/// <summary>
	/// UI界面标准大小，专门提供给NGUI使用
	/// 不使用
	/// 具体场景另外计算.
	/// </summary>
	public Vector2 standardSize = new Vector2(640, 960);

	/// <summary>
	/// The screen size.
	/// </summary>
	public Vector2 screenSize = Vector2.zero;

	/// <summary>
	/// The actual size.
	/// </summary>
	public Vector2 actualSize = Vector2.zero;

	public ParticleSystem[] particles;

	public bool updateParticeScale = false;

	/// <summary>
	/// The ratio.
	/// </summary>
	public float ratio = 1;

	protected override void Start() {
		// The height is read once here. Every later AdaptScreen scales this stored value, not the
		// current one.
		actualSize = new Vector2(mTransform.rect.width, mTransform.rect.height);

		screenSize.x = Screen.width;
		screenSize.y = Screen.height;
	}

	private void Update() {
		if (isUpdate) {
			// isUpdate is a one-shot trigger that clears itself, so each tick adapts once.
			isUpdate = false;
			AdaptScreen();
		}
	}

	/// <summary>
	/// 固定值的方式控制高度.
	/// </summary>
	private void AdaptScreen() {
		// 根据高度缩放
		ratio = (float)Screen.height / standardSize.y / ((float)Screen.width / standardSize.x);

		//计算后的实际大小
		float tHeight = actualSize.y * ratio;

		// For example, with a 640x960 standard and a 640x1280 screen, ratio = 1.333, so a 960
		// height becomes 1280. A sizeDelta width of 0 keeps the width equal to the anchor span.
		mTransform.sizeDelta = new Vector2(0, tHeight);
	}
}
