using System.Collections;
using UnityEngine;
using ZStart.Core;

/// <summary>
/// 野怪警报动画层.
/// </summary>
public class SearchAnimTool : ZBehaviourBase {
	/// <summary>
	/// 动画组件.
	/// </summary>
	public Animator animator;

	private void Start() {

	}

	/// <summary>
	/// Plays the animation.
	/// </summary>
	/// <param name="time">Time.</param>
	public void PlayAnim(float time) {
		if (animator == null) {
			return;
		}

		// The integer Range excludes its maximum, so num is 0, 1 or 2, one per direction.
		int num = Random.Range(0, 3);
		if (num == 0) {
			animator.Play("BaseLayer.Top", 0);
		} else if (num == 1) {
			animator.Play("BaseLayer.Left", 0);
		} else if (num == 2) {
			animator.Play("BaseLayer.Right", 0);
		}

		// After the first delay of time seconds, the alert replays every 3 seconds until Stop
		// cancels the chain.
		StartCoroutine(ChangeDelay(time));
	}

	/// <summary>
	/// Stop this instance.
	/// </summary>
	public void Stop() {
		StopAllCoroutines();
		if (animator != null) {
			animator.Play("BaseLayer.Idle", 0);
		}
	}

	private IEnumerator ChangeDelay(float time) {
		yield return new WaitForSeconds(time);
		PlayAnim(3f);
	}
}
