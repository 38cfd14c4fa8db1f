/*
 * Draws editor gizmos that mark this object's position and orientation: an optional sphere and
 * three arrows along its local axes, blue for forward, green for up and red for right. When the
 * object is selected, a sphere in selectedColor is also drawn at the same spot.
 */
using UnityEngine;

/// <summary>
/// 用来调试触发区域的球形.
/// </summary>
[ExecuteInEditMode]
public class WaypointTool : MonoBehaviour {

	/// <summary>
	/// 球形大小.
	/// </summary>
	public float gizmoSize = 0.5f;

	/// <summary>
	/// 是否显示球形.
	/// </summary>
	public bool spherePoint = true;

	/// <summary>
	/// 球形颜色.
	/// </summary>
	public Color sphereColor = Color.white;

	/// <summary>
	/// 选中颜色.
	/// </summary>
	public Color selectedColor = Color.red;

	/// <summary>
	/// 球形缩放.
	/// </summary>
	public float sphereScale = 0.1f;

	/// <summary>
	/// 球形绘制.
	/// </summary>
	private void OnDrawGizmos() {
		if (!this.enabled)
			return;

		if (spherePoint) {
			Gizmos.color = sphereColor;
			// The radius is sphereScale times gizmoSize, so the defaults give 0.1 * 0.5 = 0.05.
			Gizmos.DrawSphere(transform.position, sphereScale * gizmoSize);
		}

		Gizmos.color = Color.blue;
		// The shaft runs from the position to gizmoSize along forward, which is 0.5 units by
		// default.
		Gizmos.DrawLine(transform.position, transform.position + transform.forward * gizmoSize * 1);
		// Each head line starts at the tip and ends at 80% of the shaft, offset sideways by 20% of
		// gizmoSize. The four lines fan up, down, right and left to form a pyramid head. With a
		// gizmoSize of 0.5, the head is 0.1 long and 0.1 out on each side.
		Gizmos.DrawLine(transform.position + transform.forward * gizmoSize * 1, transform.position + transform.forward * gizmoSize * 0.8f + transform.up * gizmoSize * 0.2f);
		Gizmos.DrawLine(transform.position + transform.forward * gizmoSize * 1, transform.position + transform.forward * gizmoSize * 0.8f + transform.up * gizmoSize * -0.2f);
		Gizmos.DrawLine(transform.position + transform.forward * gizmoSize * 1, transform.position + transform.forward * gizmoSize * 0.8f + transform.right * gizmoSize * 0.2f);
		Gizmos.DrawLine(transform.position + transform.forward * gizmoSize * 1, transform.position + transform.forward * gizmoSize * 0.8f + transform.right * gizmoSize * -0.2f);

		Gizmos.color = Color.green;
		// The green arrow marks local up, and its head lines fan toward forward and right.
		Gizmos.DrawLine(transform.position, transform.position + transform.up * gizmoSize);
		Gizmos.DrawLine(transform.position + transform.up * gizmoSize * 1, transform.position + transform.up * gizmoSize * 0.8f + transform.forward * gizmoSize * 0.2f);
		Gizmos.DrawLine(transform.position + transform.up * gizmoSize * 1, transform.position + transform.up * gizmoSize * 0.8f + transform.forward * gizmoSize * -0.2f);
		Gizmos.DrawLine(transform.position + transform.up * gizmoSize * 1, transform.position + transform.up * gizmoSize * 0.8f + transform.right * gizmoSize * 0.2f);
		Gizmos.DrawLine(transform.position + transform.up * gizmoSize * 1, transform.position + transform.up * gizmoSize * 0.8f + transform.right * gizmoSize * -0.2f);

		Gizmos.color = Color.red;
		// The red arrow marks local right, and its head lines fan toward up and forward.
		Gizmos.DrawLine(transform.position, transform.position + transform.right * gizmoSize);
		Gizmos.DrawLine(transform.position + transform.right * gizmoSize * 1, transform.position + transform.right * gizmoSize * 0.8f + transform.up * gizmoSize * 0.2f);
		Gizmos.DrawLine(transform.position + transform.right * gizmoSize * 1, transform.position + transform.right * gizmoSize * 0.8f + transform.up * gizmoSize * -0.2f);
		Gizmos.DrawLine(transform.position + transform.right * gizmoSize * 1, transform.position + transform.right * gizmoSize * 0.8f + transform.forward * gizmoSize * 0.2f);
		Gizmos.DrawLine(transform.position + transform.right * gizmoSize * 1, transform.position + transform.right * gizmoSize * 0.8f + transform.forward * gizmoSize * -0.2f);
	}

	/// <summary>
	/// 球形绘制.
	/// </summary>
	private void OnDrawGizmosSelected() {
		// It has the same centre and radius as the normal sphere, so selection shows as a change
		// of colour. It is drawn whatever spherePoint or enabled is set to.
		Gizmos.color = selectedColor;
		Gizmos.DrawSphere(transform.position, sphereScale * gizmoSize);
	}
}
