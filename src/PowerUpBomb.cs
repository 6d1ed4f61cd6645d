/*
 * Component added to the bowling ball that lets the player detonate it. It spawns a bomb
 * attachment that follows the ball and arms itself one second after Rolling. On the first mouse
 * press while armed and not marked too late, it blasts the pins, shows the effect, stops the ball
 * and scores a second later. Replay reschedules only the visual effect at the recorded delay.
 */
using UnityEngine;

[System.Serializable]
public class PowerUpBomb : MonoBehaviour {
	
	BallController BallCtrl;
	bool isReady;
	bool effectDone;
	float explosionRad = 200;
	float explosionPower = 2000000;
	float explosionLift = 150000;	
	bool isTooLate;
	bool lastMouseButton;
	
	GameObject Particle1;
	GameObject Particle2;
	
	float StartTime;
	
	/// <summary>
	/// A value of -1 means no detonation has happened; Replay checks it before scheduling the
	/// effect.
	/// </summary>
	float EffectTime = -1;
	
	bool Invoking;
	
	GameObject Attachment;
	public Vector3 AttachOffset = new Vector3(0,17,0);
	
	public void Start () {
		Debug.Log("PowerUp Bomb Attached");
		Attachment = Instantiate(Resources.Load("Prefabs/BombAttachment", typeof(GameObject))
			, transform.position, transform.rotation) as GameObject;
			
		BallCtrl = (BallController)GetComponent("BallController");
		// A CopyMaterials value of 1 copies all of the ball's materials; otherwise
		// AttachmentMaterial is used when set, and failing that the ball's own material.
		if (BallCtrl.CopyMaterials==1)
		Attachment.renderer.materials = renderer.materials;		
		else
		if (BallCtrl.AttachmentMaterial)
		Attachment.renderer.material = BallCtrl.AttachmentMaterial;
		else
		Attachment.renderer.material = renderer.material;
	}
	
	public void Rolling () {
		Invoke("PowerUpReady", 1);
	}
	
	public void PowerUpReady () {
		isReady = true;
	}
	
	public void TooLate () {
		isTooLate = true;
	}
	
	public void Gutterball () {
		TooLate();
	}
	
	public void Update () {
		// This runs before the guard so the attachment keeps following the ball's visibility and
		// position even after detonation or a gutterball.
		Attachment.renderer.enabled = renderer.enabled;
		Attachment.transform.position = transform.position + AttachOffset;
		
		if (!isReady || effectDone || isTooLate)
			return;
		
		if (Input.GetMouseButton(0)) {
			EffectTime = Time.time;
			Explode();
			DoEffect();
			// effectDone stops later presses from detonating again, and putting the rigidbody to
			// sleep halts the ball at the blast point.
			effectDone = true;
			BallCtrl.LevelControl.StopBallRollingSound();
			BallCtrl.LevelControl.StopCrowdRollingSound();
			rigidbody.Sleep();
			Invoke("DoScoring", 1);
		}
	}
	
	public void DoScoring () {
		BallCtrl.Player.ballReachedPinArea(gameObject);
	}
	
	public void ResetPlayerHelper () {
		DestroyParticles();
	}
	
	public void ResetFrameHelper () {
		DestroyParticles();
	}
	
	public void PinResetFrame () {
		DestroyParticles();
	}
	
	public void OnDestroy() {
		DestroyParticles();
		Destroy(Attachment);
	}
	
	public void DestroyParticles () {
		if (Particle1) {
			Particle1.particleEmitter.enabled = false;
			Particle1.SetActiveRecursively(false);
			Destroy(Particle1);
		}
		if (Particle2) {
			Particle2.particleEmitter.enabled = false;
			Particle2.SetActiveRecursively(false);
			Destroy(Particle2);
		}
	}
	
	public void DoEffect () {
		BallCtrl.enabled = false;
		BallCtrl.LevelControl.playSound("Bomb_SND");
		Attachment.SetActiveRecursively(false);
		Particle1 = Instantiate(Resources.Load("Prefabs/FX_Bomb_Cloud",typeof(GameObject)),
			transform.position, Quaternion.identity ) as GameObject;
		
		Particle2 = Instantiate(Resources.Load("Prefabs/FX_Bomb_Flash",typeof(GameObject)),
			transform.position, Quaternion.identity ) as GameObject;
		
		iTween.ShakePosition(Camera.main.gameObject, iTween.Hash("x",10, "y",10, "time",2));
	}
	
	/// <summary>
	/// Adds one to the current player's power-ups-used stat and takes one bomb from stock, never
	/// going below 0. Only objects tagged Pins that have a rigidbody receive the force, using
	/// radius 200 with upward lift.
	/// </summary>
	public void Explode () {
		int currentPlayer = PlayerPrefs.GetInt("CurrentPlayer");
		int powerUpsUsed = PlayerPrefs.GetInt("User_"+currentPlayer+"stPowerUpsUsed");
		PlayerPrefs.SetInt("User_"+currentPlayer+"stPowerUpsUsed", powerUpsUsed + 1);
		
		Vector3 explosionPos = transform.position;
		int ballsLeft = PlayerPrefs.GetInt("PowerUpBomb");
		PlayerPrefs.SetInt("PowerUpBomb", Mathf.Max(ballsLeft-1, 0));		
		GameObject[] colliders = GameObject.FindGameObjectsWithTag("Pins");
		foreach (GameObject hit in colliders){
			if (!hit){
				continue;
			}
			if (hit.rigidbody)
			hit.rigidbody.AddExplosionForce(explosionPower, explosionPos, explosionRad, explosionLift);
		}
	}
	
	public void SetCurrentRecordingPos () {
		StartTime = Time.time;
	}
	
	public void Replay () {
		CancelInvoke();
		DestroyParticles();
		BallCtrl.enabled = true;
		BallCtrl.LevelControl.StopSpecSound("Bomb_SND");
		Attachment.SetActiveRecursively(true);
		if (EffectTime!=-1) {
			// Example: a recording position set at time 10.0 and a detonation at 13.5 make
			// DoEffect run 3.5 s into the replay. CancelInvoke first drops any pending DoScoring
			// or DoEffect.
			Invoke("DoEffect", EffectTime-StartTime);
			Invoking = true;
		}
	}
}
