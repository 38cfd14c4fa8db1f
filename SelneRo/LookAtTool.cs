/*
 * Yaws this object every frame to face the camera, which defaults to Camera.main in Awake.
 */
using UnityEngine;
using ZStart.Core;

/// <summary>
/// 看向主相机.
/// 适用于不规则形状的物体，看向主相机时，箭头方向
/// </summary>
public class LookAtTool : ZBehaviourBase {
	/// <summary>
	/// 主相机
	/// </summary>
	public Camera targetCam;

	private Vector3 _dir;

	private void Awake() {
		if (targetCam == null) {
			targetCam = Camera.main;
		}
	}

	private void Update() {
		_dir = targetCam.transform.position - mTransform.position;
		// Only the height difference is kept, and subtracting it gives a target at the object's
		// own height, so the rotation is yaw only.
		_dir.x = _dir.z = 0.0f;

		this.mTransform.LookAt(targetCam.transform.position - _dir);
	}
}
