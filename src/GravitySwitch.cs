using UnityEngine;

/// <summary>
/// Zeroes gravity once when triggered, then after two seconds freezes resting pins and pushes
/// gravity along -z; both reset calls undo this.
/// </summary>
public class GravitySwitch : MonoBehaviour {
	
	LevelController LevelControl;
	// the scene sets it: the spark starts inactive, and a lookup by name finds only active objects
	public GameObject CoreSpark = null;
	
	public PinController PinSetup;
	
	public Vector3 DefaultGravity = new Vector3(0,-500,0);
	
	bool Triggered = false;
	
	// Use this for initialization
	public virtual void Start () {		
		// see if there is a level control in the scene..
		GameObject LevelControlObj = GameObject.Find("LevelController");
		
		// if there is none, stop here
		if(!LevelControlObj) {
			// Without a LevelController the script stays enabled and is neither reparented nor
			// lights the spark.
			return;
		}
		
		// disable the script for now
		enabled = false;
		
		// Find the level control script and attach to it
		LevelControl = (LevelController)LevelControlObj.GetComponent("LevelController");		
		transform.parent = LevelControl.transform;
		
		// turn the core spark on
		if(!CoreSpark)
			CoreSpark = GameObject.Find("CoreSpark");
		CoreSpark.active = true;
	}
	
	//on launch, freeze any bowling pins that are not currently moving
	public virtual void FreezeSleepingPins() {		
		if(!PinSetup)
			return;
		
		UnityScript.Lang.Array Pins = PinSetup.GetAllPins();
		
		// Expects GetAllPins to hold at least ten entries, each a GameObject with a rigidbody.
		for(int p=0; p<10; p++)	{
			GameObject pin = Pins[p] as GameObject;
			// Only resting pins are frozen, so pins still in motion keep moving under the new
			// gravity.
			if(pin.rigidbody.IsSleeping())
				pin.rigidbody.isKinematic = true;
		}
	}
	
	//unfreeze any bowling pins that are sleeping
	public virtual void UnFreezeSleepingPins() {		
		if(!PinSetup)
			return;
		
		UnityScript.Lang.Array Pins = PinSetup.GetAllPins();
		
		for(int p=0; p<10; p++)	{
			GameObject pin = Pins[p] as GameObject;
			if(pin.rigidbody.IsSleeping())
				pin.rigidbody.isKinematic = false;
		}
	}
	
	public virtual void DoActivateTrigger() {
		
		// Triggered blocks repeat calls until ResetPlayer or ResetFrame clears it.
		if(Triggered)
			return;
		
		// Zero gravity means the switch is already in effect; Triggered is left unchanged.
		if(Physics.gravity.x==0 && Physics.gravity.y==0 && Physics.gravity.z==0) {
			return;			
		}
		
		Physics.gravity = Vector3.zero;
		
		Triggered = true;
		
		Invoke("ZoomPins",2);
		
	}
	
	public virtual void ZoomPins() {
		Debug.Log("Turn off physics");
		FreezeSleepingPins();
		//update gravity to make the pins all hit the back wall at once
		Physics.gravity = new Vector3(0,0,-1500);
	}
	
	public virtual void TurnOffAirResistance() {
		GameObject[] SoundObjects = GameObject.FindGameObjectsWithTag("Sound");
		
		foreach(GameObject soundObject in SoundObjects) {
			soundObject.audio.volume = PlayerPrefs.GetInt("SOUND");
		}
	}
	
	// Called at the start of a bowl, reset physics here
	public virtual void ResetPlayer() {
		// Dropping a pending ZoomPins keeps it from replacing DefaultGravity after the reset.
		CancelInvoke();
		Debug.Log("Reset Physics");
		Triggered = false;
		UnFreezeSleepingPins();
		Physics.gravity = DefaultGravity;
		enabled = false;	
	}
	
	// Called before frames reset
	public virtual void ResetFrame() {	
		CancelInvoke();
		Debug.Log("Reset Physics");
		Triggered = false;
		UnFreezeSleepingPins();
		Physics.gravity = DefaultGravity;
		enabled = false;	
	}
}
