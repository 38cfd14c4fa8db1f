using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using SelneRo.Fight.Enum;

/// <summary>
/// 动画组件.
/// </summary>
public class AnimatorComponent : GameComponent {
	/// <summary>
	/// 动画.
	/// </summary>
	public Animator animator;
	/// <summary>
	/// 标签.
	/// </summary>
	public Text label;
	/// <summary>
	/// 图标.
	/// </summary>
	public Image iconImage;

	/// <summary>
	/// 更新标签.
	/// </summary>
	/// <param name="tip">标签内容.</param>
	public void UpdateLabel(string tip) {
		if (label != null) {
			label.text = tip;
			// Any running tween on the label is cut off and the scale reset to one, so the punch
			// always starts from normal size and repeated updates do not stack.
			if (DOTween.IsTweening(label)) {
				DOTween.Kill(label);
			}
			label.rectTransform.localScale = Vector3.one;
			label.rectTransform.DOPunchScale(new Vector3(0.2f, 0.3f, 0f), 0.1f);
		}
	}

	/// <summary>
	/// 更新图标.
	/// </summary>
	/// <param name="sp">图片.</param>
	public void UpdateIcon(Sprite sp) {
		if (iconImage != null) {
			iconImage.sprite = sp;
			// A null sprite hides the image instead of drawing an empty one.
			iconImage.enabled = (sp == null ? false : true);
		}
	}

	/// <summary>
	/// 状态机封装.
	/// </summary>
	/// <param name="state">状态.</param>
	public void PlayState(FSMStateType state) {
		if (animator == null) {
			return;
		}
		// The enum name is used as the state name, so each FSMStateType needs a matching state in
		// BaseLayer.
		animator.Play("BaseLayer." + state, 0);
	}
}
