/*
 * Animates a space backdrop: a slowly turning black hole, asteroids that orbit and tumble at
 * random speeds, and an alien that flies one of five routes at random intervals. The alien runs in
 * a loop. AlienReady parks it and schedules MoveAlien, MoveAlien picks a route, and each route's
 * iTween move calls AlienReady again when it finishes. ResetFrame and GameOver restart this loop,
 * and AlienReadyToGo stops MoveAlien from starting a second flight.
 */
using UnityEngine;
using System;

[Serializable]
public class CosmicLevel : MonoBehaviour {
	
	public GameObject Blackhole;
	public GameObject[] Asteroids;
	public float[] AstSpeeds;
	public float[] AstScaleSpeeds;
	public bool[] AstPosOnly;
	public GameObject Alien;
	public bool AlienReadyToGo;
	
	
	public virtual void Start() {
		RandomizeSpeeds();
		
		AlienReady();
	}
	
	public virtual void ResetFrame() {
		RandomizeSpeeds();
		
		AlienReady();
	}
	public virtual void ResetPlayer() {}
	public virtual void GameOver() {
		AlienReady();
	}
	
	public virtual void Update() {
		Blackhole.transform.Rotate(Vector3.up, Time.deltaTime * -1);
		
		// AstSpeeds is sized from Asteroids, and AstScaleSpeeds needs at least as many entries.
		// Each parent orbits about its up axis at speed times scale degrees per second, while the
		// asteroid tumbles about its right axis at five times its speed.
		if(AstSpeeds.Length == 0) return;
		for(int i=0; i<Asteroids.Length; i++) {
			Asteroids[i].transform.parent.Rotate(Vector3.up, Time.deltaTime * AstSpeeds[i] * AstScaleSpeeds[i]);
			Asteroids[i].transform.Rotate(Vector3.right, Time.deltaTime * AstSpeeds[i] * 5);
		}
	}
	
	public virtual void RandomizeSpeeds() {
		AstSpeeds = new float[Asteroids.Length];
		for(int i=0; i<AstSpeeds.Length; i++) {
			// Index 4 always orbits at a fixed 5. The others get a random speed in [-8, 8], and
			// its sign sets the direction.
			if(i == 4) AstSpeeds[i] = 5;
			else AstSpeeds[i] = UnityEngine.Random.Range(-8.0f, 8.0f);
		}
	}
	
	public virtual void MoveAlien() {
		// The flag is cleared before the route starts, so a repeated call does nothing until
		// AlienReady runs again.
		if(!AlienReadyToGo) return;
		
		float pathRoll = UnityEngine.Random.value;
		AlienReadyToGo = false;
		
		// Random.value is in [0, 1], so each route gets about a fifth; for example, 0.5 falls in
		// (0.4, 0.6] and picks DoPath4.
		if(pathRoll > 0.8f) DoPath1();
		else if(pathRoll > 0.6f) DoPath2();
		else if(pathRoll > 0.4f) DoPath4();
		else if(pathRoll > 0.2f) DoPath5();
		else DoPath3();
	}
	
	
	public virtual void DoPath1() {
		int zpos = UnityEngine.Random.Range(-1000, -2500);
		// The alien is placed at the first path point because movetopath is false, so iTween adds
		// no leg from its current position.
		Alien.transform.localPosition = new Vector3(300, -500, zpos);
		
		// The alien rises from y -500, bobs between 100 and 50 three times, then leaves by the
		// exit chosen below.
		Vector3[] paths = new Vector3[8];
		paths[0] = new Vector3(300, -500, zpos);
		paths[1] = new Vector3(300, 100, zpos);
		paths[2] = new Vector3(300, 50, zpos);
		paths[3] = new Vector3(300, 100, zpos);
		paths[4] = new Vector3(300, 50, zpos);
		paths[5] = new Vector3(300, 100, zpos);
		paths[6] = new Vector3(300, 50, zpos);
		
		float exitRoll = UnityEngine.Random.value;
		// The exit is up above 0.8, down above 0.6, far left above 0.4, and otherwise far right,
		// so far right is the most likely.
		if(exitRoll > 0.8f) {
			paths[7] = new Vector3(300, 1000, zpos);
		}
		else if(exitRoll > 0.6f) {
			paths[7] = new Vector3(300, -1000, zpos);
		}
		else if(exitRoll > 0.4f) {
			paths[7] = new Vector3(-3000, 50, zpos);
		}
		else {
			paths[7] = new Vector3(3000, 50, zpos);
		}
		
		
		// The alien follows the points in local space at 500 units per second with linear easing,
		// then AlienReady is called on this object.
		iTween.MoveTo(Alien, iTween.Hash("path", paths, "islocal", true, "movetopath", false, "speed", 500, "easetype", "linear", "oncomplete", "AlienReady","oncompletetarget", this.gameObject));
	}
	
	public virtual void AlienReady() {
		AlienReadyToGo = true;
		// Cancelling the pending MoveAlien and stopping the tween lets a reset interrupt a flight.
		// The integer delay is 2 to 59 seconds.
		CancelInvoke("MoveAlien");
		iTween.Stop(Alien);
		Alien.transform.localPosition = new Vector3(300, -500, -2500);
		Invoke("MoveAlien", UnityEngine.Random.Range(2, 60));	
	}
	
	public virtual void DoPath2() {
		
		int zpos = UnityEngine.Random.Range(-1500, -2500);
		Alien.transform.localPosition = new Vector3(-200, -2000, zpos);
		
		Vector3[] paths = new Vector3[8];
		paths[0] = new Vector3(-200, -2000, zpos);
		paths[1] = new Vector3(-200, 100, zpos);
		paths[2] = new Vector3(-200, 50, zpos);
		paths[3] = new Vector3(-200, 100, zpos);
		paths[4] = new Vector3(-200, 50, zpos);
		paths[5] = new Vector3(-200, 100, zpos);
		paths[6] = new Vector3(-200, 50, zpos);
		
		float exitRoll = UnityEngine.Random.value;
		// The four exits each get a quarter: up, down, left or right.
		if(exitRoll > 0.75f) paths[7] = new Vector3(-200, 2000, zpos);
		else if(exitRoll > 0.5f) paths[7] = new Vector3(-200, -2000, zpos);
		else if(exitRoll > 0.25f) paths[7] = new Vector3(-3000, 50, zpos);
		else paths[7] = new Vector3(3000, 50, zpos);
		
		iTween.MoveTo(Alien, iTween.Hash("path", paths, "islocal", true, "movetopath", false, "speed", 500, "easetype", "linear", "oncomplete", "AlienReady","oncompletetarget", this.gameObject));
	}
	
	public virtual void DoPath3() {
		Vector3[] paths = new Vector3[12];
		
		// The alien starts at z 300 with x from -190 to 189, flies back to the random depth, bobs
		// five times, then exits up, left or right with about a third each.
		int xpos = UnityEngine.Random.Range(-190, 190);
		int zpos = UnityEngine.Random.Range(-1000, -2500);
		
		Alien.transform.localPosition =  new Vector3(xpos, 200, 300);
		
		paths[0] = new Vector3(xpos, 200, 300);
		paths[1] = new Vector3(xpos, 200, zpos);
		paths[2] = new Vector3(xpos, 150, zpos);
		paths[3] = new Vector3(xpos, 200, zpos);
		paths[4] = new Vector3(xpos, 150, zpos);
		paths[5] = new Vector3(xpos, 200, zpos);
		paths[6] = new Vector3(xpos, 150, zpos);
		paths[7] = new Vector3(xpos, 200, zpos);
		paths[8] = new Vector3(xpos, 150, zpos);
		paths[9] = new Vector3(xpos, 200, zpos);
		paths[10] = new Vector3(xpos, 150, zpos);
		
		float exitRoll = UnityEngine.Random.value;
		if(exitRoll > 0.66f) paths[11] = new Vector3(xpos, 2000, zpos);
		else if(exitRoll > 0.33f) paths[11] = new Vector3(-3000, 150, zpos);
		else paths[11] = new Vector3(3000, 150, zpos);
		
		iTween.MoveTo(Alien, iTween.Hash("path", paths, "islocal", true, "movetopath", false, "speed", 500, "easetype", "linear", "oncomplete", "AlienReady","oncompletetarget", this.gameObject));
	}
	
	public virtual void DoPath4() {		
		int zpos = UnityEngine.Random.Range(-1000, -2500);
		int fospos = UnityEngine.Random.Range(-1000, -2500);
		int rospos = UnityEngine.Random.Range(-1000, -2500);
		
		Alien.transform.localPosition = new Vector3(500, -500, zpos);
		
		// The route is an arc from lower right up to two points at y 200 at a second random depth,
		// then down to lower left.
		Vector3[] paths = new Vector3[4];
		paths[0] = new Vector3(500, -500, zpos);
		paths[1] = new Vector3(150, 200, fospos);
		paths[2] = new Vector3(-50, 200, fospos);
		paths[3] = new Vector3(-500, -500, zpos);
		
		iTween.MoveTo(Alien, iTween.Hash("path", paths, "islocal", true, "movetopath", false, "speed", 500, "easetype", "linear", "oncomplete", "AlienReady","oncompletetarget", this.gameObject));
	}
	
	public virtual void DoPath5() {
		int zpos = UnityEngine.Random.Range(-1000, -2500);
		int fospos = UnityEngine.Random.Range(-1000, -2500);
		int rospos = UnityEngine.Random.Range(-1000, -2500);
		
		Alien.transform.localPosition = new Vector3(500, -500, zpos);
		
		Vector3[] paths = new Vector3[4];
		paths[0] = new Vector3(-500, -500, zpos);
		paths[1] = new Vector3(-50, 200, fospos);
		paths[2] = new Vector3(150, 200, fospos);
		paths[3] = new Vector3(500, -500, zpos);
		
		iTween.MoveTo(Alien, iTween.Hash("path", paths, "islocal", true, "movetopath", false, "speed", 500, "easetype", "linear", "oncomplete", "AlienReady","oncompletetarget", this.gameObject));
	}
}
