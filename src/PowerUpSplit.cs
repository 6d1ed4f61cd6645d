/*
 * When used, this power-up clones the ball twice, SplitOffset to each side, with its velocity, and
 * counts both clones as balls in play. Destroying the original destroys the clones it tracks.
 */
using UnityEngine;

[System.Serializable]
public class PowerUpSplit : PowerUpTap {
	
	BallController BallCtrl;
	public float SplitOffset = 40;
	
	GameObject Extra1;
	GameObject Extra2;
	
	public void Start () {
		Debug.Log("PowerUp Split Attached");
		BallCtrl = (BallController)GetComponent("BallController");
	}
	
	public override void Use () {
		// both copies are made before Extra1/2 are set, so theirs stay empty
		GameObject a = MakeBall(-SplitOffset);
		GameObject b = MakeBall(SplitOffset);
		Extra1 = a;
		Extra2 = b;
		BallCtrl.Player.InPlayBalls += 2;
	}
	
	GameObject MakeBall (float offset) {
		GameObject ball = Instantiate(gameObject, transform.position + new Vector3(offset, 0, 0), transform.rotation) as GameObject;
		ball.name = "BowlingBall";
		ball.transform.parent = transform.parent;
		ball.rigidbody.velocity = rigidbody.velocity;
		((BallController)ball.GetComponent("BallController")).Shadow = null;
		// Removing the clone's copy of this power-up stops it from splitting again, and its
		// recording restarts from the clone's own start.
		Destroy(ball.GetComponent("PowerUpSplit"));
		ball.SendMessage("ClearRecording", SendMessageOptions.DontRequireReceiver);
		ball.SendMessage("StartRecording", SendMessageOptions.DontRequireReceiver);
		return ball;
	}
	
	public void OnDestroy() {
		if (Extra1)
			Destroy(Extra1);
		if (Extra2)
			Destroy(Extra2);
	}
}
