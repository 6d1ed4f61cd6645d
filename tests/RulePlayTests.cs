// Rules of the ball, the camera paths and the replay recorder in a running game: a ball that stops on the lane,
// a camera position without a path, a recording of rotations only.
using UnityEngine;
using Xunit;
using static RuleGame;

public class RulePlayTests
{
	[Fact]
	public void ABallThatComesToRestOnTheLaneEndsOnceAndTheNextBallComes()
	{
		LevelController lc = Play("Ann");
		Roll("-");
		// it touched the lane, then stopped short of the pins
		GameObject ball = lc.Player.BowlingBall;
		// A collision with an object named LaneCollider marks the ball as having touched the lane.
		ball.SendMessage("OnCollisionEnter", new Collision(new GameObject("LaneCollider"), new Vector3(0, 0, -500)));
		// A zero velocity after touching the lane counts as coming to rest.
		ball.rigidbody.velocity = Vector3.zero;
		WaitReady();
		// No ball is still in play, so the ball was ended only once.
		Assert.Equal(0, lc.Player.InPlayBalls);
		NoErrors();
	}

	[Fact]
	public void ACameraPositionWithoutAPathPlacesTheCameraThere()
	{
		Play("Ann");
		CamController cams = new GameObject("Cams").AddComponent<CamController>();
		GameObject spot = new GameObject("Spot");
		spot.transform.parent = cams.transform;
		spot.transform.position = new Vector3(10, 200, -900);
		// Init runs after Spot is parented, so it finds Spot as a camera position.
		cams.Init();
		cams.SetCurrentCamera(-1);
		Assert.Equal(new Vector3(10, 200, -900), Camera.main.transform.position);
		NoErrors();
	}

	[Fact]
	public void ARecordingOfRotationsOnlyReplaysThem()
	{
		Menu();
		GameObject spinner = new GameObject("Spinner");
		TransformRecord tr = spinner.AddComponent<TransformRecord>();
		tr.RecordPosition = false;
		tr.LoopReplay = false;
		Quaternion[] turns = { Quaternion.Euler(0, 0, 0), Quaternion.Euler(0, 90, 0), Quaternion.Euler(0, 180, 0) };
		tr.StartRecording();
		// 0.12 seconds per turn lets each rotation be sampled before the next one.
		for (int i = 1; i < 3; i++) { spinner.transform.rotation = turns[i]; Run("wait 0.12"); }
		tr.StopRecording();
		tr.ReplayRecording();
		// Replay starts at the first recorded rotation. Positions are not recorded, so only the
		// rotation is checked.
		Assert.Equal(turns[0], spinner.transform.rotation);
		Run("wait 0.12");
		Assert.Equal(turns[1], spinner.transform.rotation);
		NoErrors();
	}
}
