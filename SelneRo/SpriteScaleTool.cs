using System.Collections;
using UnityEngine;

/// <summary>
/// 如果需要挪用DoTween
/// 更改为小中之间变大变小.
/// </summary>
public class SpriteScaleTool : MonoBehaviour {
	/// <summary>
	/// Tweens the target.
	/// </summary>
	public Transform tweenTarget;

	/// <summary>
	/// The default scale.
	/// </summary>
	private Vector3 defaultScale;

	/// <summary>
	/// The duration.
	/// </summary>
	public float duration = 0.5f;

	/// <summary>
	/// The scale vec.
	/// </summary>
	public Vector3 scaleVec = new Vector3(1.2f, 1.2f, 1.2f);

	private void Start() {
		if (tweenTarget == null) {
			tweenTarget = transform;
		}

		// Scale targets multiply this captured scale. For example, a default of 2 with scaleVec
		// 1.2 peaks at 2.4 and returns to 2.
		defaultScale = tweenTarget.localScale;

		ScaleToBigger();
	}

	/// <summary>
	/// Scales to bigger.
	/// </summary>
	private void ScaleToBigger() {
		if (tweenTarget == null) {
			return;
		}

		Hashtable hash = new Hashtable();
		hash.Add("time", duration);
		hash.Add("scale", Vector3.Scale(defaultScale, scaleVec));
		hash.Add("oncomplete", "BiggerComplete");
		hash.Add("oncompletetarget", this.gameObject);
	}

	/// <summary>
	/// Scales to smaller.
	/// </summary>
	private void ScaleToSmaller() {
		Hashtable hash = new Hashtable();
		hash.Add("time", duration);
		hash.Add("scale", Vector3.Scale(defaultScale, Vector3.one));
		hash.Add("oncomplete", "SmallerComplete");
		hash.Add("oncompletetarget", this.gameObject);
	}

	/// <summary>
	/// BiggerComplete and SmallerComplete call each other's step, so the two steps alternate
	/// without end.
	/// </summary>
	private void BiggerComplete() {
		ScaleToSmaller();
	}

	private void SmallerComplete() {
		ScaleToBigger();
	}
}
