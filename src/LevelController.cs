/*
 * Runs one bowling game in a Unity scene. It loads the chosen lane level additively, builds a
 * scorecard per player from saved preferences, and drives play through a string state that
 * setState broadcasts as a message to this object and everything parented under it. Update watches
 * camera and pin-settle timers, asks PinSetup how many pins fell, records the count on the current
 * card and moves to the state name the card returns; handlers here named Strike, Spare, Continue
 * and FrameOver run replays, the scorecard transition and the reset helpers for the next throw.
 * Golden pins are weighted by frame result and multiplied by the spin meter, and at game end
 * players are ranked and their stats written to preferences. Timing relies on Invoke and iTween,
 * so the CancelInvoke calls in Update are what let a tap skip a pending replay.
 */
using System;
using UnityEngine;
using System.Collections;

[Serializable]
public class LevelController : MonoBehaviour
{
	// Mgr Variables
	public static int StartFrame = 0;
	/// <summary>
	/// Receives the TurnOffParticles and ResetParticles broadcasts around replays; it is a separate
	/// object from Player.BowlingBall, which this class destroys at each reset.
	/// </summary>
	public GameObject PlayerBall = null;

	// player info
	public PlayerController Player;
	// Camera Variables
	public Vector3 StartCameraPosition = new Vector3();

	// Pin script
	public PinController PinSetup;

	// Custom Cubemap
	public Cubemap UserMap;
	public Texture2D SphereMap;
	private int OpenFeintID = 0;
	/// <summary>
	/// Copied from the level's LevelSettings in SetLevelSettings and passed with the winning score
	/// to HighScoresMgr.SubmitScore.
	/// </summary>
	private string GameCenterID = "";

	// Score Card Score
	public UIBtnChangePanel[] PowerUpButtons;
	private Vector3 PlayerEyePosition = new Vector3();

	private int frameCnt = 0;
	/// <summary>
	/// Only setState writes this, and Update and other methods compare it against literal names, so
	/// a misspelt state string matches no branch and raises no error.
	/// </summary>
	private string curState = String.Empty;
	/// <summary>
	/// Holds the state that was current before the latest setState change.
	/// </summary>
	private string prevState = String.Empty;
	/// <summary>
	/// Set by determineScore; while true, Update polls the pins every frame until they are scored,
	/// then it is cleared.
	/// </summary>
	private bool detectPinsOnUpdate = false;
	private int pinCount = 0;
	/// <summary>
	/// Time.time when determineScore ran; Update scores the pins 2 s after this once all are
	/// asleep, or after 4.5 s regardless.
	/// </summary>
	private float timeComplete = 0.0f;
	/// <summary>
	/// One card per seat, indexed 0..PlayerCount-1, sized once in InitPlayerHashData; every method
	/// that indexes it needs that call first.
	/// </summary>
	private PlayerCard[] PlayerData;
	/// <summary>
	/// Seat index into PlayerData. It differs from the player ID stored under the CurrentPlayer
	/// preference, which SwitchPlayer keeps in step with this field.
	/// </summary>
	private int CurrentPlayer = 0;
	private int PrevPlayer = 0;
	private int PlayerCount = 0;
	/// <summary>
	/// Normal play runs at double speed; Init, the reset helpers and UnPauseGame restore this
	/// value, replays drop to 1, and setup and the tutorial prompt use 0.
	/// </summary>
	private float DefaultTimeScale = 2.0f;

	// Pause Bool
	private bool IsGamePaused = false;
	/// <summary>
	/// State captured when a pause menu opens; UnPauseGame reads it to decide whether the aiming
	/// panel comes back.
	/// </summary>
	public string PausedState = "";	
	public UIPanelManager PanelMgr;
	public UIPanelManager OptionsPanelMgr;
	public PowerBallMgr PowerUpMgr;

	// Split Text
	public SpriteText SplitType;
	
	// End game spritetext
	public SpriteText EndGameScore;
	public SpriteText EndGameGPins;
	public SpriteText EndGameStrikes;
	public SpriteText EndGameSpares;
	public DynamicFontSizeSpriteText EndGameName;
	public GameObject DisplayBallParent;
	public LeftPanel PinDisplay;
	/// <summary>
	/// Time.time when a camera reported reaching the end of its path, or -1 when none is pending;
	/// Update scores the pins 8 s after it if the settle check has not already done so.
	/// </summary>
	private float camTimeComplete = -1;
	public GameObject ScorePanel;
	/// <summary>
	/// Seat of the bowler whose frame is on the scorecard. It is set before SwitchPlayer moves
	/// CurrentPlayer on, so the golden pin count-up still credits the card that earned the pins.
	/// </summary>
	private int LastPlayer = 0;
	private SpriteText[] ScoreFrames;
	private SpriteText[] Scores;
	private GameObject GameOverPanel;
	/// <summary>
	/// Captured in Init and restored in OnDestroy, because Physics.gravity is global and outlives
	/// this scene.
	/// </summary>
	public Vector3 DefaultGravity;

	// Gold pins
	public int LastPinKnockdownCount = 0;
	public int LastSetPinKnockdownCount = 0;
	/// <summary>
	/// Golden pins for the last throw: ScoreGoldenPins sets the frame-weighted count, then
	/// ScoreSpinGP multiplies it in place by the spin multiplier before adding it to the player.
	/// </summary>
	public int LastGPinKnockdownCount = 0;
	/// <summary>
	/// Set by the SPLIT and SPLIT710 handlers; Spare reads it to count a split pickup and
	/// ResetPlayerHelper reads it to keep the split reward up longer.
	/// </summary>
	private bool IsSplit = false;
	public string SplitName = "";
	/// <summary>
	/// Newest mark written by UpdateDisplayCard; its pop-in animation and OnPunchScaleComplete act
	/// on this text.
	/// </summary>
	private SpriteText ScoreCardLastText = null;
	public SpriteText GPTotalText;
	private int GPCountDist = 0;
	/// <summary>
	/// Step counter for the animated golden pin count-up in CountTotalGPCount.
	/// </summary>
	private int GPCount = 0;
	/// <summary>
	/// Weight applied to each UpdateSpinFactor increment; both reset helpers zero it, so no spin
	/// builds up until it is set again from outside.
	/// </summary>
	public float GPSpinFactor = 0;
	/// <summary>
	/// Accumulated spin, clamped to 0..3000; every full 1500 adds one to the golden pin multiplier,
	/// so the multiplier ranges from 1 to 3.
	/// </summary>
	private float GPSpinTotal = 0;
	public GameObject GPSpinBar;
	public GameObject[] EndScoreCards;
	/// <summary>
	/// Latched by CheckPlayerGameOver once every card reports game over; nothing in this class sets
	/// it back to false afterwards.
	/// </summary>
	private bool IsGameOver = false;

	// Various Camera Managers
	private CamController Replay1Mgr;
	private CamController Replay2Mgr;
	private CamController IntroMgr;
	private CamController EndgameMgr;
	private CamController TransitionMgr;
	public BallSelection BallSelectionMgr;
	
	public GameObject MenuBgk;

	/// <summary>
	/// Recording index from which replays start, captured by SetCurrentRecordingPos.
	/// </summary>
	public int StartReplayFrame = 0;
	/// <summary>
	/// Replay length unit: a tenth of the ball's recording position, or 5 when the ball has no
	/// TransformRecord; replay timers and camera arguments are multiples of it.
	/// </summary>
	private int ReplayFrames = 0;
	
	// GP Text
	public GameObject ScoreCardGPText;
	public SpriteText GoldpinTotal;
	public SpriteText EndTotalGoldPinsInfoText;
	public SpriteText EndPromptInfo;
	public GameObject SpinMeterParticle;
	public ParticleEmitter SpinMeterParticleBar;
	public ParticleEmitter SpinMeterParticleBar2;
	public bool PlayerReachedBar1 = false;
	public bool PlayerReachedBar2 = false;
	public SpriteText PlayerFrameText;
	public SpriteText GPFrameText;
	public SpriteText GPMultiText;
	public GameObject SpinBar;
	public GameObject SpinBase;
	public GameObject SpinPlate;
	public GameObject SpinMeter;
	public Color SpinMeterStartColor;
	public Color SpinMeterEndColor;
	public GameObject SpinPanel;
	

	// Achievements Script ref
	public Achievements AchievementMgr;
	public High_Scores HighScoresMgr;

	// Reward Text
	private GameObject CurrentReward;
	public GameObject[] StrikeRewards;
	public GameObject[] SpareRewards;
	public GameObject[] SplitRewards;
	public GameObject[] TurkeyRewards;
	public Material RewardMaterial;
	public Texture DefaultRewardTexture;
	
	public GameObject GameCenterBtn;
	public GameObject AchievementBtn;
	public GameObject HighScoreBtn;
	public GameObject InviteBtn;
	public LocalHighscore LocalHighScoreRef;
	public GameObject GPBtn;
	/// <summary>
	/// Set by Strike and Spare so that ScoreCardTransition hides every pin rather than only the
	/// fallen ones.
	/// </summary>
	private bool HidePins = false;
	public TriggerState Rolling_SND;
	public GameObject HighLightButton;
	public GameObject[] OptionsButtons;
	public GameObject[] Panels;
	/// <summary>
	/// Placement values returned by the local high score tables for each finishing rank, one for
	/// the A table and one for the D table; they stay -1 until FinalGameOver fills them.
	/// </summary>
	private int PlayerHL1A = -1;
	private int PlayerHL2A = -1;
	private int PlayerHL3A = -1;
	private int PlayerHL4A = -1;
	private int PlayerHL1D = -1;
	private int PlayerHL2D = -1;
	private int PlayerHL3D = -1;
	private int PlayerHL4D = -1;
	/// <summary>
	/// Last fullscreen flag Update saw; a difference triggers a PositionOnScreen broadcast.
	/// </summary>
	private bool fullScreenChanged = false;


	/// <summary>
	/// Loads the level named by the SelectedLevel preference into this scene and waits one frame
	/// before Init, because an additive load finishes at the end of the frame and Init looks up
	/// objects the level provides, such as PinSetup and LevelSettings.
	/// </summary>
	public virtual IEnumerator Start() {
		enabled = false; // no Update before Init has set the game up
		Application.LoadLevelAdditive(PlayerPrefs.GetString("SelectedLevel"));
		yield return null;
		enabled = true;
		StartCoroutine(Init());
	}
	/// <summary>
	/// Builds the game with time stopped: player cards, level settings, manager lookups, audio
	/// volumes and panels, then after a short wait shows the tutorial prompt or starts the intro.
	/// Order matters here: InitPlayerHashData must run before anything indexes PlayerData, and
	/// SetLevelSettings must run before changeCubemaps so that SphereMap is already filled.
	/// </summary>
	public virtual IEnumerator Init() {
		Resources.UnloadUnusedAssets();
		Debug.Log("Init Level");
		// Time is frozen while objects are wired up, and it is restored to DefaultTimeScale before
		// the 0.1 s wait below; a WaitForSeconds under a time scale of 0 would never end.
		Time.timeScale = 0;
		int NumPlayers = PlayerPrefs.GetInt("NumberPlayers");
		DefaultGravity = Physics.gravity;
		InitPlayerHashData(NumPlayers);
		// Without the invite button, the achievement and high score buttons are moved to fixed x
		// positions either side of centre.
		if (PlayerPrefs.GetInt("inviteBtnEnabled") != 1) {
			Destroy(InviteBtn);
			Vector3 pos = AchievementBtn.transform.position;
			pos.x = -74;
			AchievementBtn.transform.position = pos;
			pos = HighScoreBtn.transform.position;
			pos.x = 74;
			HighScoreBtn.transform.position = pos;
			pos = GameCenterBtn.transform.position;
			pos.x = 74;
			GameCenterBtn.transform.position = pos;
		}
		Destroy(GameCenterBtn);
		// Removing only the collider leaves the golden pin button visible but unclickable while
		// the pinPurchase preference is 0.
		if (PlayerPrefs.GetInt("pinPurchase") == 0) Destroy(GPBtn.collider);
		SetLevelSettings();
		HideRewardText();
		// Parenting under this object brings these into reach of Message's BroadcastMessage, so
		// they receive every state name that setState sends.
		Player.transform.parent = transform;
		PanelMgr.transform.parent = transform;
		
		// These lookups need objects from the additively loaded level, which is why Start waits a
		// frame before starting Init.
		PinSetup = (GameObject.Find("PinSetup").GetComponent("PinController") as PinController);
		PinSetup.transform.parent = transform;
		Replay1Mgr = (GameObject.Find("Replay1").GetComponent("CamController") as CamController);
		Replay2Mgr = (GameObject.Find("Replay2").GetComponent("CamController") as CamController);
		IntroMgr = (GameObject.Find("Intro").GetComponent("CamController") as CamController);
		EndgameMgr = (GameObject.Find("EndGame").GetComponent("CamController") as CamController);
		TransitionMgr = (GameObject.Find("Transition").GetComponent("CamController") as CamController);
		MenuBgk.SetActiveRecursively(false);

		//Unused Scorecards....disable
		for (int i = 4; i > NumPlayers; i--) {
			GameObject scorecard = GameObject.Find("Player" + i + "_Scorecard");
			if (scorecard) {
				scorecard.SetActiveRecursively(false);
				Vector3 cardPos = scorecard.transform.position;
				cardPos.x = -7000;
				scorecard.transform.position = cardPos;
				scorecard.active = false;
			}
		}

		// Init Commentators
		CommentatorMgr commentators = (GameObject.Find("Commentators").GetComponent("CommentatorMgr") as CommentatorMgr);
		if (commentators) {
			commentators.gameObject.transform.parent = transform;
			commentators.Init();
		}

		
		
		setState("InitGame");
		
		// Set Meter Depth
		Vector3 plateScale = SpinPlate.transform.localScale;
		plateScale.z = 0;
		SpinPlate.transform.localScale = plateScale;

		// Disable BallSelect
		BallSelectionMgr.gameObject.SetActiveRecursively(false);

		// Init Panels
		for (int i = 0; i < Panels.Length; i++) {
			Panels[i].SetActiveRecursively(false);
		}

		// setup player data;
		PlayerPrefs.SetInt("CurrentPlayer", PlayerPrefs.GetInt("Player1On"));
		CurrentPlayer = 0;
		Time.timeScale = DefaultTimeScale;
		// The SOUND and COMM preference integers are used as the volume directly, while music gets
		// 0.4 or 0 depending on whether the MUSIC flag is nonzero.
		GameObject[] audio = GameObject.FindGameObjectsWithTag("Sound");
		
		foreach (GameObject go in audio) {    
			go.audio.volume = PlayerPrefs.GetInt("SOUND");
		}

		audio = GameObject.FindGameObjectsWithTag("Commentators");
		
		foreach (GameObject go in audio) {    
			go.audio.volume = PlayerPrefs.GetInt("COMM");
		}
		
		audio = GameObject.FindGameObjectsWithTag("Music");
		
		foreach (GameObject go in audio) {    
			if (PlayerPrefs.GetInt("MUSIC") != 0)
				go.audio.volume = 0.4f;
			else
				go.audio.volume = 0;
		}


		GameObject levelsettings = GameObject.Find("LevelSettings");
		if (levelsettings)
			levelsettings.transform.parent = transform;
		changeCubemaps();
		
		// The first scorecard count-up belongs to the first seat.
		LastPlayer = CurrentPlayer;
		InitRewards();

		// Init PowerUps
		PowerUpMgr.SetCounters();

		yield return new WaitForSeconds(0.1f);

		// Start Game
		
		if (PlayerPrefs.GetInt("TUTORIAL") != 0) {
			Time.timeScale = 0;
			PanelMgr.BringInImmediate("Confirm_Tutorial");
		}
		else {
			IntroTransition();
			PlayMusic();
			setState("Intro");			
		}

		PinDisplay.CurrentName = PlayerData[CurrentPlayer].PlayerName;
	}

	/// <summary>
	/// Places the highlight on options button 0, offset 10 units along z from the button's
	/// position; HLBtn2 to HLBtn4 do the same for indexes 1 to 3.
	/// </summary>
	public virtual void HLBtn1() {
		HighLightButton.transform.position = OptionsButtons[0].transform.position;
		Vector3 pos = HighLightButton.transform.position;
		pos.z = HighLightButton.transform.position.z + 10;
		HighLightButton.transform.position = pos;
	}
	public virtual void HLBtn2() {
		HighLightButton.transform.position = OptionsButtons[1].transform.position;
		Vector3 pos = HighLightButton.transform.position;
		pos.z = HighLightButton.transform.position.z + 10;
		HighLightButton.transform.position = pos;
	}
	public virtual void HLBtn3() {
		HighLightButton.transform.position = OptionsButtons[2].transform.position;
		Vector3 pos = HighLightButton.transform.position;
		pos.z = HighLightButton.transform.position.z + 10;
		HighLightButton.transform.position = pos;
	}
	public virtual void HLBtn4() {
		HighLightButton.transform.position = OptionsButtons[3].transform.position;
		Vector3 pos = HighLightButton.transform.position;
		pos.z = HighLightButton.transform.position.z + 10;
		HighLightButton.transform.position = pos;
	}
	/// <summary>
	/// Broadcasts CleanUp, halts running iTween tweens and puts back the global time scale and
	/// gravity, which would otherwise persist after this scene is gone.
	/// </summary>
	public virtual void OnDestroy() {
		setState("CleanUp");
		IsGamePaused = false;
		iTween.Stop();
		Time.timeScale = DefaultTimeScale;
		Physics.gravity = DefaultGravity;
	}
	
	/// <summary>
	/// Records the state to return to, shows the menu backdrop, retracts the spin meter and opens
	/// ball selection with the current golden pin balance. The time scale is not changed here;
	/// listeners of the Pause message handle the rest.
	/// </summary>
	public virtual void PauseGame() {
		Debug.Log("Pause Game");
		IsGamePaused = true;
		PausedState = getState();
		MenuBgk.SetActiveRecursively(true);
		MoveMeterOut();
		// The balance is purchased plus earned minus spent, e.g. 1200 + 350 - 500 gives 1050.
		int skPinstotal = PlayerPrefs.GetInt("skPinsPurchased") + PlayerPrefs.GetInt("skPinsEarned") - PlayerPrefs.GetInt("skPinsSpent");
				
		// The pattern inserts a comma after each digit that is followed by a whole number of
		// three-digit groups up to the end: 1050 becomes 1,050 and 1234567 becomes 1,234,567.
		GoldpinTotal.Text = System.Text.RegularExpressions.Regex.Replace(skPinstotal+"", "(\\d)(?=(\\d{3})+$)", "$1,");
		OptionsPanelMgr.BringInImmediate("BallSelect_Panel");
		BallSelectionMgr.SetPanel();
		Message("Pause");
	}
	
	public virtual void BringUpUpsell() {
		OptionsPanelMgr.BringInImmediate("Confirm_Upgrade");
	}
	/// <summary>
	/// Same pause bookkeeping as PauseGame, but it opens the options panel on the power-up page and
	/// refreshes the power-up counters.
	/// </summary>
	public virtual void PowerUpPause() {
		Debug.Log("Pause Game");
		IsGamePaused = true;
		PausedState = getState();
		MenuBgk.SetActiveRecursively(true);
		MoveMeterOut();
		
		int skPinstotal = PlayerPrefs.GetInt("skPinsPurchased") + PlayerPrefs.GetInt("skPinsEarned") - PlayerPrefs.GetInt("skPinsSpent");
		
		GoldpinTotal.Text = System.Text.RegularExpressions.Regex.Replace(skPinstotal+"", "(\\d)(?=(\\d{3})+$)", "$1,");
		PanelMgr.BringInImmediate("Options_Panel");
		OptionsPanelMgr.BringInImmediate("PowerUp_Panel");
		PowerUpMgr.SetCounters();
		Message("Pause");
	}
	
	/// <summary>
	/// Commits the ball picked in the selection panel before leaving the pause.
	/// </summary>
	public virtual void SelectUnPause() {
		BallSelectionMgr.SelectBall();
		UnPauseGame();
	}
	
	/// <summary>
	/// Restores the default speed, broadcasts UnPause and brings the meter back in. When the pause
	/// began while the player was setting up a throw, the left panel and current name return; from
	/// any other state the panels are simply dismissed.
	/// </summary>
	public virtual void UnPauseGame() {
		Debug.Log("UnPause Game");
		IsGamePaused = false;
		Time.timeScale = DefaultTimeScale;
		Message("UnPause");
		MoveMeterIn();
		MenuBgk.SetActiveRecursively(false);

		if (PausedState == "Hold" || PausedState == "Moving" || PausedState == "Aiming" || PausedState == "Charging") {
			PanelMgr.BringIn("Left_Panel");
			PinDisplay.CurrentName = PlayerData[CurrentPlayer].PlayerName;
		} else {
			PanelMgr.Dismiss();
		}
	}

	public virtual bool GetIsGamePaused() {
		return IsGamePaused;
	}

	/// <summary>
	/// Debug dump of the current player's frames up to CurrentFrame. The tenth frame lists every
	/// ball with X for a 10, other frames show X for a first-ball strike or else each ball's count,
	/// and each frame ends with its score; score indexes beyond Sets are skipped, so balls not yet
	/// thrown print nothing.
	/// </summary>
	public virtual void PrintPlayerCard() {
		PlayerCard p = PlayerData[CurrentPlayer];
		string str = "Player Card : " + p.PlayerName + " ----------------------------- \n ";
		int ii = 0;
		Frame CurrentCardFrame = null;
		for (int c = 0;c <= p.CurrentFrame;c++) {
			CurrentCardFrame = p.FrameData[c];
			str += "\n  Frame " + (c + 1) + " ------ \n";
			if (CurrentCardFrame.ScoreIndex.Count > 0) {
				int tempindex = CurrentCardFrame.ScoreIndex[0];
				if (CurrentCardFrame.LastFrame) {
					str += "         ";
					for (ii = 0; ii < CurrentCardFrame.ScoreIndex.Count;ii++) { 
						tempindex = CurrentCardFrame.ScoreIndex[ii];
						if (tempindex < p.Sets.Count) {
							if (p.Sets[tempindex] == 10) {
								str += "   X";
							} else {
								str += "   " + p.Sets[tempindex];
							}
						}
					}
					str += " \n";
				} else {
					str += "         ";
					if (tempindex < p.Sets.Count && p.Sets[tempindex] == 10) {
						str += "X";

					} else {
						for (ii = 0; ii < CurrentCardFrame.ScoreIndex.Count;ii++) { 
							tempindex = CurrentCardFrame.ScoreIndex[ii];

							if (tempindex < p.Sets.Count) {
								str += "   " + p.Sets[tempindex];
							}
						}
					}
					str += " \n";
				}
				str += " \n";
			}
			str += " " + CurrentCardFrame.Score + " \n";
		}
		print(str + "\n\n");
	}

	/// <summary>
	/// Rewrites the current player's visible card from its Sets and FrameData: every box is
	/// blanked, frames 0..CurrentFrame are refilled, and the newest mark is animated in unless the
	/// game is over. In CardFrame, index 0 is the frame total, 1 and 2 are the first and second
	/// ball boxes, and 3 is the tenth frame's third box, as SetScoreCardSprites wires them.
	/// </summary>
	public virtual void UpdateDisplayCard() {
		Debug.Log("UpdateDisplayCard");
		PlayerCard p = PlayerData[CurrentPlayer];
		int ii = 0;
		Frame CurrentCardFrame = null;
		int previousSetScore = 0;
		
		SpriteText PlayerScoreCardName = (ScorePanel.transform.Find("ScoreCardName").GetComponent("SpriteText") as SpriteText);
		PlayerScoreCardName.Text = p.PlayerName;

		// During play the golden pin total shows PrevGoldenPins so that CountTotalGPCount can
		// count up from it; at game over the final total is shown directly.
		if (getState() == "GameOver")
			GPTotalText.Text = "" + PlayerData[CurrentPlayer].GoldenPins;
		else
			GPTotalText.Text = "" + PlayerData[CurrentPlayer].PrevGoldenPins;


		for (ii = 0; ii < 10;ii++) {// init Card
			CurrentCardFrame = p.FrameData[ii];

			CurrentCardFrame.CardFrame[0].Text = "";
			CurrentCardFrame.CardFrame[1].Text = "";
			CurrentCardFrame.CardFrame[2].Text = "";
			if (ii == 9)
				CurrentCardFrame.CardFrame[3].Text = "";
		}

		for (ii = 0;ii <= p.CurrentFrame;ii++) {
			CurrentCardFrame = p.FrameData[ii];
			previousSetScore = 0;
			if (CurrentCardFrame.ScoreIndex.Count > 0) {
				int tempindex = CurrentCardFrame.ScoreIndex[0];

				// adjust size for animation
				CurrentCardFrame.CardFrame[1].transform.localScale = Vector3.one;
				CurrentCardFrame.CardFrame[2].transform.localScale = Vector3.one;

				if (CurrentCardFrame.LastFrame) {	// If this is Last Frame, Put it in the right spot
					CurrentCardFrame.CardFrame[1].Text = "";
					CurrentCardFrame.CardFrame[2].Text = "";
					CurrentCardFrame.CardFrame[3].Text = "";
					CurrentCardFrame.CardFrame[3].transform.localScale = Vector3.one;
					// In the tenth frame each ball gets its own box. The second ball shows / when
					// it completes 10 with the first, unless the frame award is Strike, where a
					// second 10 shows X. Example: 10, 7, 3 reads X 7 3, and 8, 2, 10 reads 8 / X.
					for (int iSet = 0;iSet < CurrentCardFrame.ScoreIndex.Count;iSet++) { 
						tempindex = CurrentCardFrame.ScoreIndex[iSet];
						
						if (iSet == 0) {
							previousSetScore = p.Sets[tempindex];
							if (p.Sets[tempindex] == 10) {
								CurrentCardFrame.CardFrame[1].Text = "X";
							}
							else if (p.Sets[tempindex] == 0) {
								CurrentCardFrame.CardFrame[1].Text = "-";
							}
							else {
								CurrentCardFrame.CardFrame[1].Text = "" + p.Sets[tempindex];
							}

							ScoreCardLastText = CurrentCardFrame.CardFrame[1];
						} else if (iSet == 1) {
							if (previousSetScore + p.Sets[tempindex] == 10 && CurrentCardFrame.FrameAward != "Strike") { // if previous and this is 10 add / but not for buffer frame
								CurrentCardFrame.CardFrame[2].Text = "/";
							}
							else if (p.Sets[tempindex] == 10) {
								CurrentCardFrame.CardFrame[2].Text = "X"; 
							}
							else if (p.Sets[tempindex] == 0) {
								CurrentCardFrame.CardFrame[2].Text = "-"; 
							}
							else if (previousSetScore + p.Sets[tempindex] == 10 && CurrentCardFrame.FrameAward != "Strike") { // if previous and this is 10 add / but not for buffer frame
								CurrentCardFrame.CardFrame[2].Text = "/";
							}
							else if (p.Sets[tempindex] == 10) {
								CurrentCardFrame.CardFrame[2].Text = "X";
							}
							else if (p.Sets[tempindex] == 0) {
								CurrentCardFrame.CardFrame[2].Text = "-";
							}
							else {
								CurrentCardFrame.CardFrame[2].Text = "" + p.Sets[tempindex];
							}

							ScoreCardLastText = CurrentCardFrame.CardFrame[2];
						} else if(iSet == 2) {
							if (p.Sets[tempindex] == 10) {
								CurrentCardFrame.CardFrame[3].Text = "X";
								ScoreCardLastText = CurrentCardFrame.CardFrame[3];

							} else if(p.Sets[tempindex] == 0) {
								CurrentCardFrame.CardFrame[3].Text = "-";
								ScoreCardLastText = CurrentCardFrame.CardFrame[3];
							}
							else {
								CurrentCardFrame.CardFrame[3].Text = "" + p.Sets[tempindex];
								ScoreCardLastText = CurrentCardFrame.CardFrame[3];
							}
						}
					
					}

					// The tenth frame always shows its running total.
					CurrentCardFrame.CardFrame[0].Text = "" + CurrentCardFrame.Score+ "";
				} else {
					CurrentCardFrame.CardFrame[0].Text = "";
					CurrentCardFrame.CardFrame[1].Text = "";
					CurrentCardFrame.CardFrame[2].Text = "";
					// A strike in frames 1 to 9 writes X in the second box and leaves the first
					// blank.
					if (tempindex < p.Sets.Count && p.Sets[tempindex] == 10) {
						CurrentCardFrame.CardFrame[1].Text = "";
						CurrentCardFrame.CardFrame[2].Text = "X";
						ScoreCardLastText = CurrentCardFrame.CardFrame[2];
					} else {
						// For an open or spare frame, a 0 shows as -, and a second ball completing
						// 10 shows /, so 6 then 4 reads 6 /, while 3 then 0 reads 3 -.
						for (int iSet = 0;iSet < CurrentCardFrame.ScoreIndex.Count;iSet++) { 
							tempindex = CurrentCardFrame.ScoreIndex[iSet];

							if (tempindex < p.Sets.Count) {
								if (iSet == 0) {
									previousSetScore = p.Sets[tempindex];
									if (previousSetScore == 0) {
										CurrentCardFrame.CardFrame[1].Text = "-";
									} else {
										CurrentCardFrame.CardFrame[1].Text = "" + previousSetScore;
									}
									ScoreCardLastText = CurrentCardFrame.CardFrame[1];
								} else if (iSet == 1) {
									if (p.Sets[tempindex] + previousSetScore == 10) {
										if (previousSetScore == 0) {
											CurrentCardFrame.CardFrame[1].Text = "-";
										} else {
											CurrentCardFrame.CardFrame[1].Text = "" + previousSetScore;
										}
										CurrentCardFrame.CardFrame[2].Text = "/";
										ScoreCardLastText = CurrentCardFrame.CardFrame[2];
									}
									else if (p.Sets[tempindex] == 0) {
										CurrentCardFrame.CardFrame[2].Text = "-";
										ScoreCardLastText = CurrentCardFrame.CardFrame[2];
									}
									else {
										CurrentCardFrame.CardFrame[2].Text = "" + p.Sets[tempindex];
										ScoreCardLastText = CurrentCardFrame.CardFrame[2];
									}
								}
							}
						}
					}
					// A strike or spare total stays blank until the frame's third score index
					// points at a ball already in Sets, meaning its bonus balls have been thrown;
					// an open frame shows its total as soon as it has any ball.
					if (CurrentCardFrame.FrameState == "Strike") {
						if (CurrentCardFrame.ScoreIndex.Count >= 3 && CurrentCardFrame.ScoreIndex[2] < p.Sets.Count) {
							CurrentCardFrame.CardFrame[0].Text = "" + CurrentCardFrame.Score+ "";
						} else {
							CurrentCardFrame.CardFrame[0].Text = "";
						}
					} else if (CurrentCardFrame.FrameState == "Spare") {
						if (CurrentCardFrame.ScoreIndex.Count >= 3 && CurrentCardFrame.ScoreIndex[2] < p.Sets.Count) {
							CurrentCardFrame.CardFrame[0].Text = "" + CurrentCardFrame.Score+ "";
						} else {
							CurrentCardFrame.CardFrame[0].Text = "";
						}
					} else {
						if (CurrentCardFrame.ScoreIndex.Count > 0) {
							CurrentCardFrame.CardFrame[0].Text = "" + CurrentCardFrame.Score+ "";
						}
					}
				}
			}
			// Each refilled frame puts its latest mark back to full size, so only the newest mark
			// on the card ends up animating.
			if (ScoreCardLastText) {
				Vector3 lastScale = ScoreCardLastText.transform.localScale;
				lastScale.x = 1;
				lastScale.y = 1;
				ScoreCardLastText.transform.localScale = lastScale;
			}
		}

		// The newest mark starts at zero scale and grows after a delay, 6 s for X and 4 s
		// otherwise, to 3, 2.5, 2 or 1.5 for X, /, - or a number; OnPunchScaleComplete then eases
		// it back to 1.
		if (ScoreCardLastText && getState() != "GameOver") {
			
			if (ScoreCardLastText.Text == "X") {
				ScoreCardLastText.transform.localScale = Vector3.zero;
				iTween.ScaleTo(ScoreCardLastText.gameObject, iTween.Hash("scale", new Vector3(3,3,3), "delay", 6, "time", .25f, "easetype", "linear",  "oncomplete", "OnPunchScaleComplete", "oncompletetarget", gameObject));
			}
			else if (ScoreCardLastText.Text == "/") {
				ScoreCardLastText.transform.localScale = Vector3.zero;
				iTween.ScaleTo(ScoreCardLastText.gameObject, iTween.Hash("scale", new Vector3(2.5f,2.5f,2.5f), "delay", 4, "time", .25f, "easetype", "linear",  "oncomplete", "OnPunchScaleComplete", "oncompletetarget", gameObject));
			}
			else if (ScoreCardLastText.Text == "-") {
				ScoreCardLastText.transform.localScale = Vector3.zero;
				iTween.ScaleTo(ScoreCardLastText.gameObject, iTween.Hash("scale", new Vector3(2,2,2), "delay", 4, "time", .25f, "easetype", "linear",  "oncomplete", "OnPunchScaleComplete", "oncompletetarget", gameObject));
			}
			else {
				ScoreCardLastText.transform.localScale = Vector3.zero;
				iTween.ScaleTo(ScoreCardLastText.gameObject, iTween.Hash("scale", new Vector3(1.5f,1.5f,1.5f), "delay", 4, "time", .25f, "easetype", "linear", "oncomplete", "OnPunchScaleComplete", "oncompletetarget", gameObject));
			}
		}
	}

	/// <summary>
	/// Starts the golden pin count-up 1.5 s later; it is skipped when the throw earned none or the
	/// game is over.
	/// </summary>
	public virtual void ShowScoreCardGoldenPins() {
		if (LastGPinKnockdownCount == 0 || getState() == "GameOver") 
			return;

		Invoke("StartTotalGPCount", 1.5f);
	}

	public virtual void StartTotalGPCount() {
		GPCount = 0;
		CountTotalGPCount();
	}
	/// <summary>
	/// Moves one golden pin per step from the frame counter to the total, rescheduling itself with
	/// shorter intervals as the step grows: 0.1 s up to step 10, 0.08 s to 40, 0.06 s to 70, 0.04 s
	/// to 100, then 0.02 s. For 60 pins that is 10 steps at 0.1, 30 at 0.08 and 19 at 0.06, and the
	/// final step shows GoldenPins and punches both texts.
	/// </summary>
	public virtual void CountTotalGPCount() {
		GPCount++;
		if (GPCount >= LastGPinKnockdownCount) {
			GPTotalText.Text = "" + PlayerData[LastPlayer].GoldenPins;
			GPFrameText.Text = "0";
			iTween.PunchScale(GPTotalText.gameObject, iTween.Hash("amount", new Vector3(1.5f,1.5f,1.5f ) , "time" ,.5f));
			iTween.PunchScale(GPFrameText.gameObject, iTween.Hash("amount", new Vector3(.8f,.8f,.8f ) , "time" ,.5f));
		}
		else {
			GPTotalText.Text = "" + (PlayerData[LastPlayer].PrevGoldenPins + GPCount);
			GPFrameText.Text = "" + (LastGPinKnockdownCount - GPCount);

			if (GPCount <= 10) {
				Invoke("CountTotalGPCount", .1f);
			}
			else if (GPCount <= 40) {
				Invoke("CountTotalGPCount", .08f);
			}
			else if (GPCount <= 70) {
				Invoke("CountTotalGPCount", .06f);
			}
			else if (GPCount <= 100) {
				Invoke("CountTotalGPCount", .04f);
			}
			else {
				Invoke("CountTotalGPCount", .02f);
			}
		}
	}

	/// <summary>
	/// Callback from the pop-in tween; it eases the newest mark back to normal size.
	/// </summary>
	public virtual void OnPunchScaleComplete() {
		if (ScoreCardLastText) {

			iTween.ScaleTo(ScoreCardLastText.gameObject, iTween.Hash("scale", Vector3.one, "time", .5f, "easetype", "elastic"));
		}
	}

	public virtual void IncreaseTipCounter() {
		PlayerData[CurrentPlayer].TipNum++;
	}
	public virtual int GetTipNumber() {
		return PlayerData[CurrentPlayer].TipNum;
	}
	/// <summary>
	/// Only the top-ranked player's score is reported, both to the score achievement check and to
	/// HighScoresMgr.
	/// </summary>
	public virtual void SubmitHighScore() {
		int[] placing = BringInRank();
		PlayerCard pc = PlayerData[placing[0]];
		int score = pc.GetCurrentScore();
		Debug.Log("Submitting Score : " + score + " to ID " + GameCenterID);
		AchievementMgr.GameScoreAchievement(score);

		HighScoresMgr.SubmitScore(score, GameCenterID);
	}

	public virtual int GetCurPlayerStrikeStreak() {
		PlayerCard ThePlayer = PlayerData[CurrentPlayer];
		Debug.Log("Strike Streak: " + ThePlayer.StrikeStreak);
		return ThePlayer.StrikeStreak;
	}
	/// <summary>
	/// Creates one PlayerCard per seat, reads each seat's player ID from Player{n}On and its name
	/// from User_{ID}stName, and ties the card's frames to the sprites on ScorePanel.
	/// </summary>
	public virtual void InitPlayerHashData(int NumPlayers) {
		Debug.Log("Init Player Hash Data :" + NumPlayers);
		PlayerCount = NumPlayers;
		PlayerData = new PlayerCard[NumPlayers];
		GameOverPanel = GameObject.Find("GameOver_Panel");
		for (int i = 0; i < NumPlayers; i++) {
			PlayerData[i] = new PlayerCard();
			PlayerData[i].PlayerPos = i;
			PlayerData[i].FinalScoreCard = GameObject.Find("Player" + (i+1) + "_Scorecard");
			PlayerData[i].ID = PlayerPrefs.GetInt("Player" + (i+1) + "On");
			PlayerData[i].PlayerName = PlayerPrefs.GetString("User_" + PlayerData[i].ID + "stName");
			SetScoreCardSprites(PlayerData[i], ScorePanel, (i+1));
		}
	}
	
	/// <summary>
	/// Plays the closing line for the winner and slides the winner's end card from local x -600 to
	/// 0, at y 160 and z 0.
	/// </summary>
	public virtual void BringInWinningCard() {
		int ii = 0;
		int[] placing = BringInRank();

		CallEndGameCom(placing[0]);

		ii = placing[ii];
		GameObject foundScoreCard = EndScoreCards[ii];
		foundScoreCard.SetActiveRecursively(true);
		float zOff = 0;
		Vector3 cardPos = foundScoreCard.transform.localPosition;
		cardPos.z = zOff;
		foundScoreCard.transform.localPosition = cardPos;
		float ypos = 160;
		cardPos = foundScoreCard.transform.localPosition;
		cardPos.y = ypos;
		foundScoreCard.transform.localPosition = cardPos;
		float xpos = -600;
		cardPos = foundScoreCard.transform.localPosition;
		cardPos.x = xpos;
		foundScoreCard.transform.localPosition = cardPos;
		iTween.MoveTo(foundScoreCard, iTween.Hash("x", 0, "islocal", true, "delay", 0.1f, "time", 1, "easetype", "spring" ));
	}
	
	/// <summary>
	/// Lays out every end card in rank order: rank ii sits at y 160 - 60*ii and z -10*ii and starts
	/// sliding ii seconds after the first, so third place lands at y 40, z -20 after a 2 s delay.
	/// </summary>
	public virtual void BringInOtherCards() {
		int ii = 0;
		int[] placing = BringInRank();
		
		CallEndGameCom(placing[0]);
		
		for (ii = 0; ii < PlayerCount; ii++) {
			
			int foundindex = placing[ii];
			GameObject foundScoreCard = EndScoreCards[foundindex];
			
			
			foundScoreCard.SetActiveRecursively(true);
			float zOff = ii*-10;
			Vector3 cardPos = foundScoreCard.transform.localPosition;
			cardPos.z = zOff;
			foundScoreCard.transform.localPosition = cardPos;
			float ypos = 160 - (ii * 60);
			cardPos = foundScoreCard.transform.localPosition;
			cardPos.y = ypos;
			foundScoreCard.transform.localPosition = cardPos;
			float xpos = -600;
			cardPos = foundScoreCard.transform.localPosition;
			cardPos.x = xpos;
			foundScoreCard.transform.localPosition = cardPos;
			iTween.MoveTo(foundScoreCard, iTween.Hash("x", 0, "islocal", true, "delay", 1*ii, "time", 1, "easetype", "spring" ));
		}
	}

	/// <summary>
	/// Fills each end card by pointing CurrentPlayer at each seat in turn, because SetGameOverCard
	/// rebinds the frame sprites to that end card and UpdateDisplayCard reads CurrentPlayer;
	/// CurrentPlayer is left on the last seat.
	/// </summary>
	public virtual void GameOverScoreCards() {
		int ii = 0;
		for (ii = 0; ii < PlayerCount; ii++) {
			CurrentPlayer = ii;
			SetGameOverCard(PlayerData[ii], ii+1);
			UpdateDisplayCard();
		}
		
		// Every player's golden pins are added to the shared skPinsEarned preference, then the
		// earned amount and the spendable balance are shown with thousands separators.
		int totalPins = 0;
		int[] placing = BringInRank();

		for (ii = 0; ii < PlayerCount; ii++) {
			int foundindex = placing[ii];
			totalPins += PlayerData[foundindex].GoldenPins;
		}

		int skPins = PlayerPrefs.GetInt("skPinsEarned");
		PlayerPrefs.SetInt("skPinsEarned", skPins + totalPins);
		
		int skPinstotal = PlayerPrefs.GetInt("skPinsPurchased") + PlayerPrefs.GetInt("skPinsEarned") - PlayerPrefs.GetInt("skPinsSpent");
		
		EndTotalGoldPinsInfoText.Text = System.Text.RegularExpressions.Regex.Replace(totalPins+"", "(\\d)(?=(\\d{3})+$)", "$1,") + " Golden Pins Earned";
		EndPromptInfo.Text = "You have " + System.Text.RegularExpressions.Regex.Replace(skPinstotal+"", "(\\d)(?=(\\d{3})+$)", "$1,") + " golden pins to spend!";
	
		// With four cards shown, the earned-pins line is moved off screen.
		if ( PlayerCount == 4) {
			Vector3 infoPos = EndTotalGoldPinsInfoText.transform.position;
			infoPos.y = -5000;
			EndTotalGoldPinsInfoText.transform.position = infoPos;
		}
		AchievementMgr.GoldPinsAchievement(totalPins);
		SubmitHighScore();
	}
	

	/// <summary>
	/// Picks the closing reaction from the score: 300 plays Perfect_SND through playSound, so it is
	/// silent when SOUND is 0; 225-299 sends ENDGREAT, 150-224 ENDGOOD, 100-149 ENDOK, and anything
	/// lower ENDBAD.
	/// </summary>
	public virtual void CallEndGameCom(int iPlayer) {
		int score = PlayerData[iPlayer].GetCurrentScore();

		if (score == 300) {
			playSound("Perfect_SND");
		}
		else if (score >= 225 && score <= 299) {
			Message("ENDGREAT");
		}
		else if (score >= 150 && score <= 224) {
			Message("ENDGOOD");
		}
		else if (score >= 100 && score <= 149) {
			Message("ENDOK");
		}
		else {
			Message("ENDBAD");
		}	
		
	}

	/// <summary>
	/// Returns seat indexes ordered best first by score, with a tie going to the seat with more
	/// golden pins. For each position ii, any later seat that beats the one currently there is
	/// swapped in. Scores 120, 180, 150 for seats 0, 1, 2 give 1, 2, 0.
	/// </summary>
	public virtual int[] BringInRank() {
		int[] indexArr = new int[PlayerCount];
		int ii = 0;
		for (ii = 0; ii < PlayerCount; ii++) {
			indexArr[ii] = ii;
		}

		if(PlayerCount == 1)
			return indexArr;



		int tempIndex = 0;
		int numCur;
		int numPrev;

		for (ii = 0; ii < PlayerCount - 1; ii++) {
			for (int count = ii; count < PlayerCount - 1; count++) {
				numCur = PlayerData[indexArr[count+1]].GetCurrentScore();
				numPrev = PlayerData[indexArr[ii]].GetCurrentScore();

				
				if(numCur>numPrev || ((numCur == numPrev) && (PlayerData[indexArr[count+1]].GoldenPins)>(PlayerData[indexArr[ii]].GoldenPins))) {	
					tempIndex = indexArr[ii];
					indexArr[ii] = indexArr[count+1]; 
					indexArr[count+1] = tempIndex; 
				}
			}
		}
		return (indexArr);
	}

	/// <summary>
	/// Rebinds the player's frame sprites to end card pIndex - 1.
	/// </summary>
	public virtual void  SetGameOverCard(PlayerCard pc, int pIndex) {
		SetScoreCardSprites(pc, EndScoreCards[pIndex - 1], pIndex);
	}

	/// <summary>
	/// Binds frames 1-10 of a card to the ScoreFrame_n sprites under sc. On the first call the
	/// lists are empty, so each sprite is appended and indexes 0-3 become total and ball boxes;
	/// later calls overwrite those entries, moving the frames onto the end card. Each card needs
	/// ScoreFrame_1 to ScoreFrame_10 with Set_1 and Set_2 (Set_3 is optional), plus ScoreCardName
	/// and GoldPinTotal; a missing required child throws.
	/// </summary>
	public virtual void SetScoreCardSprites(PlayerCard pc, GameObject sc, int PlayerIndex) {
		int ii = 0;
		for (ii = 0; ii < 10; ii ++) { // init card for score
			GameObject Frame = (sc.transform.Find("ScoreFrame_" + (ii+1))).gameObject;

			SpriteText tempst = (Frame.GetComponent("SpriteText") as SpriteText);
			if (pc.FrameData[ii].CardFrame.Count > 0 && pc.FrameData[ii].CardFrame[0]) {
				pc.FrameData[ii].CardFrame[0] = tempst;
			} else {
				pc.FrameData[ii].CardFrame.Add(tempst);
			}
			tempst.Text = "";
			
			tempst = (Frame.transform.Find("Set_1").GetComponent("SpriteText") as SpriteText);
			if (pc.FrameData[ii].CardFrame.Count > 1 && pc.FrameData[ii].CardFrame[1]) {
				pc.FrameData[ii].CardFrame[1] = tempst;
			} else {
				pc.FrameData[ii].CardFrame.Add(tempst);
			}
			tempst.Text = "";

			tempst = (Frame.transform.Find("Set_2").GetComponent("SpriteText") as SpriteText);
			if (pc.FrameData[ii].CardFrame.Count > 2 && pc.FrameData[ii].CardFrame[2]) {
				pc.FrameData[ii].CardFrame[2] = tempst;
			} else {
				pc.FrameData[ii].CardFrame.Add(tempst);
			}
			tempst.Text = "";

			if (Frame.transform.Find("Set_3")) {
				tempst = (Frame.transform.Find("Set_3").GetComponent("SpriteText") as SpriteText);
				if (pc.FrameData[ii].CardFrame.Count > 3 && pc.FrameData[ii].CardFrame[3]) {
					pc.FrameData[ii].CardFrame[3] = tempst;
				} else {
					pc.FrameData[ii].CardFrame.Add(tempst);
				}
				tempst.Text = "";
			}

			tempst = (sc.transform.Find("ScoreCardName").GetComponent("SpriteText") as SpriteText);
			tempst.Text = PlayerData[CurrentPlayer].PlayerName;
		}

		SpriteText  tempstFinal = (sc.transform.Find("GoldPinTotal").GetComponent("SpriteText") as SpriteText);
		tempstFinal.Text = "" + PlayerData[CurrentPlayer].GoldenPins;
	}
	// initialize player structure
	public virtual void initPlayerData (int pos, string playerName) {
		Debug.Log("Init " + playerName + " data");
		PlayerData[pos].PlayerName = playerName;
	}
	
	/// <summary>
	/// Copies the loaded level's LevelSettings into this controller and into the scene render
	/// settings. The skybox is only replaced when the level supplies one, and the reward material
	/// falls back to DefaultRewardTexture.
	/// </summary>
	public virtual void SetLevelSettings () {
		Debug.Log("Set Level Settings");
		LevelSettings theSettings = (GameObject.Find("LevelSettings").GetComponent("LevelSettings") as LevelSettings);
		UserMap = theSettings.UserMap;
		SphereMap = theSettings.SphereMap;
		OpenFeintID = theSettings.OpenFeintID;
		GameCenterID = theSettings.GameCenterID;
		if (theSettings.Skybox)
			RenderSettings.skybox = theSettings.Skybox;
		if (theSettings.RewardTexture) {
			RewardMaterial.mainTexture = theSettings.RewardTexture;
		}
		else {
			RewardMaterial.mainTexture = DefaultRewardTexture;
		}
		RenderSettings.ambientLight = theSettings.AmbientLight;
	}

	public virtual void Rolling() {
		PanelMgr.Dismiss();
	}

	public virtual int GetCurrentFrame() {
		return PlayerData[CurrentPlayer].CurrentFrame;
	}
	
	/// <summary>
	/// Prepares for the next frame after the scorecard: it destroys the thrown ball, clears
	/// per-throw golden pin, spin and split state, and shows the card of the seat that now bowls.
	/// It then enters GameOver, or resets the pins and camera and enters ResetFrame.
	/// </summary>
	public virtual void ResetFrameHelper() {
		Debug.Log("ResetFrameHelper");

		if (Player.BowlingBall) {
			Destroy(Player.BowlingBall);
			Player.BowlingBall = null;
		}
		// LastPlayer now follows the seat that bowls next, ready for the next scorecard.
		LastPlayer = CurrentPlayer;
		PlayerPrefs.SetString("CurrentPowerUp", "");
		iTween.FadeTo(SpinMeter, iTween.Hash("alpha", 1, "time", 0f, "easetype", "linear" ));
		GPFrameText.Text = "0";
		Vector3 barScale = GPSpinBar.transform.localScale;
		barScale.z = 0;
		GPSpinBar.transform.localScale = barScale;

		GPMultiText.Text = "1x";
		GPFrameText.transform.localScale = new Vector3(.8f,.8f,.8f);
		GPMultiText.transform.localScale = new Vector3(.8f,.8f,.8f);

		ScoreCardGPText.transform.localScale = Vector3.one;
		GoldpinTotal.transform.localScale = Vector3.one;
		camTimeComplete = -1;
		GPSpinFactor = 0;
		GPSpinTotal = 0;

		StopBallRollingSound();

		
		barScale = GPSpinBar.transform.localScale;
		barScale.z = 0;
		GPSpinBar.transform.localScale = barScale;
		SpinMeterParticleBar.emit = false;
		SpinMeterParticleBar2.emit = false;
		PlayerReachedBar1 = false;
		PlayerReachedBar2 = false;

		LastGPinKnockdownCount = 0;
		LastPinKnockdownCount = 0;
		IsSplit = false;
		HideRewardText();
		HidePins = false;
		
		// This is the baseline for the next count-up; the scorecard shows PrevGoldenPins until
		// CountTotalGPCount reaches GoldenPins.
		PlayerData[CurrentPlayer].PrevGoldenPins = PlayerData[CurrentPlayer].GoldenPins;

		PlayerFrameText.Text = "Score:" + PlayerData[CurrentPlayer].GetCurrentScore();

		UpdateDisplayCard();
		if (IsSplit) {
			Invoke("HideSplitText", 2);
		}

		Time.timeScale = DefaultTimeScale; // Increase speed during replay of scorecard
		
		StopAllSounds();
		IntroMgr.StopAllCams();
		
		// PinsResetFrame is only sent while some player still has frames to play.
		if (!CheckPlayerGameOver()) {
			Message("PinsResetFrame");
		}
		
		if (ScoreCardLastText)
			ScoreCardLastText.transform.localScale = Vector3.one;
		
		Message("ClearRecording");
		if (CheckPlayerGameOver()) {
			setState("GameOver");
		} else {
			// y 65 is the closed meter position that CloseMeter tweens to and that LateUpdate
			// treats as zero plate depth.
			Vector3 basePos = SpinBase.transform.localPosition;
			basePos.y = 65;
			SpinBase.transform.localPosition = basePos;
			setState("ResetFrame");
			EnableSmoothFollowLocked();
		}
		
	}
	
	/// <summary>
	/// Hides every reward animation so that none shows until PlayReward picks one.
	/// </summary>
	public virtual void InitRewards () {
		int ii = 0;
		for (ii = 0; ii < StrikeRewards.Length; ii++) { // init card for score
			StrikeRewards[ii].SetActiveRecursively(false);
		}
		
		for (ii = 0; ii < SpareRewards.Length; ii++) { // init card for score
			SpareRewards[ii].SetActiveRecursively(false);
		}
		
		for (ii = 0; ii < SplitRewards.Length; ii++) { // init card for score
			SplitRewards[ii].SetActiveRecursively(false);
		}
		
		for (ii = 0; ii < TurkeyRewards.Length; ii++) { // init card for score
			TurkeyRewards[ii].SetActiveRecursively(false);
		}
	}
	
	/// <summary>
	/// Chooses a random variant from the matching array and plays its animation; Random.Range with
	/// int bounds excludes the upper bound, so any element can be picked. Any other reward string
	/// leaves CurrentReward as it was.
	/// </summary>
	public virtual void PlayReward (string reward) {
		Debug.Log("Play Reward " + reward);
		
		if (reward == "Strike")
			CurrentReward = StrikeRewards[UnityEngine.Random.Range(0, StrikeRewards.Length)];
		else if (reward == "Spare")
			CurrentReward = SpareRewards[UnityEngine.Random.Range(0, SpareRewards.Length)];
		else if (reward == "Split")
			CurrentReward = SplitRewards[UnityEngine.Random.Range(0, SplitRewards.Length)];
		else if (reward == "Turkey")
			CurrentReward = TurkeyRewards[UnityEngine.Random.Range(0, TurkeyRewards.Length)];
		
		// Play Reward Animation & Sound
		CurrentReward.SetActiveRecursively(true);
		CurrentReward.animation.Play();
	}
	

	/// <summary>
	/// Resets for the same player's next ball, and runs as well when the intro camera finishes. It
	/// destroys the ball, clears spin state and stops the intro cameras, then enters GameOver, or
	/// sends PinsResetPlayer and enters ResetPlayer. A split reward stays visible for 3 more
	/// seconds instead of hiding at once.
	/// </summary>
	public virtual void ResetPlayerHelper() {
		Debug.Log("ResetPlayerHelper");
		if (Player.BowlingBall) {
			Destroy(Player.BowlingBall);
			Player.BowlingBall = null;
		}
		PlayerPrefs.SetString("CurrentPowerUp", "");
		iTween.FadeTo(SpinMeter, iTween.Hash("alpha", 1, "time", 0f, "easetype", "linear" ));
		GPFrameText.transform.localScale = new Vector3(.8f,.8f,.8f);
		GPMultiText.transform.localScale = new Vector3(.8f,.8f,.8f);
		Vector3 barScale = GPSpinBar.transform.localScale;
		barScale.z = 0;
		GPSpinBar.transform.localScale = barScale;
		GPMultiText.Text = "1x";
		GPSpinFactor = 0;
		GPSpinTotal = 0;
		IntroMgr.StopAllCams();
		StopBallRollingSound();
		SpinMeterParticleBar.emit = false;
		SpinMeterParticleBar2.emit = false;
		PlayerReachedBar1 = false;
		PlayerReachedBar2 = false;
		HidePins = false;
		camTimeComplete = -1;
		ScoreCardGPText.transform.localScale = Vector3.one;
		StopSpecSound("Gutter_SND");
		if (IsSplit) {
			Invoke("HideSplitText", 3);
		}
		else
			HideRewardText();
		GPSpinFactor = 0;
		Time.timeScale = DefaultTimeScale;
		if (ScoreCardLastText)
			ScoreCardLastText.transform.localScale = Vector3.one;
		
		if (CheckPlayerGameOver()) {
			setState("GameOver");
		} else {
			Vector3 basePos = SpinBase.transform.localPosition;
			basePos.y = 65;
			SpinBase.transform.localPosition = basePos;
			Message("ClearRecording");
			Message("PinsResetPlayer");
			setState("ResetPlayer");
			EnableSmoothFollowLocked();
		}
	}

	/// <summary>
	/// Advances to the next seat, wrapping from the last one to seat 0, and stores that seat's
	/// player ID under the CurrentPlayer preference so that stats code reading the preference
	/// follows along. With 3 players the seats go 0, 1, 2, 0.
	/// </summary>
	public virtual void SwitchPlayer() {
		if (PlayerData.Length == 1)// if only 1 player skip switching
			return;

		PrevPlayer = CurrentPlayer;
		if (CurrentPlayer < PlayerData.Length - 1) {
			CurrentPlayer += 1;
			int currID = PlayerPrefs.GetInt("Player" + (CurrentPlayer + 1) + "On");
			PlayerPrefs.SetInt("CurrentPlayer", currID);
			PinDisplay.CurrentName = PlayerData[CurrentPlayer].PlayerName;
		} else {
			CurrentPlayer = 0;
			int currID = PlayerPrefs.GetInt("Player" + (CurrentPlayer + 1) + "On");
			PlayerPrefs.SetInt("CurrentPlayer", currID);
			PinDisplay.CurrentName = PlayerData[CurrentPlayer].PlayerName;
		}
		Debug.Log("Switching to player " + (CurrentPlayer + 1));
	}

	/// <summary>
	/// Sends func to every component on this object and its children; names with no receiver are
	/// ignored. This is how state names reach whatever handles them, including this class.
	/// </summary>
	public virtual void Message(string func) {
		gameObject.BroadcastMessage(func, SendMessageOptions.DontRequireReceiver);
	}
	
	public virtual void ballSelect() {
		setState("BallSelect");
	}

	/// <summary>
	/// Asking for the current state again does nothing, so its message is not broadcast twice;
	/// otherwise the old state moves to prevState and the new name is broadcast.
	/// </summary>
	public virtual void setState(string s) {
		if(curState==s)
			return;

		Debug.Log("Go to state: " + s + " from " + curState);
		prevState = curState;
		curState = s;
		Message(curState);
	}

	public virtual string getState() {
		return curState;
	}

	public virtual string getPrevState() {
		return prevState;
	}


	// sound functions
	public virtual void PlayMusic() {
		GameObject[] musicObj = GameObject.FindGameObjectsWithTag("Music");
		foreach(GameObject go in musicObj)	{    
			go.gameObject.BroadcastMessage("PlaySound", "Music", SendMessageOptions.DontRequireReceiver);
		}
		gameObject.BroadcastMessage("PlaySound", "Music", SendMessageOptions.DontRequireReceiver);
	}
	
	/// <summary>
	/// Gated on the SOUND preference, unlike the stop calls and the crowd and cheer sounds below.
	/// </summary>
	public virtual void playSound(string snd) {
		if (PlayerPrefs.GetInt("SOUND") != 0)
			gameObject.BroadcastMessage("PlaySound",snd, SendMessageOptions.DontRequireReceiver);
	}
	public virtual void playRandomSound(string snd) {
		if (PlayerPrefs.GetInt("SOUND") != 0)
			gameObject.BroadcastMessage("PlayRandomSound",snd, SendMessageOptions.DontRequireReceiver);
	}

	public virtual void StopAllSounds() {
		gameObject.BroadcastMessage("StopSound",string.Empty, SendMessageOptions.DontRequireReceiver);	
	}
	public virtual void StopSpecSound(string snd) {
		gameObject.BroadcastMessage("StopSound", snd, SendMessageOptions.DontRequireReceiver);	
	}
	
	/// <summary>
	/// Stopped directly on Rolling_SND rather than by broadcast.
	/// </summary>
	public virtual void StopBallRollingSound() {
		Rolling_SND.StopSound("Rolling_SND");
	}
	
	public virtual void StopCrowdRollingSound() {
		gameObject.BroadcastMessage("StopSound", "Crowd_Rolling", SendMessageOptions.DontRequireReceiver);
	}
	
	public virtual void playStrike() {
		PlayReward("Strike");
	}
	
	public virtual void playTurkey() {
		PlayReward("Turkey");
	}
	
	public virtual void playSpare() {
		PlayReward("Spare");
	}
	
	public virtual void HideRewardText() {
		if (CurrentReward)
			CurrentReward.SetActiveRecursively(false);
	}
	
	public virtual void HideSplitText() {
		if (CurrentReward)
			CurrentReward.SetActiveRecursively(false);
	}
	
	public virtual void playGutterball() {
		gameObject.BroadcastMessage("Play", "Gutterball", SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>
	/// Broadcasts only when the level supplied a SphereMap.
	/// </summary>
	public virtual void changeCubemaps() {
		if (SphereMap) {
			gameObject.BroadcastMessage("changeTexture", SphereMap, SendMessageOptions.DontRequireReceiver);
		}
	}
	
	public virtual void playCrowdSound() {
		gameObject.BroadcastMessage("PlayRandomSound", "CrowdTrigger_SND", SendMessageOptions.DontRequireReceiver);
	}
	
	public virtual void playCheerSound() {
		gameObject.BroadcastMessage("PlayRandomSound", "Cheer_SND", SendMessageOptions.DontRequireReceiver);
	}
	
	
	/// <summary>
	/// Starts the pin settle timer that Update checks each frame.
	/// </summary>
	public virtual void determineScore() {
		detectPinsOnUpdate = true;
		timeComplete = Time.time;
	}

	// function for camera to call when at finish of trajectory
	public virtual void CamReachedEnd() {
		camTimeComplete = Time.time;
	}

	public virtual void Throw() {
		OpenMeter();

	}

	/// <summary>
	/// Returns true only once every player's card is game over; that answer is then cached in
	/// IsGameOver and returned at once on later calls.
	/// </summary>
	public virtual bool CheckPlayerGameOver() {

		Debug.Log("Check Player GameOver");
		if (IsGameOver)
			return true;

		for (int playerSelected = 0; playerSelected < PlayerData.Length; playerSelected++) {
			if (!PlayerData[playerSelected].IsPlayerGameOver()) {
				IsGameOver = false;
				return false;
			}
		}	

		IsGameOver = true;
		return IsGameOver;
	}
	
	/// <summary>
	/// Handler for the FrameOver state. It sends commentary by pin count, credits golden pins and
	/// redraws the card for the bowler before IncFrame may pass the turn, then replays the throw at
	/// time scale 1 if that bowler's REPLAY_ preference is on. With a recording position of 200,
	/// ReplayFrames is 20 and the scorecard follows 5 s later.
	/// </summary>
	public virtual IEnumerator FrameOver() {
		Debug.Log("Frame over");
		detectPinsOnUpdate = false;

		// 0 pins sends Miss, 1 One, 2 to 5 Few, and 6 or more Most.
		if (LastPinKnockdownCount == 0)
			Message("Miss");
		else if (LastPinKnockdownCount == 1)
			Message("One");
		else if (LastPinKnockdownCount >= 6)
			Message("Most");
		else if (LastPinKnockdownCount > 1 && LastPinKnockdownCount < 6)
			Message("Few");

		PlayerBall.BroadcastMessage("TurnOffParticles", SendMessageOptions.DontRequireReceiver);

		ScoreSpinGP("FrameOver");
		UpdateDisplayCard();
		int ID = PlayerData[CurrentPlayer].ID; // the bowler, whose replay setting counts after the switch
		if (PlayerData[CurrentPlayer].IncFrame()) {
			SwitchPlayer();	
		}
		
		// Set Ball not interact for replay
		BallController bowlingball = (Player.BowlingBall.GetComponent("BallController") as BallController);
		TransformRecord br = (bowlingball.GetComponent("TransformRecord") as TransformRecord);
		bowlingball.IgnoreCollider = true;
		ReplayFrames = 5;
		if (br) {
			// Recording position 200 gives 20; without a TransformRecord the value stays 5.
			ReplayFrames = (int)(br.GetCurrentRecordingPosition() * 0.1f);
		}

		DisableSmoothFollowLocked();
		
		// Reset Camera
		Message("ResetCameraSettings");
		setState("Replay");
		// Replays run at normal speed, so the Invoke delays below are real seconds.
		Time.timeScale = 1;
		
		if (PlayerPrefs.GetInt("REPLAY_" + ID) != 0) {
			Replay1();
			Invoke("ScoreCardTransition", ReplayFrames * 0.25f); // end of first replay
			yield return new WaitForSeconds(1);
		} else {
			ScoreCardTransition();
		}
	}

	/// <summary>
	/// Waits 1 s, then plays two replay angles: Replay1 at once, Replay2 after ReplayFrames*0.25 s,
	/// and the scorecard after ReplayFrames*0.5 s, e.g. 5 s and 10 s for 20 frames. ID is the
	/// bowler's player ID, read before the turn passed.
	/// </summary>
	public virtual IEnumerator StrikeReplay(int ID) {
		yield return new WaitForSeconds(1);
		
		// Set Ball not interact for replay
		BallController bowlingball = (Player.BowlingBall.GetComponent("BallController") as BallController);
		
		TransformRecord br = (bowlingball.GetComponent("TransformRecord") as TransformRecord);
		bowlingball.IgnoreCollider = true;
		ReplayFrames = 5;
		if (br) {
			ReplayFrames = (int)(br.GetCurrentRecordingPosition() * 0.1f);
		}
		
		DisableSmoothFollowLocked();
		
		// Reset Camera
		Message("ResetCameraSettings");
		setState("Replay");
		
		if (PlayerPrefs.GetInt("REPLAY_" + ID) != 0) {
			Time.timeScale = 1;
			Replay1();
			Invoke("Replay2", ReplayFrames * 0.25f); // halfway point
			Invoke("ScoreCardTransition", ReplayFrames * 0.5f); // end of first replay
		} else {
			ScoreCardTransition();
		}
	}

	/// <summary>
	/// Records where the ball's recording currently stands, so later replays start from that index.
	/// </summary>
	public virtual void SetCurrentRecordingPos() {
		TransformRecord tr = (Player.BowlingBall.GetComponent("TransformRecord") as TransformRecord);
		if (tr)
			StartReplayFrame = tr.GetCurrentRecordingPosition();
	}
	/// <summary>
	/// Single-angle replay for a spare: the scorecard follows after ReplayFrames*0.25 s, or comes
	/// at once when the bowler has replays off.
	/// </summary>
	public virtual IEnumerator SpareReplay(int ID) {
		yield return new WaitForSeconds(1);
		
		// Set Ball not interact for replay
		BallController bowlingball = (Player.BowlingBall.GetComponent("BallController") as BallController);
		TransformRecord br = (bowlingball.GetComponent("TransformRecord") as TransformRecord);
		bowlingball.IgnoreCollider = true;
		ReplayFrames = 5;
		if (br) {
			ReplayFrames = (int)(br.GetCurrentRecordingPosition() * 0.1f);
		}
		
		DisableSmoothFollowLocked();
		
		// Reset Camera
		Message("ResetCameraSettings");
		setState("Replay");
		
		if (PlayerPrefs.GetInt("REPLAY_" + ID) != 0) {
			Time.timeScale = 1;
			Replay1();
			Invoke("ScoreCardTransition", ReplayFrames * 0.25f); // end of first replay
		} else {
			ScoreCardTransition();
		}
	}

	/// <summary>
	/// Handler for the Strike state. It increments the bowler's strike total, read under the
	/// CurrentPlayer ID before any switch, plays effects by streak, awards the achievement for the
	/// active power-up, credits golden pins, redraws the card, passes the turn when IncFrame says
	/// so and starts the strike replay.
	/// </summary>
	public virtual IEnumerator Strike() {		
		Debug.Log("Strike");
		detectPinsOnUpdate = false;
		HidePins = true;
		AchievementMgr.StrikeAchievement(PlayerData[CurrentPlayer].StrikeStreak);
		int ID = PlayerPrefs.GetInt("CurrentPlayer");
		int ts = PlayerPrefs.GetInt("User_" + ID + "stStrikesTotal");		
		PlayerPrefs.SetInt("User_" + ID + "stStrikesTotal", ts+1);
		PlayerBall.BroadcastMessage("TurnOffParticles", SendMessageOptions.DontRequireReceiver);
		
		PlayerPrefs.SetInt("StrikeTotal", 0);
		PlayerData[CurrentPlayer].NumStrikes++;
		
		
		// A streak of 2 sends Double with the strike reward and 3 sends Turkey with the turkey
		// reward; any other streak, including 4 or more, gets the plain strike call.
		if (PlayerData[CurrentPlayer].StrikeStreak == 2) {
			Message("Double");
			playStrike();
		}
		else if (PlayerData[CurrentPlayer].StrikeStreak == 3) {
			Message("Turkey");
			playTurkey();
		}
		else {
			Message("StrikeAudio");
			playStrike();
		}

		playCheerSound();
		String power = PlayerPrefs.GetString("CurrentPowerUp");
		
		if (power == "PowerUpBomb") AchievementMgr.AwardAchievement("pow_bomb1", 100);
		else if (power == "PowerUpSplit") AchievementMgr.AwardAchievement("pow_splits1", 100);
		else if (power == "PowerUpSteer") AchievementMgr.AwardAchievement("pow_steer1", 100);
		
		ScoreSpinGP("Strike");
		UpdateDisplayCard();

		if (PlayerData[CurrentPlayer].IncFrame()) {
			SwitchPlayer();
		}
		
		StartCoroutine(StrikeReplay(ID));
		yield return new WaitForSeconds(3);
	}
	
	/// <summary>
	/// Reached through the SPLIT message that Continue sends; it flags the split, shows a split
	/// reward and increments both the global split count and the bowler's split count.
	/// </summary>
	public virtual void SPLIT() {
		IsSplit = true;
		PlayReward("Split");
		int ts = PlayerPrefs.GetInt("stSplitTotal")+1;
		PlayerPrefs.SetInt("stSplitTotal", ts);
		
		int ID = PlayerPrefs.GetInt("CurrentPlayer");
		int tss = PlayerPrefs.GetInt("User_" + ID + "stSplitTotal");
		PlayerPrefs.SetInt("User_" + ID + "stSplitTotal", tss+1);  
	}
	/// <summary>
	/// Same bookkeeping as SPLIT, reached by the SPLIT710 message.
	/// </summary>
	public virtual void SPLIT710() {
		IsSplit = true;
		PlayReward("Split");
		
		int ts = PlayerPrefs.GetInt("stSplitTotal")+1;
		PlayerPrefs.SetInt("stSplitTotal", ts);
		
		int ID = PlayerPrefs.GetInt("CurrentPlayer");
		int tss = PlayerPrefs.GetInt("User_" + ID + "stSplitTotal");
		PlayerPrefs.SetInt("User_" + ID + "stSplitTotal", tss+1);  
	}
	
	/// <summary>
	/// Handler for the Spare state, following the same order as Strike: stats, effects, golden
	/// pins, card redraw, possible turn change, then the spare replay.
	/// </summary>
	public virtual IEnumerator Spare() {
		
		Debug.Log("Spare");
		detectPinsOnUpdate = false;
		HidePins = true;
		AchievementMgr.SpareAchievement();
		PlayerData[CurrentPlayer].NumSpares++;

		int ID = PlayerPrefs.GetInt("CurrentPlayer");
		int ts = PlayerPrefs.GetInt("User_" + ID + "stSparesTotal");

		PlayerPrefs.SetInt("User_" + ID + "stSparesTotal", ts+1);
		playSpare();
		PlayerBall.BroadcastMessage("TurnOffParticles", SendMessageOptions.DontRequireReceiver);
		// A spare made after a split counts as a pickup and checks the split achievement by
		// SplitName.
		if (IsSplit) {
			Message("SPLITPICKUP");
			AchievementMgr.SplitAchievement(SplitName);
			int val = PlayerPrefs.GetInt("stSplitPicksTotal")+1;
			PlayerPrefs.SetInt("stSplitPicksTotal", val);
			int tss = PlayerPrefs.GetInt("User_" + ID + "stSplitPicksTotal");
			PlayerPrefs.SetInt("User_" + ID + "stSplitPicksTotal", tss+1);  
		}
		else {
			Message("SpareAudio");
		}
		playCheerSound();

		ScoreSpinGP("Spare");
		UpdateDisplayCard();
		
		if (PlayerData[CurrentPlayer].IncFrame()) {
			SwitchPlayer();
		}
		
		StartCoroutine(SpareReplay(ID));
		yield return new WaitForSeconds(3);
	}
	
	/// <summary>
	/// Fades the split name in over 0.5 s and starts fading it out 3 s later over 1 s; DisableText
	/// then turns the renderer off when that fade completes.
	/// </summary>
	public virtual void FadeInSplitText() {
		
		SplitType.renderer.enabled = true;
		iTween.FadeTo(SplitType.gameObject, iTween.Hash("alpha", 1, "time", .5f, "easetype", "linear"));
		Invoke("FadeOutText", 3);
	}
	public virtual void FadeOutText() {
				
		iTween.FadeTo(SplitType.gameObject, iTween.Hash("alpha", 0, "time", 1, "easetype", "linear", "oncomplete", "DisableText", "oncompletetarget", gameObject));
	}
	public virtual void DisableText() {
		SplitType.renderer.enabled = false;		
	}
	/// <summary>
	/// Handler for the Continue state. On the frame's first ball it asks PinSetup for a split and
	/// announces it, otherwise it comments on the pin count. If that ball ended the bowler's game
	/// it scores, switches and goes to the scorecard; otherwise it waits 1 s and resets for the
	/// next ball.
	/// </summary>
	public virtual IEnumerator Continue() {
		Debug.Log("Continue");


		string splitstatus = "";
		if (PlayerData[CurrentPlayer].BaseCurrentSet == 1)// first set 
			splitstatus = PinSetup.CheckForSplits();
	
		if (splitstatus != "") {
			if (splitstatus == "7-10 Split") {
				Message("SPLIT710");
				SplitType.Text = "7-10 Split";
			} else {
				Message("SPLIT");
				SplitType.Text = splitstatus;
			}

			if (splitstatus != "Split")//not gutterball
				FadeInSplitText();
		} else {
			if (LastPinKnockdownCount == 0)
				Message("Miss");
			else if (LastPinKnockdownCount == 1)
				Message("One");
			else if (LastPinKnockdownCount >= 6)
				Message("Most");
			else if (LastPinKnockdownCount > 1 && LastPinKnockdownCount < 6)
				Message("Few");
		}

		if (PlayerData[CurrentPlayer].IsPlayerGameOver()) {
			ScoreSpinGP("FrameOver");
			UpdateDisplayCard();
			SwitchPlayer();
			ScoreCardTransition();
		}
		else {
			ScoreSpinGP("Continue");
			yield return new WaitForSeconds(1);
			ResetPlayerHelper();
		}
	}
	
	/// <summary>
	/// Clears the tutorial flag for future games, then starts the intro the same way ShowTut does.
	/// </summary>
	public virtual void SkipTut() {
		PlayerPrefs.SetInt("TUTORIAL", 0);
		Time.timeScale = DefaultTimeScale;
		IntroTransition();
		PlayMusic();
		setState("Intro");
	}

	public virtual void ShowTut() {
		Time.timeScale = DefaultTimeScale;
		IntroTransition();
		PlayMusic();
		setState("Intro");
	}

	public virtual void TutDialog() {
		PanelMgr.BringInImmediate("Confirm_Tutorial");
	}

	public virtual void IntroTransition() {
		// The intro camera is given this object and the name ResetPlayerHelper alongside the -1
		// argument.
		IntroMgr.SetCurrentCamera(-1, gameObject, "ResetPlayerHelper");
		PanelMgr.Dismiss();
	}
	
	/// <summary>
	/// Starts the end-game camera after a 1 s wait.
	/// </summary>
	public virtual IEnumerator EndGame() {
		yield return new WaitForSeconds(1);
		EndgameMgr.SetCurrentCamera(-1);
	}
	
	/// <summary>
	/// Turns off camera following on the main camera, when that component is present, so the replay
	/// and transition cameras can take over.
	/// </summary>
	public virtual void DisableSmoothFollowLocked() {
		Camera cam = Camera.main;

		SmoothFollowLocked smo = (cam.GetComponent("SmoothFollowLocked") as SmoothFollowLocked);

		if (smo)
			smo.enabled = false;
	}
	
	public virtual void EnableSmoothFollowLocked() {
		Camera cam = Camera.main;
		
		SmoothFollowLocked smo = (cam.GetComponent("SmoothFollowLocked") as SmoothFollowLocked);
		
		if (smo)
			smo.enabled = true;
	}
	
	// Replay Functions
	
	public virtual void Replay1() {
		// Restarts the recorded ball from StartReplayFrame under the first replay camera, which
		// receives ReplayFrames*0.4 as its argument (8 for 20 frames), and shows the replay panel.
		Message("Replay");
		PlayerBall.BroadcastMessage("ResetParticles", SendMessageOptions.DontRequireReceiver);
		PanelMgr.BringInImmediate("Replay_Panel");
		gameObject.BroadcastMessage("ReplayRecordingFromIndex", StartReplayFrame, SendMessageOptions.DontRequireReceiver);
		Replay1Mgr.SetCurrentCamera(ReplayFrames * 0.4f);
	}
	
	public virtual void Replay2() {
		// Second angle: the same recording restart under the Replay2 camera, with the replay panel
		// already up from Replay1.
		Message("Replay");
		PlayerBall.BroadcastMessage("ResetParticles", SendMessageOptions.DontRequireReceiver);
		gameObject.BroadcastMessage("ReplayRecordingFromIndex", StartReplayFrame, SendMessageOptions.DontRequireReceiver);
		Replay2Mgr.SetCurrentCamera(ReplayFrames * 0.4f);
	}

	/// <summary>
	/// Ends any replay: it clears the pins (all of them after a strike or spare, else only the
	/// fallen ones), destroys the ball and its recording, stops camera following, enters ScoreCard
	/// at default speed and starts the transition camera with ResetFrameHelper named, while the
	/// score panel and golden pin count-up appear.
	/// </summary>
	public virtual void ScoreCardTransition() {
		Debug.Log("Transition, Display ScoreCard");
		if (HidePins)
			PinSetup.hideAllPins();
		else
			PinSetup.hideOffPins();

		if (Player.BowlingBall) {
			Destroy(Player.BowlingBall);
			Player.BowlingBall = null;
		}
		Message("ClearRecording");

		// Reset Camera
		Message("ResetCameraSettings");

		// Disable Follow Camera
		DisableSmoothFollowLocked();
		
		// Camera move to reset pos
		TransitionMgr.StopAllCams();

		// Move to ScoreCard, Bringin Score
		setState("ScoreCard");
		detectPinsOnUpdate = false;

		Time.timeScale = DefaultTimeScale; // Increase speed during replay of scorecard

		// Transition To Scorecard
		TransitionMgr.SetCurrentCamera(-1, gameObject, "ResetFrameHelper");
		
		PanelMgr.BringIn("Score_Panel");
		ShowScoreCardGoldenPins();

		
	}

	/// <summary>
	/// Re-shows the score panel in the ScoreCardShow state; a tap in Update brings the left panel
	/// and meter back.
	/// </summary>
	public virtual void BringInScoreCard() {
		Debug.Log("BringInScoreCard");
		setState("ScoreCardShow");
		MoveMeterOut();
		PanelMgr.BringIn("Score_Panel");
	}


	/// <summary>
	/// Checked after each scored ball: three open frames in a row, ten or more non-open frames, and
	/// a listed split where this ball knocked down no pins, outside the Gutterball state.
	/// </summary>
	public virtual void CheckForAchievements() {
		if (PlayerData[CurrentPlayer].OpenFrameStreak == 3) 
			AchievementMgr.AwardAchievement("miss_3", 100);
		
		if (PlayerData[CurrentPlayer].NonOpenFrameStreak >= 10) 
			AchievementMgr.AwardAchievement("game_clean", 100);
		
		if (LastGPinKnockdownCount == 0 && IsSplit)
			if (SplitName == "2-10 Split" || SplitName == "3-10 Split" || SplitName == "7-10 Split" || SplitName == "4-10 Split" || SplitName == "6-7 Split")
				if (getState() != "Gutterball")
					AchievementMgr.AwardAchievement("miss_1", 100);
	}
	
	public virtual void LowerSpinBar() {
		SpinMeterParticleBar.emit = false;
		SpinMeterParticleBar2.emit = false;
	}

	public virtual void MoveSpinBarOut() {
		
	}
	/// <summary>
	/// Stops the main particle bar and gives the meter a last turn scaled by the current spin
	/// factor and direction.
	/// </summary>
	public virtual void StopSpinFactor() {
		SpinMeterParticleBar.emit = false;
		SpinMeter.transform.Rotate(0, 0, 500 * GPSpinFactor * Time.deltaTime * SpinMeter.transform.localScale.x);
		iTween.RotateTo(SpinMeter.gameObject, iTween.Hash("z", (1000 * GPSpinFactor * Time.deltaTime * SpinMeter.transform.localScale.x), "time", 1, "easetype", "elastic"));
	}

	/// <summary>
	/// The sign of x sets the meter's turning direction, because UpdateSpinFactor and
	/// StopSpinFactor both multiply rotation by localScale.x.
	/// </summary>
	public virtual void ScaleLeft() {
		Vector3 meterScale = SpinMeter.transform.localScale;
		meterScale.x = -.9f;
		SpinMeter.transform.localScale = meterScale;
	}
	public virtual void ScaleRight() {
		Vector3 meterScale = SpinMeter.transform.localScale;
		meterScale.x = .9f;
		SpinMeter.transform.localScale = meterScale;
	}
	
	/// <summary>
	/// Adds spin for the current throw and updates the meter. For example, from 1400 an increment
	/// of 10 at factor 15 gives 1550: pec 0.52 passes the halfway mark, queuing the 2x pop, and the
	/// bar scales to z -0.52. A total of 0 only empties the bar.
	/// </summary>
	public virtual void UpdateSpinFactor(float SpinAdd) {

		int oldpinTotal = (int)GPSpinTotal;

		GPSpinTotal += SpinAdd * GPSpinFactor;
		
		GPSpinTotal = Mathf.Clamp(GPSpinTotal, 0, 3000);

		float pec = GPSpinTotal / 3000;

		int newpinTotal = (int)GPSpinTotal;

		Vector3 barScale;
		if (GPSpinTotal == 0) {
			barScale = GPSpinBar.transform.localScale;
			barScale.z = 0;
			GPSpinBar.transform.localScale = barScale;
			return;
		}
		SpinMeter.transform.Rotate(0, 0, 500 * GPSpinFactor * Time.deltaTime * SpinMeter.transform.localScale.x);

		// The first bar emits only while the whole-number total is changing and above 1, so it
		// stops once spin stops rising.
		if (oldpinTotal != newpinTotal && newpinTotal > 1)
			SpinMeterParticleBar.emit = true;
		else
			SpinMeterParticleBar.emit = false;

		if (GPSpinTotal > 1 && GPSpinTotal < 3000)
			SpinMeterParticleBar2.emit = true;
		else
			SpinMeterParticleBar2.emit = false;

		// Halfway (1500) and full (3000) each fire once per throw, matching ScoreSpinGP's
		// multiplier: (int)(1500/1500 + 1) = 2 and 3000 gives 3.
		if (!PlayerReachedBar1 && pec >= .5f) {
			PlayerReachedBar1 = true;
			Invoke("PopMeterx2", .25f);
			float zOffset = 0;
			Instantiate(SpinMeterParticle, GPMultiText.transform.position + new Vector3(-5,5, zOffset), transform.rotation);
		}
		if (!PlayerReachedBar2 && pec >= 1) {
			PlayerReachedBar2 = true;
			Invoke("PopMeterx3", .25f);
			float zOffset = 0;
			Instantiate(SpinMeterParticle, GPMultiText.transform.position + new Vector3(0,0, zOffset), transform.rotation);
		}
			
		
		// The colour runs from start to end colour with pec, and the bar's z scale is -pec, e.g.
		// -0.5 at 1500.
		GPSpinBar.renderer.material.color = Color.Lerp( SpinMeterStartColor, SpinMeterEndColor, pec);
		float finalpec = pec * -1;
		barScale = GPSpinBar.transform.localScale;
		barScale.z = finalpec;
		GPSpinBar.transform.localScale = barScale;
	}

	public virtual void PopMeterx2() {
		GPMultiText.Text = "2x";
		gameObject.BroadcastMessage("PlaySound","SpinMeter1_SND", SendMessageOptions.DontRequireReceiver);
		iTween.PunchScale(GPMultiText.gameObject, iTween.Hash( "amount", new Vector3(2, 2, 2), "time", 1.25f));
	}
	
	public virtual void PopMeterx3() {
		GPMultiText.Text = "3x";
		gameObject.BroadcastMessage("PlaySound","SpinMeter2_SND", SendMessageOptions.DontRequireReceiver);
		iTween.PunchScale(GPMultiText.gameObject, iTween.Hash( "amount", new Vector3(2, 2, 2), "time", 1.25f));
		
	}

	/// <summary>
	/// Shows the winner's stats and a copy of their last used ball, loaded from
	/// Resources/BowlingBalls by the name in User_{ID}stLastBall, then starts fireworks and the end
	/// camera and fills the end cards.
	/// </summary>
	public virtual void GameOver() {
		Debug.Log("GameOver");
		int[] placing = BringInRank();
		int plyFirst = placing[0];
		PlayerCard pc = PlayerData[plyFirst];
		int score =	pc.GetCurrentScore();
		EndGameScore.Text = "Score: " + score;
		EndGameGPins.Text = "GP: " + pc.GoldenPins;
		EndGameStrikes.Text = "Strikes: " + pc.NumStrikes;
		EndGameSpares.Text = "Spares: " + pc.NumSpares;
		EndGameName.Text = pc.PlayerName + "";
		
		
		String ball = PlayerPrefs.GetString("User_" + pc.ID + "stLastBall");
		
		GameObject myB = GameObject.Instantiate(Resources.Load("BowlingBalls/" + ball, typeof(GameObject))) as GameObject;
		myB.transform.parent = DisplayBallParent.transform;
		float Yval = 0;
		float Xval = 0;
		float Zval = 0;
		myB.transform.localPosition = new Vector3(Xval, Yval, Zval);
		myB.transform.localScale = new Vector3(200, 200, 200);
		myB.rigidbody.useGravity = false;
		myB.rigidbody.isKinematic = false;
		
		// Removing BallController and turning gravity off keeps the display copy from acting as a
		// playable ball, so it stays under DisplayBallParent, which Update turns.
		Destroy(myB.GetComponent("BallController"));
		
		myB.name = ball;
		
		myB.layer = LayerMask.NameToLayer("UI");
		myB.BroadcastMessage("MatchLayer", SendMessageOptions.DontRequireReceiver);
		myB.BroadcastMessage("DisableMeshScaling", SendMessageOptions.DontRequireReceiver);
		myB.BroadcastMessage("ScaleParticles", 6.5f, SendMessageOptions.DontRequireReceiver);
		
		
		// The display ball's cubemap comes from the level's LevelSettings when that object exists,
		// else from SphereMap.
		ChangeCubemap cc = (myB.GetComponent("ChangeCubemap") as ChangeCubemap);
		if (cc) {
			GameObject settingsObject = GameObject.Find("LevelSettings");
			if (settingsObject) {
				LevelSettings LevelSet = (settingsObject.GetComponent("LevelSettings") as LevelSettings);
				cc.changeTexture(LevelSet.SphereMap);
			}
			else {// Else assign Current Cubemaps to scene object
				if (SphereMap)
					cc.changeTexture(SphereMap);
			}
		}
		
		StartFireworks();
		
		MoveMeterOut();
		
		StartCoroutine(EndGame());
		PanelMgr.BringIn("PreGameOver_Panel");

		GameOverScoreCards();
		ShowBannerAd();
	}
	
	/// <summary>
	/// Random.value splits into above 0.6 for Firework_01, above 0.2 for Firework_02, and the rest
	/// for Firework_03, placed at random x and y with z 800. Each call schedules the next within
	/// 0-0.6 s until StopFireworks cancels it.
	/// </summary>
	public virtual void StartFireworks() {
		float RandChance = UnityEngine.Random.value;
		if (RandChance > 0.6f) {	// 40% chance			
			Instantiate(Resources.Load("Prefabs/Firework_01", typeof(GameObject)), new Vector3(UnityEngine.Random.Range(-250, 250),UnityEngine.Random.Range(-250, 250), 800), Quaternion.identity);
		}
		else if (RandChance > 0.2f) {	// 40% chance			
			Instantiate(Resources.Load("Prefabs/Firework_02", typeof(GameObject)), new Vector3(UnityEngine.Random.Range(-250, 250),UnityEngine.Random.Range(-250, 250), 800), Quaternion.identity);
		}
		else {	// 20% chance			
			Instantiate(Resources.Load("Prefabs/Firework_03", typeof(GameObject)), new Vector3(UnityEngine.Random.Range(-250, 250),UnityEngine.Random.Range(-250, 250), 800), Quaternion.identity);
		}
		Invoke("StartFireworks", UnityEngine.Random.Range(0, .6f));
	}
	
	
	public virtual void StopFireworks() {
		
		CancelInvoke("StartFireworks");
	}
	
	/// <summary>
	/// The banner is only created when the gameFree preference is 1; FinalGameOver removes it.
	/// </summary>
	public virtual void ShowBannerAd() {
		if (PlayerPrefs.GetInt("gameFree") == 1)
		{
			Debug.Log("Creating iAd now... ");
			AdBinding.createAdBanner(true);
		}
		else {
			Debug.Log("Full Game, no iAds");
		}
	}
	
	/// <summary>
	/// Writes per-player stats in rank order: games played, best score, best golden pins, totals
	/// and averages. It submits each score to two local tables, stores the highlight results, then
	/// shows the final cards and, after a delay, asks for a review.
	/// </summary>
	public virtual void FinalGameOver() {

		Debug.Log("FinalGameOver");

		AchievementMgr.CheckAchievementsEarned();

		int[] placing = BringInRank();
		int ID = 0;
		int tp = 0;
		int ts = 0;
		int tscore = 0;
		string levelname = PlayerPrefs.GetString("SelectedLevel");
		PlayerPrefs.SetString("ScoreHighlightsLevel", levelname);
		LocalHighScoreRef.SetCurrentTable(levelname);

		string highlightsA = "";
		string highlightsD = "";

		for (int ii = 0; ii < PlayerCount; ii++) {
		int foundindex = placing[ii];
			ID = PlayerData[foundindex].ID;
			// The game count is incremented before the averages are taken, so the divisor is at
			// least 1; a score total of 450 over 3 games gives 150 by integer division.
			ts = (PlayerPrefs.GetInt("User_" + ID + "stTotalGamesPlayed") + 1 );

			PlayerPrefs.SetInt("User_" + ID + "stTotalGamesPlayed", ts);
			tp = PlayerPrefs.GetInt("User_" + ID + "stHighScore");
			tscore = PlayerData[foundindex].GetCurrentScore();
			
			if (tscore > tp)
				PlayerPrefs.SetInt("User_" + ID + "stHighScore", tscore);
			
			tp = PlayerPrefs.GetInt("User_" + ID + "stGPHigh");
			
			if (PlayerData[foundindex].GoldenPins > tp)
				PlayerPrefs.SetInt("User_" + ID + "stGPHigh", PlayerData[foundindex].GoldenPins);
			tp = PlayerPrefs.GetInt("User_" + ID + "stScoreTotal");
			PlayerPrefs.SetInt("User_" + ID + "stScoreTotal", tp+tscore);
			
			tp = PlayerPrefs.GetInt("User_" + ID + "skPinsEarned");
			PlayerPrefs.SetInt("User_" + ID + "skPinsEarned", tp+PlayerData[foundindex].GoldenPins);
			PlayerPrefs.SetInt("User_" + ID + "stScoreAverage", PlayerPrefs.GetInt("User_" + ID + "stScoreTotal")/(ts));
			PlayerPrefs.SetInt("User_" + ID + "stGPAverage", PlayerPrefs.GetInt("User_" + ID + "skPinsEarned")/(ts));

			int hlA = LocalHighScoreRef.SubmitScore(PlayerData[foundindex].PlayerName, tscore, levelname + "A");
			int hlD = LocalHighScoreRef.SubmitScore(PlayerData[foundindex].PlayerName, tscore, levelname + "D");

			// Highlight slots follow finishing rank, not seat.
			if (ii == 0) {
				PlayerHL1A = hlA;
				PlayerHL1D = hlD;
			}
			else if (ii == 1) {
				PlayerHL2A = hlA;
				PlayerHL2D = hlD;
			}
			else if (ii == 2) {
				PlayerHL3A = hlA;
				PlayerHL3D = hlD;
			}
			else if (ii == 3) {
				PlayerHL4A = hlA;
				PlayerHL4D = hlD;
			}


			// Results are joined with a trailing comma, so values 2 and 5 give "2,5,", and the
			// preferences are rewritten after each player.
			highlightsA += hlA +  ",";
			highlightsD += hlD + ",";
			
			PlayerPrefs.SetString("ScoreHighlightsA", highlightsA);
			PlayerPrefs.SetString("ScoreHighlightsD", highlightsD);

		}

	
		StopFireworks();
		BringInOtherCards();
		PanelMgr.BringIn("GameOver_Panel");

		//Destroy iAd
		Debug.Log("Destroy iAd...");
		AdBinding.destroyAdBanner();
		
		//RequestReview
		StartCoroutine(AskForReview());

	}
	
	/// <summary>
	/// Waits 5 s, then requests a review prompt using localized strings for the current language,
	/// with the URL key chosen by the gameTag preference.
	/// </summary>
	public virtual IEnumerator AskForReview() {
		yield return new WaitForSeconds(5);
		
		string currLanguage = EtceteraBinding.getCurrentLanguage();
		string reviewTitle = EtceteraBinding.getLocalizedString("REVIEWTITLE",currLanguage);
		string reviewBody = EtceteraBinding.getLocalizedString("REVIEWBODY",currLanguage);
		string tTag = PlayerPrefs.GetString("gameTag");
		string reviewURL = EtceteraBinding.getLocalizedString("REVIEWURL" + tTag,currLanguage);
		EtceteraBinding.askForReview(2, 24, reviewTitle, reviewBody, reviewURL);
		Debug.Log("Asked for Review...");
	}
	
	/// <summary>
	/// Snaps the first PlayerCount end cards back to x 0, by seat index.
	/// </summary>
	public virtual void GoBackToEndGameScreen() {
		AchievementMgr.StopPanelMovement();
		for (int ii = 0; ii < PlayerCount; ii++) {
			GameObject foundScoreCard = EndScoreCards[ii];
			Vector3 cardPos = foundScoreCard.transform.localPosition;
			cardPos.x = 0;
			foundScoreCard.transform.localPosition = cardPos;
		}
	}
	
	/// <summary>
	/// For Strike, Spare and FrameOver, multiplies the throw's golden pins by
	/// (int)(GPSpinTotal/1500 + 1) and adds them to the bowler. With 3 gold pins on a strike (30)
	/// and a spin total of 1600, the multiplier is 2 and 60 are added. Continue skips the award,
	/// but every call records spin and closes the meter.
	/// </summary>
	public virtual void ScoreSpinGP(string framestate) {
		
		Debug.Log("ScoreSpinGP " + framestate + " " + LastPinKnockdownCount);
		int multi;
		if (framestate == "Strike" || framestate == "Spare" || framestate == "FrameOver") {
			multi = (int)(GPSpinTotal / 1500 + 1);
			LastGPinKnockdownCount *= multi;
			PlayerData[CurrentPlayer].GoldenPins += LastGPinKnockdownCount;
			GPFrameText.Text = "" + LastGPinKnockdownCount;
			iTween.PunchScale(GPFrameText.gameObject, iTween.Hash("amount", new Vector3(multi,multi,multi ) , "time", 1.25f ));
			
			
			// Spin achievements apply only to strikes and spares at 2x or 3x.
			if (multi == 3 && framestate == "Strike")
				AchievementMgr.AwardAchievement("spin_x_3", 100);
			else if (multi == 2 && framestate == "Strike")
				AchievementMgr.AwardAchievement("spin_x_2", 100);
			else if (multi == 3 && framestate == "Spare")
				AchievementMgr.AwardAchievement("spin_spare_3X", 100);
			else if (multi == 2 && framestate == "Spare")
				AchievementMgr.AwardAchievement("spin_spare_2X", 100);
			
		}

		// The spin stat adds the unrounded multiplier, e.g. 2250 adds 2.5, on every call including
		// Continue.
		float spinMultiplier = (GPSpinTotal / 1500) + 1;
		int ID =  PlayerPrefs.GetInt("CurrentPlayer");
		float spinTotal =  PlayerPrefs.GetFloat("User_" + ID + "stSpinTotal");
		PlayerPrefs.SetFloat("User_" + ID + "stSpinTotal", spinTotal+spinMultiplier);
		
		CloseMeter();
	}

	/// <summary>
	/// Shows an early golden pin estimate, only ever raising the displayed number; GPFrameText must
	/// hold an integer here.
	/// </summary>
	public virtual void DoFastScoreGP() {
		int currGPValue = int.Parse(GPFrameText.Text);
		
		int checkgpvalue = PinSetup.QuickGPCheck();
		
		if (checkgpvalue > currGPValue) {
			GPFrameText.Text = "" + checkgpvalue;
			iTween.PunchScale(GPFrameText.gameObject, iTween.Hash("amount", new Vector3(1.1f,1.1f,1.1f ) , "time", 1.25f ));
		}
	}
	
	/// <summary>
	/// Weights the golden pins knocked down by frame result, ×10 for a strike, ×5 for a spare and
	/// ×1 otherwise, so 3 gold pins on a spare give 15; the text punches only when the value
	/// changes.
	/// </summary>
	public virtual void ScoreGoldenPins(string framestate) {
		Debug.Log("ScoreGoldenPins " + framestate + " " + LastPinKnockdownCount);
		int multi = 1;
		if (framestate == "Strike")
			multi *= 10;
		else if (framestate == "Spare")
			multi *= 5;

		Debug.Log("Frame Multiplier " + multi);
		LastGPinKnockdownCount = PinSetup.GoldPinsKnockedDown() * (multi);
		
		if (GPFrameText.Text != "" + LastGPinKnockdownCount) {
			GPFrameText.Text = "" + LastGPinKnockdownCount;
			iTween.PunchScale(GPFrameText.gameObject, iTween.Hash("amount", new Vector3(2,2,2 ) , "time", 1.25f ));
		}
		Debug.Log("ScoreGoldenPins " + PinSetup.GoldPinsKnockedDown() + " Bonus " + LastGPinKnockdownCount + " NewTotal: " + PlayerData[CurrentPlayer].GoldenPins);
	}
	
	
	/// <summary>
	/// Each frame: re-lay out the UI on a fullscreen change, spin the display ball after the game,
	/// handle taps that skip replays or the intro, and score the throw once the camera or pin
	/// settle timers allow it.
	/// </summary>
	public virtual void Update() {
		if (fullScreenChanged != Screen.fullScreen) {
			fullScreenChanged = Screen.fullScreen;
			gameObject.BroadcastMessage("PositionOnScreen");
		}
		// The display ball turns 7 degrees per second while the game is over or in the menu.
		if (getState() == "GameOver" || getState() == "Menu") {
			DisplayBallParent.transform.Rotate(0, Time.deltaTime * 7, 0);
			return;
		}
		// A tap during a replay or the scorecard cancels every pending Invoke, so the queued
		// replay angle and scorecard calls never fire, and goes straight to the next frame.
		if (getState() == "Replay" || getState() == "ScoreCard") {
			if (Input.GetMouseButton(0)) {
				Debug.Log("Quick Reset");
				CancelInvoke(); // Stops Replays
				Message("ResetCameraSettings");
				if (!CheckPlayerGameOver() && getState() == "Replay") {
					Message("PinsResetFrame");

				}
				ResetFrameHelper();
			}
		}
		if (getState() == "ScoreCardShow") {
			if (Input.GetMouseButton(0)) {
				Debug.Log("Remove Scorecard");
				CancelInvoke();
				PanelMgr.BringIn("Left_Panel");
				MoveMeterIn();
			}
		}
		if (getState() == "Intro") {
			if (Input.GetMouseButton(0)) {
				Debug.Log("Quick Reset");
				CancelInvoke(); // Stops Replays
				Message("ResetCameraSettings");
				ResetPlayerHelper();

			}
		}
		
		// Once every player is done, no more pins are scored.
		if (IsGameOver) {
			return;
		}
		
		// Ball collision Detection
		
		if (getState() == "ResetFrame" || getState() == "ResetPlayer" || getState() == "Ready" || getState() == "Continue") {
			return;
		}
		// Fallback when the settle check is not running: if a camera finished at t = 10, nothing
		// happens until Time.time passes 18, and then the pins are scored.
		if (camTimeComplete >= (Time.time - 8) && camTimeComplete != -1 || detectPinsOnUpdate) {
		} else if (camTimeComplete != -1 && !detectPinsOnUpdate) {
			LastGPinKnockdownCount = PinSetup.pinsKnockedDown();
			LastPinKnockdownCount = LastGPinKnockdownCount;
			String score = PlayerData[CurrentPlayer].SetScore(LastGPinKnockdownCount);

			CheckForAchievements();
			ScoreGoldenPins(score);	
			setState(score);
			camTimeComplete = -1;
			StopBallRollingSound();
		}
		if (!detectPinsOnUpdate)
			return;
		
		// Time.time is scaled, so at the default scale of 2 the 2 s and 4.5 s limits are about 1
		// and 2.25 real seconds.
		if (((PinSetup.AllPinsAsleep() && (timeComplete < (Time.time - 2) && timeComplete != -1)) || (timeComplete < (Time.time - 4.5f) && timeComplete != -1)))
			
		{
			LastGPinKnockdownCount = PinSetup.pinsKnockedDown();
			// Nine pins down on a ball earns this achievement.
			if (LastGPinKnockdownCount == 9)
				AchievementMgr.AwardAchievement("miss_2", 100);
			LastPinKnockdownCount = LastGPinKnockdownCount;
			camTimeComplete = -1;
			
			String score = PlayerData[CurrentPlayer].SetScore(LastGPinKnockdownCount);
			
			CheckForAchievements();
			ScoreGoldenPins(score);
			
			setState(score);

			StopBallRollingSound();
			detectPinsOnUpdate = false;
		}
	}
	
	/// <summary>
	/// Stretches the meter plate to follow SpinBase: depth is (y - 65), so 0 when closed at 65 and
	/// -330 when OpenMeter has moved the base to -265.
	/// </summary>
	public virtual void LateUpdate() {
		if (!SpinBase)
			return;

		Vector3 plateScale = SpinPlate.transform.localScale;
		if (SpinBase.transform.localPosition.y == 65) {
			plateScale.z = 0;
			SpinPlate.transform.localScale = plateScale;

		} else {
			float newPos = (65 - SpinBase.transform.localPosition.y) * -1;
			plateScale.z = newPos;
			SpinPlate.transform.localScale = plateScale;

		}
	}
	
	/// <summary>
	/// Closing the meter first means the spin bar empties before the panel slides to y -185.
	/// </summary>
	public virtual void MoveMeterOut() {
		CloseMeter();
		iTween.MoveTo(SpinPanel, iTween.Hash("islocal", true, "y", -185, "time", .5f, "easetype", "spring"));
	}
	
	public virtual void MoveMeterIn() {
		iTween.MoveTo(SpinPanel, iTween.Hash("islocal", true, "y", -285, "time", 1, "easetype", "spring"));
	}
	
	/// <summary>
	/// The bar particles stop 0.5 s later, while the meter fades out and the base returns to the
	/// closed y of 65.
	/// </summary>
	public virtual void CloseMeter() {
		Invoke("LowerSpinBar", .5f);
		iTween.FadeTo(SpinMeter, iTween.Hash("alpha", 0, "time", .25f, "easetype", "linear" ));
		iTween.MoveTo(SpinBase, iTween.Hash("islocal", true, "y", 65, "time", .5f, "easetype", "spring"));
	}
	
	/// <summary>
	/// Called by Throw; fades the meter in and moves the base to y -265, which LateUpdate turns
	/// into the plate depth.
	/// </summary>
	public virtual void OpenMeter() {
		iTween.FadeTo(SpinMeter, iTween.Hash("alpha", 1, "time", .25f, "easetype", "linear" ));
		iTween.MoveTo(SpinBase, iTween.Hash("islocal", true, "y", -265, "time", 1, "easetype", "spring"));
	}

	public virtual void Main() {}
}
