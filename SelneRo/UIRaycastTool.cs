using UnityEngine;

/// <summary>
/// 射线设置工具.
/// 编辑器下设置.
/// 大小属性直接设置UITextude下的Rect
/// ui界面上不显示的节点，UITool是用来给碰撞盒作为大小参数加载的.
/// rect的参数作用在UITextud大小设置.
/// 设置碰撞相机上的BoxCollider.
/// </summary>
[ExecuteInEditMode]
public class UIRaycastTool : MonoBehaviour {

	/// <summary>
	/// 编辑器更新.
	/// </summary>
	public bool updateNow = false;
}
