using UnityEngine;
using ZStart.Core;

/// <summary>
/// 跟随摄像机移动，背景图片随之移动
/// 目前在摄像的LateUpdate实现.
/// </summary>
public class ObjFollowTool : ZBehaviourBase {
	/// <summary>
	/// 跟随对象.
	/// </summary>
	public Transform target;

	/// <summary>
	/// 上一帧位置.
	/// </summary>
	public Vector3 lastPos;

	/// <summary>
	/// 临时位置.
	/// </summary>
	public Vector3 tempPos;

	/// <summary>
	/// 边界范围.
	/// </summary>
	public Vector2 moveBoundary;

	/// <summary>
	/// 是否跟随.
	/// </summary>
	public bool isFollow;

	/// <summary>
	/// 是否有边界.
	/// </summary>
	public bool hasBoundary;

	/// <summary>
	/// 默认是水平X轴跟随
	/// 水平方向的距离
	/// </summary>
	public float horizoltalDis = 1;

	/// <summary>
	/// 跟随的幅度.
	/// </summary>
	public float followAmount = 1;

	private void Awake() {
		if (target != null) {
			lastPos = target.position;
		}
	}

	// 1.跟随
	// 2.不跟随
	// 3.跟随 + 有范围
	// 4.不跟随 + 有范围
	// 记录上一帧的位置
	// 与这一个的位置对比来判断方向
	private void Start() {
		if (hasBoundary) {
			if (moveBoundary.Equals(Vector2.zero)) {
				// A fixed range is used only when hasBoundary is set and no range was given.
				moveBoundary = new Vector2(5000, 5008.625f);
			}
		}
	}

	private void LateUpdate() {
		if (target == null) {
			return;
		}

		// Only the target's x change since the last frame is used. lastPos is updated even when
		// not following, so motion made while paused is not replayed later.
		float disOffset = target.position.x - lastPos.x;
		lastPos = target.position;

		if (!isFollow) {
			if (hasBoundary) {
				// The result is discarded. The call is made for its side effect: isFollow turns
				// back on once the target is strictly inside the range.
				CheckPosition(lastPos);
			} else {
				return;
			}
			return;
		}

		// For example, if the target moves +2 and followAmount is 0.5, this object moves +1. Its y
		// and z never change here.
		tempPos = mTransform.position + new Vector3(disOffset * followAmount, 0, 0);

		if (hasBoundary) {
			mTransform.position = CheckPosition(tempPos);
		} else {
			// 水平随距离移动
			mTransform.position = tempPos;
		}
	}

	/// <summary>
	/// Followss the target.
	/// </summary>
	/// <param name="tar">Tar.</param>
	public void FollowTarget(Transform tar) {
		// Resetting lastPos makes the first frame's offset zero, so following starts without a
		// jump. tar must not be null.
		target = tar;
		isFollow = true;
		lastPos = tar.position;
	}

	/// <summary>
	/// 滑动界面.
	/// 根据上层目标
	/// 实现一一跟随
	/// </summary>
	/// <param name="tar">target</param>
	/// <param name="leftBoudary">Left boudary.</param>
	/// <param name="rightBoudary">Right boudary.</param>
	public void FollowTarget(Transform tar, Transform leftBoudary, Transform rightBoudary) {
		moveBoundary.x = leftBoudary.transform.position.x;
		moveBoundary.y = rightBoudary.transform.position.x;
		hasBoundary = true;
		target = tar;
		lastPos = tar.position;
		// Snaps to the target's x, clamped to the new range, before following begins.
		mTransform.position = CheckPosition(new Vector3(target.position.x, mTransform.position.y, mTransform.position.z));
		isFollow = true;
	}

	/// <summary>
	/// 脱离跟随.
	/// 不跟随
	/// </summary>
	public void DisableFollow() {
		isFollow = false;
	}

	/// <summary>
	/// X轴位置设置.
	/// </summary>
	/// <param name="posX">Position x.</param>
	public void SetXPosition(float posX) {
		// Clamps like CheckPosition but leaves isFollow unchanged.
		if (hasBoundary) {
			if (posX > moveBoundary.y) {
				posX = moveBoundary.y;
			}
			if (posX < moveBoundary.x) {
				posX = moveBoundary.x;
			}
		}
		mTransform.position = new Vector3(posX, mTransform.position.y, mTransform.position.z);
	}

	private Vector3 CheckPosition(Vector3 temp) {
		Vector3 btemp = Vector3.zero;
		// At or beyond an edge, x is pinned to that edge and following stops; strictly inside,
		// following resumes. An x that matches no branch, such as NaN, returns Vector3.zero.
		if (temp.x <= moveBoundary.x) {
			btemp = new Vector3(moveBoundary.x, temp.y, temp.z);
			isFollow = false;
			return btemp;
		} else if (temp.x >= moveBoundary.y) {
			btemp = new Vector3(moveBoundary.y, temp.y, temp.z);
			isFollow = false;
			return btemp;
		} else if (temp.x > moveBoundary.x && temp.x < moveBoundary.y) {
			isFollow = true;
			btemp = temp;
			return btemp;
		}
		return btemp;
	}
}
