/*
 * Makes an object hop in place. While KeepJumping is set it repeats parabolic jumps of JumpTime
 * seconds, and Reset stops the hopping and puts the object back.
 */
using System;
using UnityEngine;

[Serializable]
public class Sheep : MonoBehaviour
{
	public bool KeepJumping = false;
	public float JumpHeight = 20;
	public float JumpTime = 0.5f;

	private Vector3 StartPosition;
	private float JumpStart = -1;

	public virtual void Awake() {
		StartPosition = transform.localPosition;
	}

	public virtual void Reset() {
		KeepJumping = false;
		JumpStart = -1;
		transform.localPosition = StartPosition;
	}

	public virtual void Update() {
		if (JumpStart < 0) {
			if (!KeepJumping)
				return;
			JumpStart = Time.time;
		}
		float t = (Time.time - JumpStart) / JumpTime;
		if (t >= 1) {
			t = 0;
			JumpStart = KeepJumping ? Time.time : -1;
		}
		Vector3 pos = transform.localPosition;
		// 4t(1-t) is 0 at both ends and 1 at t = 0.5, so the top of a jump is JumpHeight above the
		// start.
		pos.y = StartPosition.y + JumpHeight * 4 * t * (1 - t);
		transform.localPosition = pos;
	}
}
