/*
 * Rotates targetTransform when the user drags with the left mouse button, and moves sceneCamera
 * with the scroll wheel. A press starts a coroutine that projects the cursor onto a fixed plane
 * and records the direction from the target to the hit point. While the button stays held, each
 * later frame applies the turn from that start direction to the current one on top of the
 * press-time rotation.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// 原理.鼠标按下时，以本地坐标，为依据改变本地坐标旋转
/// 地图编辑Mode面板的操作.
/// </summary>
public class ModeRotateTool : MonoBehaviour {
	/// <summary>
	/// 旋转物体.
	/// </summary>
	public Transform targetTransform;

	/// <summary>
	/// 场景摄像机.
	/// </summary>
	public Camera sceneCamera;

	private void Start() {

	}

	private void Update() {
		// 旋转Z
		if (Input.GetMouseButtonDown(0)) {
			// A new coroutine starts on each press and ends on its own once the button is
			// released.
			StartCoroutine(RotateAxieZ());
		}

		// 场景摄像机放大／缩小
		float scroll = Input.GetAxis("Mouse ScrollWheel");
		Vector3 originPosition = sceneCamera.transform.position;
		// Example: a scroll of 0.1 moves the camera from (0,5,-10) to (0.1,5.1,-9.9), a diagonal
		// step.
		Vector3 currentPosition = new Vector3(originPosition.x + scroll, originPosition.y + scroll, originPosition.z + scroll);
		sceneCamera.transform.position = currentPosition;
	}

	//*只围绕x轴旋转*/
	private IEnumerator RotateAxieX() {
		// With normal +z and distance 500, this is the plane z = -500.
		Plane plane = new Plane(Vector3.forward, 500f);
		float dist = 0;

		Ray ray = sceneCamera.ScreenPointToRay(Input.mousePosition);
		// If the ray misses, for instance because it runs parallel to the plane, nothing rotates
		// for this press.
		if (!plane.Raycast(ray, out dist)) {
			yield break;
		}

		Vector3 downPoint = ray.GetPoint(dist);
		Vector3 startDirection = downPoint - targetTransform.position;
		// Zeroing x keeps only the y-z part, so FromToRotation yields a turn about the x axis.
		startDirection.x = 0;
		Quaternion originRot = targetTransform.rotation;
		yield return null;

		//检测旋转
		while (Input.GetMouseButton(0)) {
			ray = sceneCamera.ScreenPointToRay(Input.mousePosition);
			if (plane.Raycast(ray, out dist)) {
				downPoint = ray.GetPoint(dist);
				Vector3 currentDirection = downPoint - targetTransform.position;
				currentDirection.x = 0;
				Quaternion delta = Quaternion.FromToRotation(startDirection, currentDirection);
				// Applying delta to the press-time rotation, rather than accumulating it, makes
				// the result depend only on the start and current cursor points.
				targetTransform.rotation = originRot * delta;
			}
			yield return null;
		}
	}

	/*只围绕z轴旋转*/
	private IEnumerator RotateAxieZ() {
		// This is the plane y = -500.
		Plane plane = new Plane(Vector3.up, 500f);
		float dist = 0;

		Ray ray = sceneCamera.ScreenPointToRay(Input.mousePosition);
		if (!plane.Raycast(ray, out dist)) {
			yield break;
		}

		Vector3 downPoint = ray.GetPoint(dist);
		Vector3 startDirection = downPoint - targetTransform.position;
		// Zeroing z keeps the x-y part, so the delta turns about the z axis.
		startDirection.z = 0;
		Quaternion originRot = targetTransform.rotation;
		yield return null;

		//检测旋转
		while (Input.GetMouseButton(0)) {
			ray = sceneCamera.ScreenPointToRay(Input.mousePosition);
			if (plane.Raycast(ray, out dist)) {
				downPoint = ray.GetPoint(dist);
				Vector3 currentDirection = downPoint - targetTransform.position;
				currentDirection.z = 0;
				Quaternion delta = Quaternion.FromToRotation(startDirection, currentDirection);
				targetTransform.rotation = originRot * delta;
			}
			yield return null;
		}
	}
}
