/*
 * Spawns the current player's saved ball and turns a mouse press and release into a throw.
 * SpawnBall loads the ball prefab (BowlingBall_17 if the saved one is missing), parks it kinematic
 * at the start, wires it to this player and the LevelController, and sets Aiming. Update moves
 * from Aiming to Hold on a press and fires on a long enough upward swipe.
 */
using System;
using UnityEngine;

[Serializable]
public class PlayerController : MonoBehaviour
{
	public GameObject BowlingBall;
	public int InPlayBalls = 0;
	public bool RecordingSet = false;
	// scene: the LevelController (found by name when empty)
	public LevelController LevelControl;
	// scene: where the ball waits (this object when empty)
	public Transform BallStart;
	// shortest upward swipe that throws, part of Screen.height
	public float MinSwipe = 0.05f;

	private Vector3 MouseStart;
	private bool Holding = false;
	private bool LastMouse = false;

	public virtual void InitGame() {
		if (!LevelControl)
			LevelControl = (LevelController)GameObject.Find("LevelController").GetComponent(typeof(LevelController));
	}

	public virtual void ResetPlayer() {
		SpawnBall();
	}

	public virtual void ResetFrame() {
		SpawnBall();
	}

	public virtual void SpawnBall() {
		InitGame();
		if (BowlingBall)
			Destroy(BowlingBall);
		int id = PlayerPrefs.GetInt("CurrentPlayer");
		UnityEngine.Object prefab = Resources.Load("BowlingBalls/" + PlayerPrefs.GetString("User_" + id + "stLastBall"), typeof(GameObject));
		if (!prefab)
			prefab = Resources.Load("BowlingBalls/BowlingBall_17", typeof(GameObject));
		Transform start = BallStart ? BallStart : transform;
		BowlingBall = Instantiate(prefab, start.position, start.rotation) as GameObject;
		// The name BowlingBall is what the camera follower and the lane physics look the ball up
		// by.
		BowlingBall.name = "BowlingBall";
		BowlingBall.transform.parent = transform;
		BowlingBall.rigidbody.isKinematic = true;
		BowlingBall.rigidbody.useGravity = false;
		BallController ball = (BallController)BowlingBall.GetComponent("BallController");
		ball.Player = this;
		ball.LevelControl = LevelControl;
		ball.CasualMode = PlayerPrefs.GetInt("STEER_" + id) == 1;
		ball.Init();
		LevelControl.PlayerBall = BowlingBall;
		InPlayBalls = 0;
		RecordingSet = false;
		Holding = false;
		LevelControl.setState("Aiming");
	}

	public virtual void Update() {
		bool mouse = Input.GetMouseButton(0);
		// The edges come from last frame's button state, which is stored before the early returns,
		// so a press held through a pause does not count as a new press afterwards.
		bool down = mouse && !LastMouse;
		bool up = !mouse && LastMouse;
		LastMouse = mouse;
		if (!LevelControl || !BowlingBall || LevelControl.GetIsGamePaused()) {
			Holding = false;
			return;
		}
		string state = LevelControl.getState();
		if (state != "Aiming" && state != "Hold")
			return;
		if (down) {
			Holding = true;
			MouseStart = Input.mousePosition;
			LevelControl.setState("Hold");
		} else if (up && Holding) {
			Holding = false;
			Vector3 swipe = Input.mousePosition - MouseStart;
			// With Screen.height 800 and MinSwipe 0.05 the swipe must rise more than 40 pixels; a
			// shorter or downward swipe goes back to Aiming.
			if (swipe.y > Screen.height * MinSwipe)
				Fire(swipe);
			else
				LevelControl.setState("Aiming");
		}
	}

	public virtual void Fire(Vector3 swipe) {
		BallController ball = (BallController)BowlingBall.GetComponent("BallController");
		InPlayBalls = 1;
		// A swipe of (30, 40) on a 500-pixel-high screen gives power 0.1, direction (0.6, 0, 0.8)
		// and spin 0.6.
		ball.fireBall(swipe.magnitude / Screen.height, new Vector3(swipe.x, 0, swipe.y).normalized);
		ball.spinBall(Mathf.Clamp(swipe.x / swipe.magnitude, -1, 1));
		LevelControl.Message("StartRecording");
		int id = PlayerPrefs.GetInt("CurrentPlayer");
		PlayerPrefs.SetInt("User_" + id + "stTotalThrows", PlayerPrefs.GetInt("User_" + id + "stTotalThrows") + 1);
		LevelControl.setState("Throw");
		LevelControl.setState("Rolling");
	}

	public virtual void playerReachedPinArea(GameObject area) {
		RecordingSet = true;
		LevelControl.CamReachedEnd();
		LevelControl.Message("DoActivateTrigger");
	}

	public virtual void ballReachedPinArea(GameObject area) {
		LevelControl.determineScore();
	}
}
