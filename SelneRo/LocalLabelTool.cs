/*
 * Sets a Text's content to the string ZLanguageManager.GetPopupwin returns for localKey. It does
 * this once in Start and again each time updateNow is switched on, which also works in edit mode.
 */
using UnityEngine;
using UnityEngine.UI;
using ZStart.Core;
using ZStart.Core.Manager;

/// <summary>
/// 本地多语言工具.
/// 改变UIText显示的内容为本地表多语言内容
/// </summary>
[RequireComponent(typeof(Text))]
[ExecuteInEditMode]
public class LocalLabelTool : ZBehaviourBase {
	/// <summary>
	/// 多语言的Key值
	/// </summary>
	public string localKey = string.Empty;
	/// <summary>
	/// UIText
	/// </summary>
	public Text label;
	/// <summary>
	/// 编辑器下刷新
	/// </summary>
	public bool updateNow;

	protected void Start() {
		if (label == null) {
			label = GetComponent<Text>();
		}
		if (label != null) {
			label.text = ZLanguageManager.GetPopupwin(localKey);
		}
	}

	private void Update() {
		if (updateNow) {
			// The flag is cleared first, so the lookup runs once per toggle rather than every
			// frame.
			updateNow = false;
			if (label == null) {
				label = GetComponent<Text>();
			}
			if (label != null) {
				label.text = ZLanguageManager.GetPopupwin(localKey);
			}
		}
	}
}
