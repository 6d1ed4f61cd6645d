/*
 * Slides this object along z after a fired ball, keeping the z gap it had when following began. It
 * follows only while the player's FOLLOW preference is 1 and the pin area has not been reached.
 */
using System;
using UnityEngine;

[Serializable]
public class SmoothFollowLocked : MonoBehaviour
{
	public float Damping = 5;

	private float Offset;
	private bool Following = false;

	public virtual void LateUpdate() {
		GameObject ball = GameObject.Find("BowlingBall");
		BallController bc = ball ? (BallController)ball.GetComponent("BallController") : null;
		if (!bc || !bc.Fired || (bc.Player && bc.Player.RecordingSet) || PlayerPrefs.GetInt("FOLLOW_" + PlayerPrefs.GetInt("CurrentPlayer")) != 1) {
			Following = false;
			return;
		}
		if (!Following) {
			Following = true;
			Offset = transform.position.z - ball.transform.position.z;
		}
		Vector3 pos = transform.position;
		pos.z = Mathf.Lerp(pos.z, ball.transform.position.z + Offset, Time.deltaTime * Damping);
		transform.position = pos;
	}
}
