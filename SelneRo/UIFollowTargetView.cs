using UnityEngine;
using ZStart.Core;

/// <summary>
/// 自动无限制跟随替身怪
/// UI层的Bar节点挂载
/// </summary>
public class UIFollowTargetView : MonoBehaviour {

	/// <summary>
	/// The target.
	/// </summary>
	public Transform target;

	/// <summary>
	/// UI随目标上下偏移值.
	/// </summary>
	public float offY;

	/// <summary>
	/// My transform.
	/// </summary>
	private Transform mTrans;

	/// <summary>
	/// The m game camera.
	/// </summary>
	public Camera mGameCamera;

	/// <summary>
	/// The m U ICamera.
	/// </summary>
	public Camera mUICamera;

	/// <summary>
	/// 是否重定缩放.
	/// </summary>
	public bool resetScale;

	/// <summary>
	/// 记录镜头距离.
	/// </summary>
	public float dis;

	/// <summary>
	/// 将是否已经获取模型高度标志位改为异步加载处理
	/// 防止Awake初始化时还未创建模型.
	/// </summary>
	private bool isGetModleBounds = false;

	/// <summary>
	/// The orgin dis.
	/// </summary>
	public float orginDis = 6;

	/// <summary>
	/// Awake this instance.
	/// </summary>
	private void Awake() {
		mTrans = this.transform;
	}

	private void Start() {
		// With no target set, the view follows itself.
		if (target == null)
			target = mTrans;
	}

	private void LateUpdate() {
		// All three cameras must be present. Until they are, mGameCamera is refetched from
		// Camera.main each frame.
		if (target != null && Camera.main != null && mUICamera != null && mGameCamera != null) {
			// 计算摄像机距离
			dis = Vector3.Distance(target.position, mGameCamera.transform.position);

			if (resetScale) {
				// For example, with orginDis 6 at distance 12, the scale is 0.5.
				mTrans.localScale = Vector3.one * orginDis / dis;
			}

			// 头顶血条的位置
			if (!isGetModleBounds) {
				// The bar height is read once, from the first skinned mesh, as its bounds height
				// plus 0.1. Without one, offY keeps its inspector value.
				SkinnedMeshRenderer smr = target.GetComponentInChildren<SkinnedMeshRenderer>();
				if (smr) {
					offY = smr.bounds.size.y + 0.1f;
				}
				isGetModleBounds = true;
			}

			Vector3 headPos = target.position + new Vector3(0, offY, 0);

			// 切入UI摄像机坐标
			Vector3 screenPos = Camera.main.WorldToScreenPoint(headPos);
			mTrans.position = mUICamera.ScreenToWorldPoint(screenPos);
		} else {
			mGameCamera = Camera.main;
		}
	}
}
