/*
 * Resizes a RectTransform to the preferred size its LayoutGroup computes, plus a fixed margin.
 * Start fills in the group and the target from the same object when they are unassigned. The
 * layout system then calls SetLayoutHorizontal and SetLayoutVertical through ILayoutController.
 * Each call writes both axes, and only the axis being laid out drops to the bare margin when the
 * group reports no preferred size.
 */
using UnityEngine;
using UnityEngine.UI;
using ZStart.Core;

/// <summary>
/// 布局调整脚本.
/// 自动布局后，根据内容设置大小
/// 适用于横向或者竖向，只能一个方向.
/// </summary>
[RequireComponent(typeof(LayoutGroup))]
public class LayoutAdaptTool : ZBehaviourBase, ILayoutController {
	/// <summary>
	/// 布局控件.
	/// </summary>
	public LayoutGroup layoutGroup;
	/// <summary>
	/// 设置大小的节点.
	/// </summary>
	public RectTransform content;

	/// <summary>
	/// 计算结果添加的余量.
	/// </summary>
	public Vector2 offSize = Vector2.zero;

	/// <summary>
	/// 滑动方向.
	/// 目前只支持横向和纵向
	/// 0代表横向，1代表纵向.
	/// </summary>
	public RectTransform.Axis direction = RectTransform.Axis.Vertical;

	private void Start() {
		if (layoutGroup == null) {
			layoutGroup = GetComponent<LayoutGroup>();
		}

		if (content == null) {
			content = GetComponent<RectTransform>();
		}
	}

	/// <summary>
	/// 设置横向大小.
	/// </summary>
	public void SetLayoutHorizontal() {
		if (layoutGroup.preferredWidth > 0) {
			// Example: a preferred size of 300x120 with offSize (10,20) gives a sizeDelta of
			// 310x140.
			content.sizeDelta = new Vector2(layoutGroup.preferredWidth + offSize.x, layoutGroup.preferredHeight + offSize.y);
		} else {
			// 不移动内容或有父节点移动时
			content.sizeDelta = new Vector2(0 + offSize.x, layoutGroup.preferredHeight + offSize.y);
		}
	}

	/// <summary>
	/// 设置纵向大小.
	/// </summary>
	public void SetLayoutVertical() {
		// A zero or negative preferred height leaves only offSize.y on the vertical axis, while
		// the width still follows the group.
		if (layoutGroup.preferredHeight > 0) {
			content.sizeDelta = new Vector2(layoutGroup.preferredWidth + offSize.x, layoutGroup.preferredHeight + offSize.y);
		} else {
			// 不移动内容或有父节点移动时
			content.sizeDelta = new Vector2(layoutGroup.preferredWidth + offSize.x, 0 + offSize.y);
		}
	}
}
