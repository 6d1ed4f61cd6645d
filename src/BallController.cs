/*
 * Drives a bowling ball: readies it, launches and spins it, follows its roll, and turns its
 * collisions and triggers into sounds, spin reports and end-of-ball calls on the owning player and
 * level. Most handlers return early unless the object is named "BowlingBall", has a LevelControl
 * and is not the UI ball. Init must run before play, since it caches the ConstantForce that the
 * collision handlers clear and creates the shadow that LateUpdate moves. fireBall sets Fired and
 * CalcSpin, and LateUpdate, OnCollisionEnter and OnTriggerEnter then share Fired, CalcSpin,
 * PlayedContact and IgnoreCollider to decide when spin tracking stops and when the ball leaves
 * play, each such path decrementing Player.InPlayBalls.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
	public class BallController : MonoBehaviour
{
	/// <summary>
	/// Multiplied by SysSpin (9) and the spin input in spinBall, so the default gives 945 units of
	/// torque acceleration per unit of input.
	/// </summary>
	public float Spin = 105;
	
	// Who owns this ball
	public PlayerController Player;
	
	public LevelController LevelControl;
	
	// is this the UI Ball
	public bool UI_Ball;
	
	// if this is the UI ball, use this camera  (i.e goHUD)
	public GameObject UI_Cam;
	
	// if this is the UI ball, use this prefab  (i.e goBall)
	public GameObject UI_Prefab;
	
	// if this is the UI ball, it is selectable
	public bool UI_BallSel;
	
	public GameObject Shadow;
	public GameObject ShadowRef;
	/// <summary>
	/// Added to the ball position in each LateUpdate to place the shadow; ScaleParticles multiplies
	/// it per axis.
	/// </summary>
	public Vector3 ShadowOffset = new Vector3(0,15,0);
	/// <summary>
	/// Z position at the last spin report; LateUpdate sends the z distance covered since then and
	/// stores the new z.
	/// </summary>
	private float HorDistance;
	
	// used for active ball only, outside in it's own lane
	public Shader UIShader;
	public string UIShaderName;
	/// <summary>
	/// Set once the gutter or the stop plane has counted the ball out; collisions and triggers then
	/// return at once, so the ball is not counted twice.
	/// </summary>
	public bool IgnoreCollider;
	
	public bool Fired;
	private bool MouseDown;
	private Vector2 HeldMousePos;
	/// <summary>
	/// Scales the launch strength in fireBall and the steering force in casual mode.
	/// </summary>
	public float Speed = 50000;
	
	//HIT
	private bool InitHit;
	
	private float SysSpin = 9;
	
	private Ray mouseClickRay;
	private RaycastHit mouseHit;
	
	// False when the Ball Hits the Pins
	private bool CalcSpin;
	/// <summary>
	/// Cleared by LateUpdate once CalcSpin goes false, after which LateUpdate only moves the shadow
	/// until fireBall sets it again.
	/// </summary>
	private bool DoAllSpin = true;
	
	private PinController PinSetup;
	private ConstantForce CForce;
	
	/// <summary>
	/// When true, the contact sound plays only the first time; PlayedContact records that it played
	/// and also gates rest detection and steering.
	/// </summary>
	public bool PlayContactOnce = true;
	private bool PlayedContact;
	/// <summary>
	/// Minimum relative collision speed against the lane or gutter for the contact sound to play.
	/// </summary>
	public float ContactVelocity = 400;
	public string ContactSound = "Contact_SND";
	
	public string RollingSound = "Rolling_SND";
	private bool PlayingRollingSound;
	
	public int CopyMaterials;
	public Material AttachmentMaterial;
	// Casual mode- this mode lets the player use his mouse to steer the ball during it's roll
	public bool CasualMode;
	private float IOSTurnScale = 400;
	// how far left/right it can turn
	private float TurnScale = 3;
	private Vector2 lastMousePos;
	public GameObject SteeringArrow;
	// Angle ball rolls in
	public float Angle;
	/// <summary>
	/// Half the screen width, captured in fireBall; casual steering measures the pointer from this
	/// midpoint.
	/// </summary>
	private float CamWidth;
	
	/// <summary>
	/// Prefers the UIShader field and falls back to the shader found by UIShaderName; with neither,
	/// or with no renderer, the material is left unchanged.
	/// </summary>
	public void InitUI()
	{
		Shader Shade = Shader.Find( UIShaderName );
			if ( UIShader && renderer )
				renderer.material.shader = UIShader;
			else if ( Shade && renderer )
				renderer.material.shader = Shade;
	}
	
	public void StopSpinCalc()
	{
		CalcSpin = false;
	}
	
	/// <summary>
	/// Only the object named "BowlingBall" is set up: it adds and configures a TransformRecord,
	/// caches the ConstantForce the collision handlers clear, and creates the shadow from
	/// ShadowRef.
	/// </summary>
	public void Init()
	{
		if ( name != "BowlingBall" ) return;
		
		if ( LevelControl )
			PinSetup = LevelControl.PinSetup;
		
		gameObject.AddComponent( "TransformRecord" );
		TransformRecord TR = GetComponent("TransformRecord") as TransformRecord;
		TR.Init();
		TR.RecordScale = false;
		TR.RecordOnStart = false;
		TR.LoopReplay = false;
		TR.Frequency = 0.1f;
		TR.DestroyCollider = false;
		
		CForce = GetComponent(typeof(ConstantForce)) as ConstantForce;
		
		if ( ShadowRef )
		{
			Shadow = Instantiate( ShadowRef, transform.position, Quaternion.identity ) as GameObject;
			Shadow.transform.rotation = new Quaternion( 1f, Shadow.transform.rotation.y, Shadow.transform.rotation.z, Shadow.transform.rotation.w );
			Shadow.transform.rotation = new Quaternion( Shadow.transform.rotation.x, 0f, Shadow.transform.rotation.z, Shadow.transform.rotation.w );
			Shadow.transform.rotation = new Quaternion( Shadow.transform.rotation.x, Shadow.transform.rotation.y, 0f, Shadow.transform.rotation.w );
			Shadow.name = "Shadow";
		}
	}
	
		
  ////////////////////
 //// CLEANUP ///////
////////////////////
public void CleanUp()
{
	// Destroys the shadow made by Init; OnDestroy calls this so the shadow does not outlive the
	// ball.
	if ( Shadow )
		Destroy( Shadow );
}
////////////////////
 //// ONDESTROY /////
////////////////////
public void OnDestroy()
{
	CleanUp();
}
		
		///////////////
	   // SOUNDS
	  ///////////////
public void PlayContactSound()
{
		if ( ContactSound != string.Empty )
		{
			// Plays when play-once is on and the sound has not yet played, or whenever play-once
			// is off; PlayedContact is set either way, even when ContactSound is empty.
			if ( !PlayedContact && PlayContactOnce || !PlayContactOnce )				LevelControl.playSound( ContactSound );
		}
		PlayedContact = true;
}
public void PlayRollingSound()
{
		if ( RollingSound != string.Empty && !PlayingRollingSound )
		{
			LevelControl.playSound( RollingSound );
		}
		// Nothing in this class clears this flag, so each ball instance starts the rolling sound
		// at most once.
		PlayingRollingSound = true;
}
		
		
		//////////////////////
	   // Enable/Disable ////
	  //////////////////////
	 // This handles the ball and shadow
	//////////////////////
public void OnDisable()
	{
		// Hide particles
		gameObject.BroadcastMessage("Hide", SendMessageOptions.DontRequireReceiver );		
	}
	
/// <summary>
/// BroadcastMessage reaches every component on this object and its children, including this class's
/// Hide and UnHide and those of BallExtras, so disabling hides the renderer, shadow and extras and
/// enabling shows them again.
/// </summary>
public void OnEnable()
	{
		// Not hidden
		gameObject.BroadcastMessage("UnHide", SendMessageOptions.DontRequireReceiver );		
	}
	
public void Hide()
	{
		if (renderer)
			renderer.enabled = false;
		if ( Shadow )
			Shadow.SetActiveRecursively( false );		
	}
	
public void UnHide()
	{
		if (renderer)
			renderer.enabled = true;
		
		if ( Shadow )
			Shadow.SetActiveRecursively( true );
	}
	
/// <summary>
/// Example: a scale of 2 turns the default offset (0,15,0) into (0,30,0); repeated calls compound.
/// </summary>
public void ScaleParticles( float scale )
	{
		ShadowOffset.x = ShadowOffset.x * scale;
		ShadowOffset.y = ShadowOffset.y * scale;
		ShadowOffset.z = ShadowOffset.z * scale;
	}
	
	  	//////////////////
	 //// FIRE BALL ///
	//////////////////
public void fireBall (float mag, Vector3 A)
	{
		// Only an unfired, non-UI ball named "BowlingBall" with a LevelControl can launch, so a
		// second call before the ball is counted out does nothing.
		if ( Fired || !LevelControl || UI_Ball || name != "BowlingBall" ) return;
		
		CalcSpin = true;
		DoAllSpin = true;
		HorDistance = transform.position.z;
		
		Fired = true;
		transform.parent = LevelControl.transform;
		
		float MagSpeed = mag*Speed;
		
		Angle = 0;
		// Removes the FollowMouse component by name before physics takes over.
		Destroy( GetComponent( "FollowMouse") );
		
		// Turning off kinematic mode hands the ball to the physics engine, so the force below
		// takes effect.
		rigidbody.useGravity = true;
		rigidbody.isKinematic = false;
		CamWidth = Screen.width/2f;
		
		// Pushes opposite to A in the horizontal plane: with mag 0.5 and Speed 50000, MagSpeed is
		// 25000, so A = (0,0,1) gives an acceleration of -25000 on z.
		rigidbody.AddForce( A.x*MagSpeed*-1, 0, A.z*MagSpeed*-1, ForceMode.Acceleration );
	}

	//////////////////////
    ////// SPIN BALL /////
   //////////////////////
public void spinBall (float T)
	{
		// Negative T calls ScaleLeft, positive T calls ScaleRight and zero calls neither; T = -0.5
		// stores 0.5 as GPSpinFactor and adds a z torque acceleration of -0.5*105*9 = -472.5.
		if ( UI_Ball || !LevelControl || name != "BowlingBall" ) return;
		if ( T < 0 )
			LevelControl.ScaleLeft();
		else if ( T > 0 )
			LevelControl.ScaleRight();
		
		LevelControl.GPSpinFactor = Mathf.Abs( T ); // save the spin here
		rigidbody.AddTorque( 0, 0, T *Spin* SysSpin, ForceMode.Acceleration );
	}

	//////////////
   //// REPLAY //
  //////////////
public void Replay()
	{
		// Enabling the component runs OnEnable, which broadcasts UnHide to show the ball, shadow
		// and extras again.
		enabled = true;
		if ( SteeringArrow )
			SteeringArrow.SetActiveRecursively( false );
	}
	//////////////////////
   //// CHANGE BALL UI //
  //////////////////////
public void BallSelect()
	{
		if ( !UI_Ball || !LevelControl || name != "BowlingBall" ) return;
		UI_BallSel = false;
	}
	
	///////////////////
   //// RESET UI /////
  ///////////////////
public void ResetPlayer()
	{
		if ( !UI_Ball || !LevelControl || name != "BowlingBall" ) return;
		UI_BallSel = true;
	}
	
		//////////////////////////
	   // - - - - UPDATE - - - //
	  //////////////////////////
	public void LateUpdate()
	{
		// The shadow follows in every frame, even for the UI ball, because this comes before the
		// early return.
		if ( Shadow )
			Shadow.transform.position = transform.position + ShadowOffset;
		
		if ( UI_Ball || !LevelControl || name != "BowlingBall" || !DoAllSpin ) return;
		
		if ( CalcSpin )
		{
			// Reports only while the ball spins faster than 1 about z, sending the z distance
			// rolled since the last report.
			if ( rigidbody.angularVelocity.z > 1 || rigidbody.angularVelocity.z < -1 )
			{
				LevelControl.UpdateSpinFactor( Mathf.Abs( HorDistance - transform.position.z ) );
				HorDistance=transform.position.z;
			}
		}
		else
		{
			// Runs once: clearing DoAllSpin makes every later LateUpdate return right after the
			// shadow update, which also halts rest detection and steering until fireBall runs.
			DoAllSpin = false;
			LevelControl.StopSpinFactor();
		}
		
		if ( Fired && PlayedContact )
		{
		// Rest means all three velocity components are exactly zero after a contact sound;
		// clearing Fired counts the ball out only once.
		if ( rigidbody.velocity.x == 0 )
		if ( rigidbody.velocity.y == 0 )
		if ( rigidbody.velocity.z == 0 )
		{
			Fired = false; // the ball is at rest: end it once
			if ( Player )
			{
				Player.InPlayBalls--;
				// When the last ball in play comes to rest, the turn ends the same way it does
				// after a gutter, including the "Gutterball" state.
				if ( Player.InPlayBalls <= 0 )
				{
					LevelControl.StopBallRollingSound();
					LevelControl.StopCrowdRollingSound();
					Player.ballReachedPinArea( gameObject );
					LevelControl.playRandomSound("CrowdTrigger_SND");
					LevelControl.setState("Gutterball" );
				}
			}
			return;
		}
		}
		
		// CASUAL MODE
		if ( Fired && PlayedContact && CasualMode ) 
		{
			float T = 1; // sensitivity of horizontal movement
			float Mult = 0;
			bool outside=false;
			// A pointer outside the screen leaves the force and angle unchanged this frame; casual
			// mode needs SteeringArrow assigned.
			if ( Input.mousePosition.x < 0 || Input.mousePosition.y < 0 || Input.mousePosition.x > Screen.width || Input.mousePosition.y > Screen.height ) outside = true;
			
			// Example on an 800-pixel screen: CamWidth is 400, a pointer at x=600 gives Mid 0.5,
			// so Mult is 0.5*3*-1*0.0005*50000*deltaTime = -37.5*deltaTime (-0.75 at 0.02 s) and
			// Angle is -40.
			float Mid = Mathf.Abs( Input.mousePosition.x-CamWidth ); // get distance from mid of screen
			Mid /= CamWidth; // 0 to 1
			T = 0.0005f;
			
			if ( Input.mousePosition.x > CamWidth && !outside )
			{
				Mult = Mid * TurnScale * -1 * T * Speed * Time.deltaTime;
				Angle = (Mid * -80);
				gameObject.rigidbody.AddForce( Mult, 0,0,ForceMode.VelocityChange);
			}
			else if ( !outside )
			{
				Angle = (Mid* 80);
				Mult = Mid * TurnScale * T * Speed * Time.deltaTime;
				gameObject.rigidbody.AddForce( Mult, 0,0,ForceMode.VelocityChange);
			}
			// FEEDBACK VISUAL: Arrow for player.
			Angle = Mathf.Clamp( Angle, -80,80);
			// Zeroes the arrow's x and y, then sets z to the negated angle, so the -40 example
			// points it at 40 degrees.
			SteeringArrow.transform.localEulerAngles = new Vector3( 0, SteeringArrow.transform.localEulerAngles.y, SteeringArrow.transform.localEulerAngles.z );
			SteeringArrow.transform.localEulerAngles = new Vector3( SteeringArrow.transform.localEulerAngles.x, 0, SteeringArrow.transform.localEulerAngles.z );
			Mid = Angle*-1;
			SteeringArrow.transform.localEulerAngles = new Vector3( SteeringArrow.transform.localEulerAngles.x, SteeringArrow.transform.localEulerAngles.y, Mid );
		}
		
	}
	
		////////////////////////
	   // - COLLISIONENTET - //
	  ////////////////////////
public void OnCollisionEnter (Collision collision) 
	{
  		bool Yup = true;
		// Returns for the UI ball, a ball without LevelControl, any other object name, or a ball
		// already counted out.
		if ( UI_Ball || !LevelControl || name != "BowlingBall" || IgnoreCollider ) return;
		//////////
		// P I N S
		/////////
		int R;
		// Runs on every pin contact: a golden pin hit at a relative speed of 300 or more plays one
		// of three sounds, because the integer Random.Range excludes 4 and so gives 1, 2 or 3.
		if ( collision.gameObject.name == "Pin_1" ||
			collision.gameObject.name == "Pin_2" ||
			collision.gameObject.name == "Pin_3" ||
			collision.gameObject.name == "Pin_4" || 
			collision.gameObject.name == "Pin_5" ||
			collision.gameObject.name == "Pin_6" || 
			collision.gameObject.name == "Pin_7" || 
			collision.gameObject.name == "Pin_8" || 
			collision.gameObject.name == "Pin_9" || 
			collision.gameObject.name == "Pin_10" )
	   {
			if ( PinSetup.HitGoldenPin( collision.gameObject.name ) )
			if ( collision.relativeVelocity.magnitude >= 300 )
			{
				R = Random.Range(1,4 );
				LevelControl.playSound( R+"_GoldPin_SND" );
			}
			LevelControl.StopBallRollingSound();
		}

		//// G U T T E R B A L L
		if ( ( collision.gameObject.name == "gutter" ) && Fired == Yup )
		{
			if ( collision.relativeVelocity.magnitude >= ContactVelocity )
				PlayContactSound();
			Fired = false;
			CalcSpin = false;
			// Zeroes all three torque components so the constant spin stops acting.
			CForce.torque = new Vector3( 0, CForce.torque.y, CForce.torque.z );
			CForce.torque = new Vector3( CForce.torque.x, 0, CForce.torque.z );
			CForce.torque = new Vector3( CForce.torque.x, CForce.torque.y, 0 );
			
			rigidbody.AddForce( 0,0, rigidbody.velocity.z*.25f, ForceMode.Force );

			LevelControl.playSound("Gutter_SND" );
			
			if ( Player )
			{
				Player.InPlayBalls--;
				// Set before the count check so that later collisions and triggers ignore this
				// ball.
				IgnoreCollider = true;
				if ( Player.InPlayBalls <= 0 )
				{
					LevelControl.StopBallRollingSound();
					LevelControl.StopCrowdRollingSound();
					Player.ballReachedPinArea( gameObject );
					LevelControl.playRandomSound("CrowdTrigger_SND");
					LevelControl.setState("Gutterball" );
				}
			}
			return;
		}
		
		
		if ( collision.gameObject.name == "Pin_1" ||
			collision.gameObject.name == "Pin_2" ||
			collision.gameObject.name == "Pin_3" ||
			collision.gameObject.name == "Pin_4" || 
			collision.gameObject.name == "Pin_5" ||
			collision.gameObject.name == "Pin_6" || 
			collision.gameObject.name == "Pin_7" || 
			collision.gameObject.name == "Pin_8" || 
			collision.gameObject.name == "Pin_9" || 
			collision.gameObject.name == "Pin_10" )
	   {
	   // Only the first pin contact is handled here, since nothing in this class clears InitHit.
	   if ( !InitHit )
	   {
	    InitHit = true;
			CalcSpin = false;
			
			LevelControl.StopBallRollingSound();
			
			CForce.torque = new Vector3( 0, CForce.torque.y, CForce.torque.z );
			CForce.torque = new Vector3( CForce.torque.x, 0, CForce.torque.z );
			CForce.torque = new Vector3( CForce.torque.x, CForce.torque.y, 0 );
			// Picks the sound from the number of pins standing and the ball speed; for example, 10
			// standing at speed 600 plays "6_Pin_SND", while a first hit on Pin_7 or Pin_10 always
			// plays "1_Pin_SND".
			int CNTUp = LevelControl.PinSetup.PinsUpCount();
	   		if ( collision.gameObject.name == "Pin_7" || collision.gameObject.name == "Pin_10" )
				LevelControl.playSound("1_Pin_SND");
			else
			{
				if ( CNTUp == 10 )
				{
					if ( rigidbody.velocity.magnitude >= 700 )
						LevelControl.playSound("10_Pin_SND");
					else if ( rigidbody.velocity.magnitude >= 500 )
					LevelControl.playSound("6_Pin_SND");
					else
						LevelControl.playSound("4_Pin_SND");
				}
				else if ( CNTUp >= 6 )
				{
					if ( rigidbody.velocity.magnitude >= 700 )
						LevelControl.playSound("6_Pin_SND");
					else if ( rigidbody.velocity.magnitude >= 500 )
					LevelControl.playSound("4_Pin_SND");
					else
						LevelControl.playSound("2_Pin_SND");
				}
				else if ( CNTUp >= 4 )
				{
					if ( rigidbody.velocity.magnitude >= 700 )
						LevelControl.playSound("6_Pin_SND");
					else if ( rigidbody.velocity.magnitude >= 500 )
					LevelControl.playSound("4_Pin_SND");
					else
						LevelControl.playSound("2_Pin_SND");
				}
				else if ( CNTUp >= 2 )
				{
					if ( rigidbody.velocity.magnitude >= 700 )
						LevelControl.playSound("2_Pin_SND");
					else if ( rigidbody.velocity.magnitude >= 500 )
					LevelControl.playSound("1_Pin_SND");
					else
						LevelControl.playSound("1_Pin_SND");
				}
				else
					LevelControl.playSound("1_Pin_SND");
			}		
			return;
		}
		}
		//////////////////////////
		// B A C K   B O A R D //
		////////////////////////
		if (collision.gameObject.name == "Basket_Back" )
		{
			// Hitting the back board stops spin, sends TooLate to this object and its children,
			// and plays the net sound.
			CForce.torque = new Vector3( 0, CForce.torque.y, CForce.torque.z );
			CForce.torque = new Vector3( CForce.torque.x, 0, CForce.torque.z );
			CForce.torque = new Vector3( CForce.torque.x, CForce.torque.y, 0 );
			CalcSpin = false;
			gameObject.BroadcastMessage("TooLate", SendMessageOptions.DontRequireReceiver );
			LevelControl.StopBallRollingSound();
			LevelControl.playSound("Net_SND");
			return;
		}
		else if (collision.gameObject.name == "Bottom" )
		{
			CForce.torque = new Vector3( 0, CForce.torque.y, CForce.torque.z );
			CForce.torque = new Vector3( CForce.torque.x, 0, CForce.torque.z );
			CForce.torque = new Vector3( CForce.torque.x, CForce.torque.y, 0 );
			CalcSpin = false;
			LevelControl.StopBallRollingSound();
			// Putting the rigidbody to sleep stops simulating the ball at the bottom until
			// something wakes it.
			rigidbody.Sleep();
			return;
		}
		else if ( collision.gameObject.name == "LaneCollider" )
		{
			// Lane contact starts the rolling sound and, at ContactVelocity or more, the contact
			// sound that enables rest detection and steering.
			PlayRollingSound();
			if ( collision.relativeVelocity.magnitude >= ContactVelocity )
				PlayContactSound();
		}
		else if ( collision.gameObject.name == "gutter" )
		{
			if ( collision.relativeVelocity.magnitude >= ContactVelocity )
				PlayContactSound();
		}
	}
	
		/////////////////////////
	   // - - TRIGGERENTER - - //
	  /////////////////////////
public IEnumerator OnTriggerEnter( Collider other)
	{
		// Runs as a coroutine so that the stop-plane branch can wait before stopping the
		// recording.
		if ( UI_Ball || !LevelControl || name != "BowlingBall" || IgnoreCollider ) yield break;
		
		// Stop Recording the replay and stop Ball
		
		if ( other.gameObject.name == "CamStopPlane" )
		{
			// Only a player whose RecordingSet is false sets the recording position here.
			if ( Player && !Player.RecordingSet )
			{
				Player.playerReachedPinArea( other.gameObject );
				LevelControl.Message( "SetCurrentRecordingPos" );
			}
		}
		else if ( other.gameObject.name == "StopRollingSound" )
		{
			LevelControl.StopBallRollingSound();
			// Clearing PlayedContact halts rest detection and casual steering until another
			// contact sound plays.
			PlayedContact = false;
		}
		else if ( other.gameObject.name == "BallStopPlane" )
		{
			CalcSpin = false;
			Fired = false; // Prevents Craziness of hitting pins again
			IgnoreCollider = true; // before the wait below, so the plane ends the ball once
			LevelControl.DoFastScoreGP();
			
			if ( Player )
			{
				Player.InPlayBalls--;
				
				if ( Player.InPlayBalls <= 0 )
				{
					LevelControl.StopBallRollingSound();
					Player.ballReachedPinArea( other.gameObject );
					
					gameObject.BroadcastMessage("TooLate", SendMessageOptions.DontRequireReceiver );
					// The recording stops five seconds after the last ball in play passes the
					// plane.
					yield return new WaitForSeconds(5);
					
					LevelControl.Message("StopRecording");
				}
			}
		}
	}
}
