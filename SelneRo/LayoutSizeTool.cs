using UnityEngine;
using UnityEngine.UI;
using ZStart.Core;

/// <summary>
///     后期期作用: 布局调整脚本.
/// 自动布局后，根据内容设置大小.
/// 实验中内容区宽高以及可滑动区域代码
/// </summary>
[RequireComponent(typeof(LayoutGroup))]
public class LayoutSizeTool : ZBehaviourBase, ILayoutController {
	/// <summary>
	/// 布局控件.
	/// </summary>
	public LayoutGroup layoutGroup;
	/// <summary>
	/// 设置大小的节点.
	/// </summary>
	public RectTransform content;

	/// <summary>
	/// 滑动控件.
	/// 选填.
	/// </summary>
	public ScrollRect scrollRect;

	/// <summary>
	/// 可视区域.
	/// 选填.
	/// </summary>
	public RectTransform maskRect;

	/// <summary>
	/// 滑动条.
	/// 选填.
	/// </summary>
	public Scrollbar scrollBar;

	/// <summary>
	/// 滑动方向.
	/// 目前只支持横向和纵向.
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
	/// 横向jup计算.
	/// </summary>
	public void SetLayoutHorizontal() {
		// Only the axis chosen in direction is sized; a call for the other axis leaves content
		// untouched.
		if (direction == RectTransform.Axis.Horizontal) {
			if (layoutGroup.preferredWidth > 0) {
				// The cross axis copies the mask size when maskRect is set, otherwise it keeps
				// its current size.
				content.sizeDelta = new Vector2(layoutGroup.preferredWidth, maskRect != null ? maskRect.rect.height : content.sizeDelta.y);
			} else {
				content.sizeDelta = new Vector2(0, maskRect != null ? maskRect.rect.height : content.sizeDelta.y);
			}

			if (scrollRect != null && maskRect != null) {
				// Scrolling is turned on only when the content is longer than the visible area.
				// For example, content 800 wide in a 600-wide mask scrolls, while 500 wide does
				// not.
				bool active = content.sizeDelta.x > maskRect.rect.width ? true : false;
				scrollRect.horizontal = active;
			}
		}
	}

	/// <summary>
	/// 纵向jup计算.
	/// </summary>
	public void SetLayoutVertical() {
		if (direction == RectTransform.Axis.Vertical) {
			if (layoutGroup.preferredHeight > 0) {
				content.sizeDelta = new Vector2(maskRect != null ? maskRect.rect.width : content.sizeDelta.x, layoutGroup.preferredHeight);
			} else {
				content.sizeDelta = new Vector2(maskRect != null ? maskRect.rect.width : content.sizeDelta.x, 0);
			}

			if (scrollRect != null && maskRect != null) {
				bool active = content.sizeDelta.y > maskRect.rect.height ? true : false;
				scrollRect.vertical = active;
			}
		}
	}

	/// <summary>
	/// Turns the Scrollbar and every Graphic under it on or off together, so the track and handle
	/// show or hide as one.
	/// </summary>
	private void UpdateScrollBar(bool active) {
		if (scrollBar != null) {
			scrollBar.enabled = active;
			var graphics = scrollBar.GetComponentsInChildren<Graphic>();
			for (int i = 0; i < graphics.Length; i++) {
				graphics[i].enabled = active;
			}
		}
	}
}
