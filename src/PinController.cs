/*
 * Manages a ten-pin rack as a Unity component. It finds the scene's Pin_1 to Pin_10 objects,
 * places them in a triangle relative to its own transform, and tracks each pin as "up", "down" or
 * "off". After a roll it counts the knocked-down pins and names any split left standing. It also
 * marks a number of pins as gold, based on the current player's strike streak from
 * LevelController, by moving either the GPin or the Pin child model into view. InitGame must run
 * before anything else, because the other methods index Pins, PinState, GPins and GoldPins. After
 * each roll pinsKnockedDown refreshes PinState and PinsUp, which the split and gold-pin checks
 * then read; PinsResetPlayer clears fallen pins for the next ball, and PinsResetFrame re-racks all
 * ten.
 */
using System.Collections;
using UnityEngine;

[System.Serializable]
public class PinController : MonoBehaviour
{
	public GameObject Pin;
	public Material PinMaterial;
	/// <summary>
	/// setPins offsets pins by 6, 12 or 18 times this value. With the default 25, rows step back
	/// 150 units each and pins in one row sit 300 units apart in x.
	/// </summary>
	public float PinSpacing = 25;
	public Vector3 CameraPullBackOffset;
	public int GoldPinCount;

	/// <summary>
	/// The ten pin objects; index i holds Pin_(i+1).
	/// </summary>
	private UnityScript.Lang.Array Pins;
	/// <summary>
	/// One string per pin: "up" is standing, "down" fell during the current ball, "off" was cleared
	/// from the lane by PinsResetPlayer.
	/// </summary>
	private UnityScript.Lang.Array PinState;
	/// <summary>
	/// 1 at the index of each gold pin and 0 elsewhere; rebuilt by SetGoldPinsArray.
	/// </summary>
	private int[] GoldPins;
	/// <summary>
	/// Count of standing pins, recomputed by pinsKnockedDown, PinsResetPlayer and PinsResetFrame.
	/// </summary>
	private int PinsUp;
	private LevelController LevelControl;
	private GameObject PinCamera;

	/// <summary>
	/// A permutation of 0..9; its first N entries are the current gold pins.
	/// </summary>
	private int[] GPins;
	/// <summary>
	/// Names of the current gold pins in "Pin_" plus one-based index form, matched by HitGoldenPin.
	/// </summary>
	private string[] GoldenPinNames;

	public void Awake()
	{
		//auto-load player scene if you hit play in any other scene
		if(Application.isEditor && Application.loadedLevelName != "Player" && Application.loadedLevelName != "UI_Prefabs" && Application.loadedLevelName != "Main_Menu")
		{
			Debug.Log("In Editor mode:" + Application.loadedLevelName);
			// Saves the current scene name under SelectedLevel before the Player scene replaces
			// it.
			PlayerPrefs.SetString("SelectedLevel", Application.loadedLevelName);

			Application.LoadLevel("Player");
		}
	}

	public void InitGame()
	{
		Debug.Log("Init Pins");
		// Must be found before setPins runs, because setPins calls setGoldPins, which reads the
		// strike streak from it.
		LevelControl = GameObject.Find("LevelController").GetComponent(typeof(LevelController)) as LevelController;
		// Starts in order; setGoldPins shuffles it in place afterwards.
		GPins = new int[] {0,1,2,3,4,5,6,7,8,9};

		transform.Find("BallStopPlane").gameObject.renderer.enabled = false;
		transform.Find("CamStopPlane").gameObject.renderer.enabled = false;
		transform.Find("Pin").gameObject.renderer.enabled = false;

		PinCamera = GameObject.Find("Pin_CloseUpCam");

		// The order matters. createPins fills Pins and PinState, setPins places the pins and picks
		// gold ones, and SetGoldPinsArray then copies that pick into GoldPins.
		createPins();
		setPins();
		SetGoldPinsArray();
	}

	/// <summary>
	/// Compares the pins left standing with fixed patterns of zero-based indices, where index = pin
	/// number minus one. Each pattern also requires PinsUp to equal its size, so any extra standing
	/// pin prevents a match. The first matching branch wins, and an empty string means no match.
	/// Example: only pins 4 and 10 up gives PinState[3] and [9] "up" and PinsUp 2, so the result is
	/// "4-10 Split".
	/// </summary>
	public string IsSplit(){
	      string xSplitName;

	      // 2-10
	      if("up".Equals(PinState[1]) && "up".Equals(PinState[9]) && PinsUp == 2)
	         xSplitName = "2-10 Split";
	      //3-7
	      else if("up".Equals(PinState[2]) && "up".Equals(PinState[6]) && PinsUp == 2)
	         xSplitName = "3-7 Split";
	      //4-10
	      else if("up".Equals(PinState[3]) && "up".Equals(PinState[9]) && PinsUp == 2)
	         xSplitName = "4-10 Split";
	      //6-7
	      else if("up".Equals(PinState[5]) && "up".Equals(PinState[6]) && PinsUp == 2)
	         xSplitName = "6-7 Split";
	      else if(("up".Equals(PinState[6]) && "up".Equals(PinState[8])) && PinsUp == 2)
	         xSplitName = "Cincinnati";
	      //Cincinnati
	      else if("up".Equals(PinState[7]) && "up".Equals(PinState[9]) && PinsUp == 2)
	         xSplitName = "Cincinnati";
	      //Woolworth
	      else if(("up".Equals(PinState[4]) && "up".Equals(PinState[6])) && PinsUp == 2)
	         xSplitName = "Woolworth";
	      //Dime Store
	      else if(("up".Equals(PinState[4]) && "up".Equals(PinState[9]))&& PinsUp == 2)
	         xSplitName = "Dime Store";
	      //Baby Split 
	      else if(("up".Equals(PinState[1]) && "up".Equals(PinState[6])) && PinsUp == 2)
	         xSplitName = "Baby Split";
	      else if("up".Equals(PinState[1]) && "up".Equals(PinState[6]) && "up".Equals(PinState[9]) && PinsUp == 3)
	         xSplitName = "Christmas Tree";
	      //Christmas Tree
	      else if("up".Equals(PinState[2]) && "up".Equals(PinState[6]) && "up".Equals(PinState[9]) && PinsUp == 3)
	         xSplitName = "Christmas Tree";
	      else if("up".Equals(PinState[3]) && "up".Equals(PinState[6]) && "up".Equals(PinState[9]) && PinsUp == 3)
	         xSplitName = "4-7-10 Split";
	      else if("up".Equals(PinState[2]) && "up".Equals(PinState[5]) && "up".Equals(PinState[6]) && PinsUp == 3)
	         xSplitName = "Split";
	      //Split 2-4-10
	      else if("up".Equals(PinState[1]) && "up".Equals(PinState[3]) && "up".Equals(PinState[9]) && PinsUp == 3)
	         xSplitName = "Split";
	      //Split 6-7-10
	      else if("up".Equals(PinState[5]) && "up".Equals(PinState[6]) && "up".Equals(PinState[9]) && PinsUp == 3)
	         xSplitName = "6-7-10 Split";
	      //Split 7-8-10
	      else if("up".Equals(PinState[6]) && "up".Equals(PinState[7]) && "up".Equals(PinState[9]) && PinsUp == 3)
	         xSplitName = "Split";
	      else if("up".Equals(PinState[6]) && "up".Equals(PinState[8]) && "up".Equals(PinState[9]) && PinsUp == 3)
	         xSplitName = "Split";
	      //Split 6-8-10
	      else if("up".Equals(PinState[5]) && "up".Equals(PinState[7]) && "up".Equals(PinState[9]) && PinsUp == 3)
	         xSplitName = "Split";
	      //Split 4-7-10
	      else if("up".Equals(PinState[3]) && "up".Equals(PinState[6]) && "up".Equals(PinState[9]) && PinsUp == 3){
	         xSplitName = "4-7-10 Split";
	      }
	      else if("up".Equals(PinState[4]) && "up".Equals(PinState[6]) && "up".Equals(PinState[9]) && PinsUp == 3){
	         xSplitName = "Sour Apple";
	      }
	      else if("up".Equals(PinState[3]) && "up".Equals(PinState[5]) && "up".Equals(PinState[6]) && "up".Equals(PinState[9]) && PinsUp == 4)
	         xSplitName = "Golden Gate";
	      else if("up".Equals(PinState[3]) && "up".Equals(PinState[6]) && "up".Equals(PinState[7]) && "up".Equals(PinState[9]) && PinsUp == 4)
	         xSplitName = "Split";
	      else if("up".Equals(PinState[5]) && "up".Equals(PinState[6]) && "up".Equals(PinState[8]) && "up".Equals(PinState[9]) && PinsUp == 4)
	         xSplitName = "Split";
	      else if("up".Equals(PinState[1]) && "up".Equals(PinState[3]) && "up".Equals(PinState[6]) && "up".Equals(PinState[9]) && PinsUp == 4)
	         xSplitName = "Split";
	      else if("up".Equals(PinState[2]) && "up".Equals(PinState[5]) && "up".Equals(PinState[6]) && "up".Equals(PinState[9]) && PinsUp == 4)
	         xSplitName = "Split";
	      else if("up".Equals(PinState[0]) && "up".Equals(PinState[1]) && "up".Equals(PinState[3]) && "up".Equals(PinState[6]) && PinsUp == 4)
	         xSplitName = "Clothesline";
	      else if("up".Equals(PinState[0]) && "up".Equals(PinState[2]) && "up".Equals(PinState[5]) && "up".Equals(PinState[9]) && PinsUp == 4)
	         xSplitName = "Clothesline";
	      else if("up".Equals(PinState[2]) && "up".Equals(PinState[3]) && "up".Equals(PinState[5]) && "up".Equals(PinState[6]) && "up".Equals(PinState[9]) && PinsUp == 5)
	         xSplitName = "The Big Five";
	      else if("up".Equals(PinState[1]) && "up".Equals(PinState[3]) && "up".Equals(PinState[5]) && "up".Equals(PinState[6]) && "up".Equals(PinState[9]) && PinsUp == 5){
	        xSplitName = "The Big Five";
	      }
	      else if("up".Equals(PinState[3]) && "up".Equals(PinState[5]) && "up".Equals(PinState[6]) && "up".Equals(PinState[7]) && "up".Equals(PinState[9]) && PinsUp == 5)
	         xSplitName = "The Greek Church";
	      else if("up".Equals(PinState[3]) && "up".Equals(PinState[5]) && "up".Equals(PinState[6]) && "up".Equals(PinState[8]) && "up".Equals(PinState[9]) && PinsUp == 5)
	         xSplitName = "The Greek Church";
	      else if("up".Equals(PinState[1]) && "up".Equals(PinState[3]) && "up".Equals(PinState[5]) && "up".Equals(PinState[6]) && "up".Equals(PinState[7]) && "up".Equals(PinState[9]) && PinsUp == 6)
	         xSplitName = "The Big Six";
	      else if("up".Equals(PinState[2]) && "up".Equals(PinState[3]) && "up".Equals(PinState[5]) && "up".Equals(PinState[6]) && "up".Equals(PinState[8]) && "up".Equals(PinState[9]) && PinsUp == 6)
	         xSplitName = "The Big Six";
	      else
	         xSplitName = string.Empty;

	      // Empty when nothing matched; CheckForSplits treats empty as "no split".
	      return xSplitName;
	}

	/// <summary>
	/// Indices 6 and 9 are pins 7 and 10. CheckForSplits tests this before IsSplit.
	/// </summary>
	public string Is710Split(){
	 	if("up".Equals(PinState[6]) && "up".Equals(PinState[9]) && PinsUp == 2)
	 		return("7-10 Split");
	 	else
	 		return(string.Empty);
	}

	/// <summary>
	/// Exact, case-sensitive linear search of the names written by setGoldPins.
	/// </summary>
	public bool HitGoldenPin(string colname){
		for(int xCounter=0;xCounter < GoldenPinNames.Length; xCounter++){
			if(GoldenPinNames[xCounter] == colname)
				return true;
		}
		return false;
	}

	/// <summary>
	/// Looks up Pin_1 to Pin_10 by name, parents them under this object, and gives each a
	/// configured TransformRecord. Every pin starts "up", so PinsUp ends at 10. A pin that
	/// GameObject.Find cannot find makes the next line throw.
	/// </summary>
	public void createPins()
	{
		Pins = new UnityScript.Lang.Array(10);
		PinState = new UnityScript.Lang.Array(10);
		GoldPins = new int[10];
		PinsUp = 0;
		GameObject pin = null;

		for(int xCounter = 0;xCounter<10;xCounter++){

			pin = GameObject.Find("Pin_" + (xCounter + 1));
			pin.rigidbody.Sleep();
			pin.rigidbody.transform.parent = this.transform;
			// Raises the speed below which the physics engine may put a pin to sleep, so pins
			// settle sooner for AllPinsAsleep.
			pin.rigidbody.sleepVelocity = 500;
			pin.rigidbody.sleepAngularVelocity = 500;

			pin.AddComponent("TransformRecord");
			TransformRecord xRecorder = pin.GetComponent("TransformRecord") as TransformRecord;
			// Init runs before the recorder's flags are set.
			xRecorder.Init();
			xRecorder.RecordScale = false;
			xRecorder.RecordOnStart = false;
			xRecorder.LoopReplay = false;
			xRecorder.DestroyCollider = false;
			xRecorder.Frequency = 0.1f;

			Pins[xCounter] = pin;
			PinState[xCounter] = "up";
			PinsUp ++;
		}

		// Starts every pin on its plain model.
		hideGoldPins();
	}

	/// <summary>
	/// Moves each pin that is "down" or "off" to local z 50000, far from the lane.
	/// </summary>
	public void hideOffPins(){
		GameObject pin = null;
		for(int xCounter=0;xCounter<10;xCounter++){
			if(!"up".Equals(PinState[xCounter])){
				pin = Pins[xCounter] as GameObject;
				Vector3 localPos = pin.transform.localPosition;
				localPos.z = 50000;
				pin.transform.localPosition = localPos;
			}
		}
	}

	/// <summary>
	/// Moves both child models of every pin to local z 50000. It does nothing before InitGame has
	/// set GPins.
	/// </summary>
	public void hideAllPins()
	{
		if(GPins == null)
			return;

		int pos = 0;
		GameObject gm;
		GameObject pm;

		for(int xCounter=0;xCounter<10;xCounter++){
			pos = GPins[xCounter];
			gm = (Pins[pos] as GameObject).transform.Find("GPin").gameObject;
			pm = (Pins[pos] as GameObject).transform.Find("Pin").gameObject;

			if(gm)
			{
				Vector3 goldPos = gm.transform.localPosition;
				goldPos.z = 50000;
				gm.transform.localPosition = goldPos;
			}

			if(pm)
			{
				Vector3 pinPos = pm.transform.localPosition;
				pinPos.z = 50000;
				pm.transform.localPosition = pinPos;
			}
		}
	}

	/// <summary>
	/// Shows the plain model on every pin: GPin goes to local z 50000 and Pin returns to z 0.
	/// </summary>
	public void hideGoldPins(){
		if(GPins == null)
			return;

		int pos = 0;
		GameObject gm;
		GameObject pm;

		for(int xCounter=0;xCounter<10;xCounter++){
			pos = GPins[xCounter];
			gm = (Pins[pos] as GameObject).transform.Find("GPin").gameObject;
			pm = (Pins[pos] as GameObject).transform.Find("Pin").gameObject;

			if(gm)
			{
				Vector3 goldPos = gm.transform.localPosition;
				goldPos.z = 50000;
				gm.transform.localPosition = goldPos;
			}

			if(pm)
			{
				Vector3 pinPos = pm.transform.localPosition;
				pinPos.z = 0;
				pm.transform.localPosition = pinPos;
			}
		}
	}

	/// <summary>
	/// The gold count is the strike streak plus one, clamped to 1..10. For example, a streak of 2
	/// gives 3 gold pins. GoldenPinNames is sized before the clamp.
	/// </summary>
	public void setGoldPins(){
		//the number of gold pins grows with the player's strike streak, up to 10
		int xCount = LevelControl.GetCurPlayerStrikeStreak() + 1;
		GoldenPinNames = new string[xCount];

		if(xCount == 0)
			xCount = 1;

		if(xCount > 10)
			xCount = 10;

		// Swaps each slot with a random slot; the int Random.Range excludes its upper bound, so os
		// is 0..9. The shuffle is skipped when all ten are gold, since then order does not matter.
		if(xCount != 10)
		{
			int cur = 0;
			for(int xCounter=0;xCounter<GPins.Length;xCounter++){
				cur = GPins[xCounter];
				int os = Random.Range(0,GPins.Length);
				GPins[xCounter] = GPins[os];
				GPins[os] = cur;
			}
		}

		int pos = 0;

		// For each chosen index, records its name and swaps its models: GPin to z 0, Pin to z
		// 50000. Gold models from an earlier pick are not reset here; callers run hideGoldPins for
		// that.
		for(int xCounter=0;xCounter<xCount;xCounter++){
			pos = GPins[xCounter];
			GoldenPinNames[xCounter] = "Pin_" + (pos + 1);
			GameObject gm = (Pins[pos] as GameObject).transform.Find("GPin").gameObject;
			GameObject pm = (Pins[pos] as GameObject).transform.Find("Pin").gameObject;

			if(gm)
			{
				Vector3 goldPos = gm.transform.localPosition;
				goldPos.z = 0;
				gm.transform.localPosition = goldPos;
			}

			if(pm)
			{
				Vector3 pinPos = pm.transform.localPosition;
				pinPos.z = 50000;
				pm.transform.localPosition = pinPos;
			}
		}
	}

	/// <summary>
	/// Uses the same count rule and the same leading GPins entries as setGoldPins, so it must run
	/// after it with the streak unchanged. Example: GPins starting {4,7,...} with streak 1 sets
	/// GoldPins[4] and GoldPins[7] to 1.
	/// </summary>
	public void SetGoldPinsArray(){
		int xCount = LevelControl.GetCurPlayerStrikeStreak() + 1;
		if(xCount == 0)
			xCount = 1;

		if(xCount > 10)
			xCount = 10;

		for(int xCounter=0;xCounter<10;xCounter++){ 
			GoldPins[xCounter] = 0;
		}

		int pos = 0;
		for(int xCounter=0;xCounter<xCount;xCounter++){
			pos = GPins[xCounter];
			GoldPins[pos] = 1;
		}
	}

	/// <summary>
	/// Reactivates all ten pins, makes them dynamic, zeroes their motion, puts them to sleep and
	/// marks them "up". It then places them and picks new gold pins. PinsUp is not touched here.
	/// </summary>
	public void setPins()
	{

		GameObject pin = null;
		int xCounter = 0;

		for(xCounter = 0;xCounter<10;xCounter++){
			pin = Pins[xCounter] as GameObject;
			pin.active = true;

			pin.rigidbody.isKinematic = false;
			pin.rigidbody.detectCollisions = true;
			pin.rigidbody.useGravity = true;

			pin.rigidbody.velocity = Vector3.zero;
			pin.rigidbody.angularVelocity = Vector3.zero;
			pin.rigidbody.Sleep();
			PinState[xCounter] = "up";
		}

		// Index 0, the head pin, sits at this transform's position. Offsets are added along world
		// x and z, so the layout does not turn with this object's rotation; only each pin's own
		// rotation copies it.
		pin = Pins[0] as GameObject;
		pin.transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.z);
		pin.transform.rotation = transform.rotation;

		pin = Pins[1] as GameObject;
		pin.transform.position = new Vector3(transform.position.x - 6*PinSpacing, transform.position.y, transform.position.z - 6*PinSpacing);
		pin.transform.rotation = transform.rotation;

		pin = Pins[2] as GameObject;
		pin.transform.position = new Vector3(transform.position.x + 6*PinSpacing, transform.position.y, transform.position.z - 6*PinSpacing);
		pin.transform.rotation = transform.rotation;

		pin = Pins[3] as GameObject;
		pin.transform.position = new Vector3(transform.position.x - 12*PinSpacing, transform.position.y, transform.position.z - 12*PinSpacing);
		pin.transform.rotation = transform.rotation;

		pin = Pins[4] as GameObject;
		pin.transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.z - 12*PinSpacing);
		pin.transform.rotation = transform.rotation;

		pin = Pins[5] as GameObject;
		pin.transform.position = new Vector3(transform.position.x + 12*PinSpacing, transform.position.y, transform.position.z - 12*PinSpacing);
		pin.transform.rotation = transform.rotation;

		pin = Pins[6] as GameObject;
		pin.transform.position = new Vector3(transform.position.x - 18*PinSpacing, transform.position.y, transform.position.z - 18*PinSpacing);
		pin.transform.rotation = transform.rotation;

		pin = Pins[7] as GameObject;
		pin.transform.position = new Vector3(transform.position.x - 6*PinSpacing, transform.position.y, transform.position.z - 18*PinSpacing);
		pin.transform.rotation = transform.rotation;

		pin = Pins[8] as GameObject;
		pin.transform.position = new Vector3(transform.position.x + 6*PinSpacing, transform.position.y, transform.position.z - 18*PinSpacing);
		pin.transform.rotation = transform.rotation;

		pin = Pins[9] as GameObject;
		pin.transform.position = new Vector3(transform.position.x + 18*PinSpacing, transform.position.y, transform.position.z - 18*PinSpacing);
		pin.transform.rotation = transform.rotation;

		setGoldPins();
	}

	/// <summary>
	/// Returns the internal array itself, so callers share it.
	/// </summary>
	public UnityScript.Lang.Array GetAllPins()
	{
		return Pins;
	}

	/// <summary>
	/// Puts only "up" pins back on their rack spots with the rack's rotation, then makes them
	/// dynamic and asleep. "down" and "off" pins are left where they are.
	/// </summary>
	public void setUpPins()
	{
		GameObject pin = null;
		int xCounter = 0;

		if("up".Equals(PinState[0]))
		{
			pin = Pins[0] as GameObject;
			pin.transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.z);
			pin.transform.rotation = transform.rotation;
		}

		if("up".Equals(PinState[1]))
		{
			pin = Pins[1] as GameObject;
			pin.transform.position = new Vector3(transform.position.x - 6*PinSpacing, transform.position.y, transform.position.z - 6*PinSpacing);
			pin.transform.rotation = transform.rotation;
		}

		if("up".Equals(PinState[2]))
		{
			pin = Pins[2] as GameObject;
			pin.transform.position = new Vector3(transform.position.x + 6*PinSpacing, transform.position.y, transform.position.z - 6*PinSpacing);
			pin.transform.rotation = transform.rotation;
		}

		if("up".Equals(PinState[3]))
		{
			pin = Pins[3] as GameObject;
			pin.transform.position = new Vector3(transform.position.x - 12*PinSpacing, transform.position.y, transform.position.z - 12*PinSpacing);
			pin.transform.rotation = transform.rotation;
		}

		if("up".Equals(PinState[4]))
		{
			pin = Pins[4] as GameObject;
			pin.transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.z - 12*PinSpacing);
			pin.transform.rotation = transform.rotation;
		}

		if("up".Equals(PinState[5]))
		{
			pin = Pins[5] as GameObject;
			pin.transform.position = new Vector3(transform.position.x + 12*PinSpacing, transform.position.y, transform.position.z - 12*PinSpacing);
			pin.transform.rotation = transform.rotation;
		}

		if("up".Equals(PinState[6]))
		{
			pin = Pins[6] as GameObject;
			pin.transform.position = new Vector3(transform.position.x - 18*PinSpacing, transform.position.y, transform.position.z - 18*PinSpacing);
			pin.transform.rotation = transform.rotation;
		}

		if("up".Equals(PinState[7]))
		{
			pin = Pins[7] as GameObject;
			pin.transform.position = new Vector3(transform.position.x - 6*PinSpacing, transform.position.y, transform.position.z - 18*PinSpacing);
			pin.transform.rotation = transform.rotation;
		}

		if("up".Equals(PinState[8]))
		{
			pin = Pins[8] as GameObject;
			pin.transform.position = new Vector3(transform.position.x + 6*PinSpacing, transform.position.y, transform.position.z - 18*PinSpacing);
			pin.transform.rotation = transform.rotation;
		}

		if("up".Equals(PinState[9]))
		{
			pin = Pins[9] as GameObject;
			pin.transform.position = new Vector3(transform.position.x + 18*PinSpacing, transform.position.y, transform.position.z - 18*PinSpacing);
			pin.transform.rotation = transform.rotation;
		}

		for(xCounter=0;xCounter<10;xCounter++){
			if("up".Equals(PinState[xCounter])){
				pin = Pins[xCounter] as GameObject;
				pin.rigidbody.isKinematic = false;
				pin.rigidbody.useGravity = true;
				pin.rigidbody.detectCollisions = true;
				pin.rigidbody.Sleep();
			}
		}

	}

	/// <summary>
	/// Setting the quaternion's x to 1 tips each pin far enough that pinsKnockedDown counts it as
	/// down.
	/// </summary>
	public void KnockDownPins()
	{
		int xCounter = 0;
		GameObject pin = null;
		for(xCounter = 0;xCounter<10;xCounter++)
		{
			pin = Pins[xCounter] as GameObject;
			Quaternion rotation = pin.transform.rotation;
			rotation.x = 1;
			pin.transform.rotation = rotation;
		}
	}

	/// <summary>
	/// Tips every pin except indices 6 and 9, leaving the 7-10 pattern that Is710Split detects.
	/// </summary>
	public void SplitPins(){
		int xCounter = 0;
		GameObject pin = null;
		for(xCounter = 0;xCounter<10;xCounter++)
		{
			if(xCounter==6)
				continue;

			if(xCounter==9)
				continue;

			pin = Pins[xCounter] as GameObject;
			Quaternion rotation = pin.transform.rotation;
			rotation.x = 1;
			pin.transform.rotation = rotation;
		}
	}

	/// <summary>
	/// Tips indices 0..8, leaving only pin 10 standing.
	/// </summary>
	public void DropNine()
	{
		int xCounter = 0;
		GameObject pin = null;
		for(xCounter = 0;xCounter<9;xCounter++)
		{
			pin = Pins[xCounter] as GameObject;
			Quaternion rotation = pin.transform.rotation;
			rotation.x = 1;
			pin.transform.rotation = rotation;
		}
	}

	/// <summary>
	/// A pin counts as standing when its rotation's x and z are both within ±0.25, it is no more
	/// than 100 units behind the rack in z, and it is within ±95 of the rack in x. Pins already
	/// "down" are tested and counted again; only "off" pins are skipped. So PinsUp = 10 − off −
	/// returned count. Example: 2 off and 3 fallen gives a return of 3 and PinsUp of 5.
	/// </summary>
	public int pinsKnockedDown()
	{
		int xCounter = 0;
		int numDown = 0;
		GameObject pin = null;

		PinsUp = 10;

		for(xCounter=0;xCounter<10;xCounter++){
			pin = Pins[xCounter] as GameObject;
			if(!"off".Equals(PinState[xCounter]))
			{
				if(pin.transform.rotation.x < 0.25f &&
				   pin.transform.rotation.x > -0.25f &&
				   pin.transform.rotation.z < 0.25f &&
				   pin.transform.rotation.z > -0.25f &&
				   pin.transform.position.z >= this.transform.position.z - 100 && pin.transform.position.x <= this.transform.position.x + 95 && pin.transform.position.x >= this.transform.position.x - 95)
				{
				}else{
					numDown ++;
					PinState[xCounter] = "down";
				}
			}
			else
				PinsUp --;
		}
		PinsUp -= numDown; 
		return numDown;
	}

	/// <summary>
	/// Refreshes PinState first, so the gold count matches current pin poses; this also updates
	/// PinsUp.
	/// </summary>
	public int QuickGPCheck(){
		pinsKnockedDown();
		int xGPCount = GoldPinsKnockedDown();
		return xGPCount;
	}

	/// <summary>
	/// GPins is a permutation, so each index is visited once. Gold pins that are "down" or "off"
	/// both count.
	/// </summary>
	public int GoldPinsKnockedDown(){
		int xCounter = 0;
		int numDown = 0;
		int pos = 0;

		for(xCounter=0;xCounter<10;xCounter++){
			pos = GPins[xCounter];

			if(GoldPins[pos] != 0 && !"up".Equals(PinState[pos]))
					numDown ++;
		}
		return numDown;
	}

	public int PinsUpCount()
	{
		return PinsUp;
	}

	/// <summary>
	/// Returns false at the first pin, other than an "off" one, that is still awake; true when all
	/// are asleep or off.
	/// </summary>
	public bool AllPinsAsleep()
	{
		int xCounter;
		GameObject pin;

		for(xCounter=0;xCounter<10;xCounter++){
			if(!"off".Equals(PinState[xCounter]))
			{
				pin = Pins[xCounter] as GameObject;
				if(!pin.rigidbody.IsSleeping())
				{	
					return false;
				}
			}
		}
		return true;
	}

	/// <summary>
	/// The 7-10 check runs first. A non-empty name is stored in LevelControl.SplitName; when no
	/// split is found, SplitName is left unchanged and an empty string is returned.
	/// </summary>
	public string CheckForSplits(){
		Debug.Log("CHECK FOR SPLITS");
		string xSplitName = Is710Split();
		if(xSplitName != string.Empty)
		{
			LevelControl.SplitName = xSplitName;
			return xSplitName;
		}else{
			xSplitName = IsSplit();
			if(xSplitName != string.Empty)
				LevelControl.SplitName = xSplitName;

			return xSplitName;
		}
	}

	/// <summary>
	/// Coroutine for a full re-rack. setPins already picks gold pins, then hideGoldPins resets the
	/// models and setGoldPins picks again. SetGoldPinsArray syncs GoldPins with that final pick.
	/// After 0.05 s the close-up camera renders once.
	/// </summary>
	public IEnumerator PinsResetFrame(){
		Debug.Log("ResetPins");
		setPins();
		PinsUp = 10;
		hideGoldPins();
		setGoldPins();

		SetGoldPinsArray();

		yield return new WaitForSeconds(0.05f);

		PinCamera.camera.Render();
	}

	/// <summary>
	/// Coroutine between balls. "down" and "off" pins become "off", are deactivated and dropped to
	/// y −5000. Standing pins keep x and z but are set to rack height. Every pin takes the rack
	/// rotation and is put to sleep. PinsUp becomes the standing count, for example 3 after 7 fell,
	/// and setUpPins then snaps the standing pins to their exact spots.
	/// </summary>
	public IEnumerator PinsResetPlayer(){
		Debug.Log("ResetPins");
		GameObject pin = null; 
		int xSmithYPos = 0;
		int ValidPins = 0;

		for(int xCounter=0;xCounter<10;xCounter++)
		{
			pin = Pins[xCounter] as GameObject;
			if("down".Equals(PinState[xCounter]) || "off".Equals(PinState[xCounter]))
			{
				PinState[xCounter] = "off";
				pin.active = false;
				xSmithYPos = -5000;
				Vector3 offPos = pin.transform.position;
				offPos.y = xSmithYPos;
				pin.transform.position = offPos;
			}else
			{
				Vector3 upPos = pin.transform.position;
				upPos.y = this.transform.position.y;
				pin.transform.position = upPos;
				ValidPins ++;
			}
			pin.transform.rotation = this.transform.rotation;
			pin.rigidbody.Sleep();
			pin.rigidbody.detectCollisions = true;
		}

		PinsUp = ValidPins;

		setUpPins();

		// Waits 0.1 s before rendering the close-up camera once.
		yield return new WaitForSeconds(0.1f);
		PinCamera.camera.Render();
	}
}
