// The scenes and prefabs, built in code: the objects each script of src/ looks up, the fields it reads, placed
// where its messages reach. The lane runs down -z: the ball waits at z 0, the head pin stands at z -3200.
using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// Builds every scene and prefab as plain object trees. It is only called through Register, which
/// must run before the first Application.LoadLevel so that both the scene builders and the prefab
/// factories exist when a scene asks for them.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// Each name becomes a prefab key "BowlingBalls/&lt;name&gt;" built by BallPrefab.
	/// </summary>
	public static readonly string[] Balls = { "BowlingBall_17", "BowlingBall_3", "BowlingBall_19", "BowlingBall_23" };
	/// <summary>
	/// Each entry is registered under "Prefabs/&lt;name&gt;" as an object with only a renderer and
	/// a particle emitter. Load calls in this class ask for "Prefabs/MouseEffect",
	/// "Prefabs/SpinMeterParticle" and "Prefabs/PortalSpark", so those three must stay in this
	/// list.
	/// </summary>
	static readonly string[] Placeholders = { "BombAttachment", "FX_Bomb_Cloud", "FX_Bomb_Flash", "Firework_01", "Firework_02", "Firework_03",
		"WaterSurface_SplashUP", "WaterSurface_SplashRing", "SpinMeterParticle", "PortalSpark", "MouseEffect" };
	/// <summary>
	/// Each name becomes a child of PlayerScene's "Sounds" object. "Rolling_SND" is looked up by
	/// name afterwards, so removing it breaks PlayerScene.
	/// </summary>
	static readonly string[] SoundNames = { "Rolling_SND", "Contact_SND", "Gutter_SND", "1_Pin_SND", "2_Pin_SND", "4_Pin_SND", "6_Pin_SND",
		"10_Pin_SND", "1_GoldPin_SND", "2_GoldPin_SND", "3_GoldPin_SND", "Net_SND", "Bomb_SND", "Perfect_SND", "SpinMeter1_SND",
		"SpinMeter2_SND", "CrowdTrigger_SND", "Cheer_SND" };
	/// <summary>
	/// LanePhysics takes the PinSetup object's z as the head, so this value is where chosen pins
	/// fall. Gutter balls meet the gutter at HeadPinZ + LanePhysics.GutterBeforeHead, which is
	/// -3200 + 1200 = -2000.
	/// </summary>
	public const float HeadPinZ = -3200;

	/// <summary>
	/// Registering the same key twice overwrites the earlier entry, so calling this again just
	/// rebuilds the tables.
	/// </summary>
	public static void Register()
	{
		Scene("Intro", IntroScene);
		Scene("Main_Menu", MenuScene);
		Scene("Player", PlayerScene);
		// The foreach variable is a fresh copy on each pass, so each lambda builds its own lane.
		// Menu toggle indices 0..2 follow the same order.
		foreach (string lane in new[] { "Barnyard", "Cosmic", "Lotus" }) Scene(lane, () => LaneScene(lane));
		Scene("CleanUp", () => { Make<CleanUp>("CleanUp"); Make<Loader>("Loader"); });
		EngineLoop.Prefabs["Prefabs/Badge"] = BadgePrefab;
		// Each key gets its own lambda, so every instantiation calls the factory and gets a new
		// object tree, not a shared one.
		foreach (string ball in Balls) EngineLoop.Prefabs["BowlingBalls/" + ball] = () => BallPrefab(ball);
		foreach (string p in Placeholders) EngineLoop.Prefabs["Prefabs/" + p] = () => Blank(p);
	}

	static void Scene(string name, Action build)
	{
		// The wrapper writes "scene <name>" into HostCommands.Out before building. Do clears Out
		// at the start of each command, so the line appears in the output of the command that
		// loaded the scene.
		EngineLoop.Scenes[name] = () => { HostCommands.Out.Append("scene ").Append(name).Append('\n'); build(); };
	}

	// ---- helpers
	static GameObject Go(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0)
	{
		GameObject g = new GameObject(name);
		// The parent is set before localPosition, so coordinates are relative to the parent. For
		// example, CamStopPlane at local z 400 under PinSetup at z -3200 ends up at world z -2800.
		if (parent) g.transform.parent = parent.transform;
		g.transform.localPosition = new Vector3(x, y, z);
		return g;
	}
	static GameObject Go(string name, GameObject parent, Vector3 p) { return Go(name, parent, p.x, p.y, p.z); }
	static T Add<T>(GameObject g) where T : Component { return g.AddComponent<T>(); }
	static T Make<T>(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0) where T : Component { return Go(name, parent, x, y, z).AddComponent<T>(); }
	/// <summary>
	/// A renderer alone gives the object something to show; Button and Zone build on it by adding a
	/// collider.
	/// </summary>
	static GameObject Visual(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0)
	{
		GameObject g = Go(name, parent, x, y, z);
		Add<Renderer>(g);
		return g;
	}
	static GameObject Button(string name, GameObject parent, float x = 0, float y = 0)
	{
		GameObject g = Visual(name, parent, x, y);
		Add<Collider>(g);
		return g;
	}
	static SpriteText Text(string name, GameObject parent, string text = "")
	{
		SpriteText t = Make<SpriteText>(name, parent);
		t.Text = text;
		return t;
	}
	static UIStateToggleBtn Toggle(string name, GameObject parent, int states = 2)
	{
		UIStateToggleBtn b = Make<UIStateToggleBtn>(name, parent);
		b.stateCount = states;
		return b;
	}
	/// <summary>
	/// LanePhysics treats an object as a zone only when it is active and has an enabled trigger
	/// collider. The zone fires OnTriggerEnter both ways when a ball's z crosses its world z; x and
	/// y are ignored.
	/// </summary>
	static GameObject Zone(string name, GameObject parent, float z)
	{
		GameObject g = Visual(name, parent, 0, 0, z);
		Add<Collider>(g).isTrigger = true;
		return g;
	}
	/// <summary>
	/// The same clip goes to the AudioSource and to TriggerState.sounds. The "Sound" tag marks the
	/// object alongside the other sound objects.
	/// </summary>
	static TriggerState Sound(string name, GameObject parent, float z = 0)
	{
		GameObject g = Go(name, parent, 0, 0, z);
		g.tag = "Sound";
		AudioClip clip = new AudioClip(name, 1);
		Add<AudioSource>(g).clip = clip;
		TriggerState t = Add<TriggerState>(g);
		t.sounds = new[] { clip };
		return t;
	}
	/// <summary>
	/// The cast needs the stored prefab to be a GameObject; each key used here is registered in
	/// Register.
	/// </summary>
	static GameObject Load(string path) { return (GameObject)Resources.Load(path, typeof(GameObject)); }
	/// <summary>
	/// Only direct children are switched off, recursively. The parent stays active, so Find still
	/// reaches it first and Show prints its subtree with the hidden children.
	/// </summary>
	static void HideChildren(GameObject g) { foreach (Transform t in g.transform) t.gameObject.SetActiveRecursively(false); }

	// ---- prefabs
	static GameObject Blank(string name)
	{
		GameObject g = Visual(name);
		Add<ParticleEmitter>(g);
		return g;
	}

	static GameObject BadgePrefab()
	{
		GameObject g = Go("Badge");
		Badge b = Add<Badge>(g);
		b.Title = Text("Title", g);
		b.Desc = Text("Desc", g);
		b.Bar = Visual("Bar", g);
		b.Icon = Visual("Icon", g);
		return g;
	}

	static GameObject BallPrefab(string name)
	{
		GameObject b = Visual(name);
		b.transform.localScale = Vector3.one * 30;
		Add<Collider>(b);
		// The ball starts kinematic. HostCommands.Ready reports a ball ready to throw only while
		// it is kinematic, and LanePhysics moves only non-kinematic balls with a velocity.
		Add<Rigidbody>(b).isKinematic = true;
		Add<ConstantForce>(b);
		BallController bc = Add<BallController>(b);
		bc.SteeringArrow = Visual("SteeringArrow", b, 0, 1, 0);
		// Inactive from the start, so the steering arrow does not show until a script switches it
		// on.
		bc.SteeringArrow.active = false;
		Add<ChangeCubemap>(b);
		GameObject trail = Go("Trail", b);
		Add<ParticleEmitter>(trail);
		Add<TrailRenderer>(trail);
		Add<TimedTrailRenderer>(trail);
		Add<ParticleScaler>(trail);
		Add<BallExtras>(b).ExtraObjects = new[] { trail };
		FollowMouse f = Add<FollowMouse>(b);
		f.EnableOnMouseClick = true;
		f.RestrictY = f.RestrictZ = true;
		f.DefaultDist = 400;
		Make<LightShaper>("LightShaper", b, 0, 0.5f, 0);
		return b;
	}

	// ---- Intro: first-start defaults, the data file, splash slides from branding/ beside the data folder
	static void IntroScene()
	{
		GameObject g = Go("Intro");
		GameObject scale = Go("SplashScale");
		Intro intro = Add<Intro>(g);
		intro.ScaleObject = scale;
		intro.SplashObject = Visual("Splash", scale);
		intro.LoadSplashTextures = true;
		// Application.dataPath is set by HostCommands.Start before "Intro" loads, so this path
		// points at Resources/GutterballData.txt under the program's base directory.
		Add<GutterballDataLoader>(g).DataLocation = Application.dataPath + "/Resources/GutterballData.txt";
	}

	// ---- shared by the menu and the game: achievements, local high scores, settings (component on owner, view in a panel)
	static Achievements AchievementsFor(GameObject owner, UIPanelManager mgr, Camera cam)
	{
		// With owner null (the menu), the component sits at the scene root. The badge object is
		// its child, while the paged view goes under the panel manager's object, so the two can be
		// shown and hidden separately.
		Achievements a = Make<Achievements>("Achievements", owner);
		a.Badge = Go("Badge", a.gameObject, 0, 150, 0);
		a.BadgeText = Text("BadgeText", a.Badge);
		a.BadgeIcon = Visual("BadgeIcon", a.Badge);
		GameObject p = Go("Achievements_Panel", mgr.gameObject);
		a.AchievementWindow = Go("AchievementWindow", p, 125, 100, 400);
		a.PrevButton = Button("PrevPage", p, -250);
		a.NextButton = Button("NextPage", p, 250);
		a.GUIParent = mgr;
		a.GUI_Cam = cam;
		return a;
	}

	static LocalHighscore HighScoresFor(GameObject owner, GameObject mgr)
	{
		LocalHighscore h = Make<LocalHighscore>("HighScores", owner);
		GameObject p = Go("HighScores_Panel", mgr);
		h.TitleName = Text("TitleName", p);
		h.LaneSub = Text("LaneSub", p);
		h.NameField = Text("NameField", p);
		h.ScoreField = Text("ScoreField", p);
		h.PrevBtn = Button("PrevTable", p, -250);
		h.NextBtn = Button("NextTable", p, 250);
		return h;
	}

	static ToggleSettings SettingsFor(GameObject owner, GameObject mgr, LevelController lc)
	{
		ToggleSettings s = Make<ToggleSettings>("Settings", owner);
		GameObject p = Go("Settings_Panel", mgr);
		s.SettingsGroup = p;
		s.LevelControl = lc;
		Func<string, string, UIStateToggleBtn> box = (name, method) =>
		{
			UIStateToggleBtn b = Toggle(name, p);
			b.scriptWithMethodToInvoke = s;
			b.methodToInvoke = method;
			return b;
		};
		s.CheckBox_Music = box("CheckBox_Music", "ToggleMusic");
		s.CheckBox_Sound = box("CheckBox_Sound", "ToggleSound");
		s.CheckBox_Commentary = box("CheckBox_Commentary", "ToggleCommentary");
		s.CheckBox_Tutorial = box("CheckBox_Tutorial", "ToggleTut");
		s.CheckBox_Fullscreen = box("CheckBox_Fullscreen", "ToggleFullscreen");
		s.CheckBox_Replay = box("CheckBox_Replay", "ToggleReplay");
		s.CheckBox_FollowMode = box("CheckBox_FollowMode", "ToggleFollowMode");
		s.CheckBox_Steering = box("CheckBox_Steering", "ToggleSteering");
		s.UpgradeBtn = Button("Upgrade_Btn", p);
		return s;
	}

	// ---- Main_Menu: players, lanes, Ready, stats, name entry, settings, achievements, high scores, Game Center, tell a friend
	static void MenuScene()
	{
		// The MainCamera tag makes this the camera that Camera.main returns, which
		// HostCommands.Drag uses to turn world positions into screen points.
		GameObject camObj = Go("Main Camera", null, 0, 0, -500);
		camObj.tag = "MainCamera";
		Camera cam = Add<Camera>(camObj);
		PositionElements bg = Make<PositionElements>("Background");
		bg.ScaleToWidthOfScreen = true;
		bg.renderCamera = cam;
		Main_Menu menu = Make<Main_Menu>("Menu System");
		GameObject players = Go("Players");
		for (int i = 1; i <= 10; i++)
		{
			// Slots run from y 180 (i = 1) down to y -180 (i = 10), 40 apart. Each slot has a
			// collider, so it can be clicked.
			GameObject s = Button("Name_Selection" + i, players, -200, 220 - 40 * i);
			NameSelect n = Add<NameSelect>(s);
			n.Name = Text("Name", s);
			n.Score = Text("Score", s);
			n.CheckBox = Toggle("CheckBox", s);
			n.Menu = menu;
		}
		GameObject lanes = Go("Lanes");
		string[] levels = { "Barnyard", "Cosmic", "Lotus" };
		// Each lane toggle has four states. LevelIndex follows the array order, so index 1 is
		// "Cosmic", matching the lane scenes that Register adds.
		for (int i = 0; i < levels.Length; i++) Add<IndSelectLevel>(Toggle(levels[i], lanes, 4).gameObject).LevelIndex = i;
		menu.LevelLabel = Text("LevelName", lanes);
		menu.ReadyBtn = Button("Ready_Btn", null, 300, -250);
		menu.StatsPanel = Go("Stats_Panel");
		menu.StatsName = Text("StatsName", menu.StatsPanel);
		menu.StatsText = Text("StatsText", menu.StatsPanel);
		menu.NameEntryPanel = Go("NameEntry_Panel");
		GameObject panels = Go("Menu Panels");
		UIPanelManager mgr = Add<UIPanelManager>(panels);
		AchievementsFor(null, mgr, cam);
		HighScoresFor(null, panels);
		SettingsFor(null, panels, null);
		// This runs after all three builders, so the achievements, high-score and settings panels
		// all start hidden. Panels added after this line would start visible.
		HideChildren(panels);
		Make<High_Scores>("GameCenter").AuthenticatePlayerOnStart = true;
		Make<Etcetera>("TellAFriend");
		Make<DeletePlayer>("DeletePlayer");
		Make<LevelDataLoader>("LevelData").DataLocation = Application.dataPath + "/Resources/Levels.txt";
	}

	// ---- Player: LevelController and everything that must hear its broadcasts under it
	static GameObject Card(string name, GameObject parent)
	{
		GameObject c = Go(name, parent);
		for (int i = 1; i <= 10; i++)
		{
			// Each frame text holds two set texts, and the tenth gets a third, giving paths such
			// as "Score_Panel/ScoreFrame_10/Set_3" for the show command.
			GameObject f = Text("ScoreFrame_" + i, c).gameObject;
			Text("Set_1", f);
			Text("Set_2", f);
			if (i == 10) Text("Set_3", f);
		}
		Text("ScoreCardName", c);
		Text("GoldPinTotal", c);
		return c;
	}

	static void CamPath(GameObject root, string name, Vector3 from, Vector3 to)
	{
		// Only the "_Cam" child gets the path and look components. Point1 and Point2 are its
		// children, so the path is given in its local space. LookAt sits at the head pin's z.
		GameObject mgr = Go(name, root);
		Add<CamController>(mgr);
		GameObject pos = Go(name + "_Cam", mgr);
		CamPathPosition p = Add<CamPathPosition>(pos);
		Add<CamLookPosition>(pos);
		p.Positions = new[] { Go("Point1", pos, from).transform, Go("Point2", pos, to).transform };
		Go("LookAt", pos, 0, 0, HeadPinZ);
	}

	static GameObject Reward(string name, GameObject parent)
	{
		GameObject g = Visual(name, parent);
		Add<Animation>(g).clip = new AnimationClip(name, 2);
		return g;
	}

	static void PlayerScene()
	{
		// HostCommands.Level finds the controller by this exact name, so renaming the root stops
		// Ready and Throw from seeing a ball.
		GameObject root = Go("LevelController");
		LevelController lc = Add<LevelController>(root);
		// Yawed 180° to look down -z toward the pins and pitched 10° down. The Intro, EndGame and
		// Transition paths all end at this same point, (0, 120, 400).
		GameObject camObj = Go("Main Camera", root, 0, 120, 400);
		camObj.tag = "MainCamera";
		camObj.transform.rotation = Quaternion.Euler(10, 180, 0);
		Add<Camera>(camObj).farClipPlane = 5000;	// past the lane's end
		Add<SmoothFollowLocked>(camObj);
		GameObject gui = Go("GUI Camera", root);
		Camera guiCam = Add<Camera>(gui);
		Add<CameraMouseScreen>(gui).OnMouseDownRef = Load("Prefabs/MouseEffect");
		Add<Camera_UI>(gui);
		// Placed 200 units before the head pin, at z -3000.
		Make<Camera>("Pin_CloseUpCam", root, 0, 60, HeadPinZ + 200);
		Add<Pin_UI>(Visual("PinView", root));
		PlayerController player = Make<PlayerController>("Player", root);
		player.LevelControl = lc;
		lc.Player = player;
		Make<CommentatorMgr>("Commentators", root).CommentatorsRef = new[] { "Announcer" };
		// Intro starts above and behind the pins at (0, 400, -3400) and ends at the main camera's
		// position.
		CamPath(root, "Intro", new Vector3(0, 400, HeadPinZ - 200), new Vector3(0, 120, 400));
		CamPath(root, "Replay1", new Vector3(300, 100, -1000), new Vector3(100, 60, HeadPinZ + 100));
		CamPath(root, "Replay2", new Vector3(0, 50, HeadPinZ + 400), new Vector3(0, 80, HeadPinZ + 100));
		CamPath(root, "EndGame", new Vector3(0, 200, 600), new Vector3(0, 120, 400));
		CamPath(root, "Transition", new Vector3(0, 200, HeadPinZ + 400), new Vector3(0, 120, 400));

		GameObject sounds = Go("Sounds", root);
		foreach (string n in SoundNames) Sound(n, sounds);
		TriggerState music = Sound("Music", null);	// at the scene's root: the frame's StopAllSounds reaches only LevelController's children
		music.tag = "Music";
		music.audio.loop = true;
		// This lookup relies on the SoundNames loop above having already created the child.
		lc.Rolling_SND = sounds.transform.Find("Rolling_SND").GetComponent<TriggerState>();

		GameObject rewards = Go("Rewards", root);
		lc.StrikeRewards = new[] { Reward("Strike_Reward", rewards) };
		lc.SpareRewards = new[] { Reward("Spare_Reward", rewards) };
		lc.SplitRewards = new[] { Reward("Split_Reward", rewards) };
		lc.TurkeyRewards = new[] { Reward("Turkey_Reward", rewards) };
		lc.RewardMaterial = new Material((Shader)null);
		lc.SplitType = Text("SplitText", root);
		lc.SplitType.renderer.enabled = false;

		// SpinBase sits 65 above a panel at y -285, so it is at y -220 relative to the root.
		GameObject spin = Go("SpinPanel", root, 0, -285, 0);
		lc.SpinPanel = spin;
		lc.SpinBase = Go("SpinBase", spin, 0, 65, 0);
		lc.SpinPlate = Go("SpinPlate", lc.SpinBase);
		lc.SpinBar = Go("SpinBar", lc.SpinBase);
		lc.SpinMeter = Visual("SpinMeter", lc.SpinBase);
		lc.GPSpinBar = Visual("GPSpinBar", lc.SpinBase);
		lc.GPMultiText = Text("GPMultiText", lc.SpinBase, "1x");
		lc.GPFrameText = Text("GPFrameText", lc.SpinBase, "0");
		lc.SpinMeterParticleBar = Make<ParticleEmitter>("SpinMeterParticleBar", lc.SpinBase);
		lc.SpinMeterParticleBar2 = Make<ParticleEmitter>("SpinMeterParticleBar2", lc.SpinBase);
		lc.SpinMeterParticle = Load("Prefabs/SpinMeterParticle");
		lc.SpinMeterStartColor = Color.yellow;
		lc.SpinMeterEndColor = Color.red;

		GameObject pans = Go("Panels", root);
		UIPanelManager pm = Add<UIPanelManager>(pans);
		LeftPanel left = Add<LeftPanel>(pans);
		lc.PanelMgr = pm;
		lc.PinDisplay = left;
		left.PanelMgr = pm;
		left.LevelControl = lc;
		GameObject lp = Go("Left_Panel", pans);
		left.PinIndicatorName = Make<DynamicFontSizeSpriteText>("PinIndicatorName", lp);
		lc.PlayerFrameText = Text("PlayerFrameText", lp);
		lc.ScoreCardGPText = Go("ScoreCardGPText", lp);
		GameObject powerBtn = Button("PowerUp_Btn", lp, -400, -200);
		lc.ScorePanel = Card("Score_Panel", pans);
		// Card creates "GoldPinTotal" last, and this Find depends on that child existing.
		lc.GPTotalText = lc.ScorePanel.transform.Find("GoldPinTotal").GetComponent<SpriteText>();
		Go("Replay_Panel", pans);
		GameObject pre = Go("PreGameOver_Panel", pans);
		lc.EndGameName = Make<DynamicFontSizeSpriteText>("EndGameName", pre);
		lc.EndGameScore = Text("EndGameScore", pre);
		lc.EndGameGPins = Text("EndGameGPins", pre);
		lc.EndGameStrikes = Text("EndGameStrikes", pre);
		lc.EndGameSpares = Text("EndGameSpares", pre);
		lc.DisplayBallParent = Go("DisplayBall", pre);
		GameObject over = Go("GameOver_Panel", pans);
		lc.EndScoreCards = Enumerable.Range(1, 4).Select(i => Card("Player" + i + "_Scorecard", over)).ToArray();
		lc.EndTotalGoldPinsInfoText = Text("EndTotalGoldPinsInfo", over);
		lc.EndPromptInfo = Text("EndPromptInfo", over);
		lc.AchievementBtn = Button("Achievements_Btn", over, -74);
		lc.HighScoreBtn = Button("HighScores_Btn", over, 74);
		lc.GameCenterBtn = Button("GameCenter_Btn", over, 148);
		lc.InviteBtn = Button("Invite_Btn", over, -148);
		Go("Options_Panel", pans);
		Go("Confirm_Tutorial", pans);
		// Panels is a snapshot of the children that exist at this point: Left_Panel, Score_Panel,
		// Replay_Panel, PreGameOver_Panel, GameOver_Panel, Options_Panel and Confirm_Tutorial. Any
		// panel added to pans later is left out.
		lc.Panels = pans.transform.Cast<Transform>().Select(t => t.gameObject).ToArray();

		// the pause menu: option tabs and the options panel manager
		GameObject menu = Go("MenuBgk", root);
		lc.MenuBgk = menu;
		lc.HighLightButton = Visual("HighLight", menu);
		// The tabs sit at x -150, -50, 50 and 150.
		lc.OptionsButtons = Enumerable.Range(1, 4).Select(i => Button("Options_Btn" + i, menu, -250 + 100 * i, 200)).ToArray();
		lc.GoldpinTotal = Text("GoldpinTotal", menu);
		GameObject opts = Go("Options", menu);
		UIPanelManager om = Add<UIPanelManager>(opts);
		lc.OptionsPanelMgr = om;
		GameObject bs = Go("BallSelect_Panel", opts);
		BallSelection sel = Add<BallSelection>(bs);
		lc.BallSelectionMgr = sel;
		sel.BallName = Text("BallName", bs);
		// Reads sel.Balls right after AddComponent, so the number of page toggles comes from
		// whatever that component holds when it is created.
		for (int i = 0; i < sel.Balls.Length; i++) Add<IndSelectPage>(Toggle("Page_" + i, bs).gameObject).PageIndex = i;
		GameObject shop = Go("PowerUp_Panel", opts);
		// The manager lives directly under the root, while its shop counters sit in PowerUp_Panel
		// under the options manager. PanelMgr is the options manager, not the main one.
		PowerBallMgr pu = Make<PowerBallMgr>("PowerUps", root);
		Add<AudioSource>(pu.gameObject);
		lc.PowerUpMgr = pu;
		pu.Player = player;
		pu.LevelControl = lc;
		pu.PanelMgr = om;
		pu.GoldpinTotal = lc.GoldpinTotal;
		pu.PowerBtn = powerBtn;
		pu.BombCounter = Text("BombCounter", shop);
		pu.SplitCounter = Text("SplitCounter", shop);
		pu.SteerCounter = Text("SteerCounter", shop);
		pu.PowerUpPriceText = new[] { Text("Price_Bomb", shop), Text("Price_Split", shop), Text("Price_Steer", shop) };
		lc.GPBtn = Button("BuyGP_Btn", shop);
		pu.PowerUpPanel = Go("PowerUpPanel", pu.gameObject);
		pu.GameBombCounter = Text("GameBombCounter", pu.PowerUpPanel);
		pu.GameSplitCounter = Text("GameSplitCounter", pu.PowerUpPanel);
		pu.GameSteerCounter = Text("GameSteerCounter", pu.PowerUpPanel);
		pu.PowerTextHelp = Text("PowerTextHelp", pu.gameObject);
		// Settings, achievements and high scores reuse the menu builders, but their panels go
		// under the pause menu's options manager, and here the settings get the LevelController.
		SettingsFor(root, opts, lc);
		lc.AchievementMgr = AchievementsFor(root, om, guiCam);
		lc.LocalHighScoreRef = HighScoresFor(root, opts);
		Go("Confirm_Upgrade", opts);
		Go("Confirm_NoGP", opts);
		lc.HighScoresMgr = Make<High_Scores>("GameCenter", root);
	}

	// ---- a lane, loaded additively by LevelController: LevelSettings (with the lane's script), PinSetup, pins, lights, zones
	static void LaneScene(string name)
	{
		GameObject ls = Go("LevelSettings");
		LevelSettings set = Add<LevelSettings>(ls);
		// For example, "Barnyard" gives "gb_barnyard".
		set.GameCenterID = "gb_" + name.ToLower();
		set.Commentators = new[] { "Announcer" };
		// The lane visual sits at the middle of the lane, z -1600.
		set.ReflectionsLanes = new[] { Add<MirrorReflection>(Visual("Lane", ls, 0, 0, HeadPinZ / 2)) };
		// LanePhysics finds the gutter by this name and ignores its position. Its collider is not
		// a trigger, so it never acts as a zone.
		Add<Collider>(Go("gutter", ls, 120, -10, HeadPinZ / 2));
		// A trigger 600 units down the lane, so a thrown ball sends OnTriggerEnter to this sound
		// object early in the roll.
		Add<Collider>(Sound("Crowd_Rolling", ls, -600).gameObject).isTrigger = true;
		// Ball crossings run in order of distance from the ball's earlier z, so this zone at -3100
		// comes before the head pin at -3200.
		Zone("StopRollingSound", ls, HeadPinZ + 100);

		// A root object at the head pin's z. LanePhysics takes the first PinController it finds as
		// the head.
		GameObject ps = Go("PinSetup", null, 0, 0, HeadPinZ);
		PinController pc = Add<PinController>(ps);
		pc.PinSpacing = 5;
		// The children are relative to z -3200: CamStopPlane lands at -2800, before the head, and
		// BallStopPlane at -3400, past it.
		Zone("CamStopPlane", ps, 400);
		Zone("BallStopPlane", ps, -200);
		pc.Pin = Visual("Pin", ps);
		for (int i = 1; i <= 10; i++)
		{
			// Pins stay at the root and are numbered 1..10 by name. LanePhysics parses the number
			// after "Pin_" to match the "pins" command, and finds pins by the "Pins" tag and a
			// rigidbody.
			GameObject pin = Go("Pin_" + i, null, 0, 0, HeadPinZ);
			pin.tag = "Pins";
			Add<Rigidbody>(pin);
			// The pin collider is not a trigger, so pins never count as zones. Without a
			// Rigidbody, a pin would be skipped by LanePhysics entirely.
			Add<Collider>(pin);
			Visual("GPin", pin);
			Visual("Pin", pin);
		}
		GameObject lights = Go("RealTimeLights");
		Make<Light>("Light_1", lights, -200, 300, -800);
		Make<Light>("Light_2", lights, 200, 300, HeadPinZ + 400);

		if (name == "Barnyard")
		{
			BarnyardLevel b = Add<BarnyardLevel>(ls);
			b.ParticleSplash = Make<ParticleEmitter>("ParticleSplash", ls).gameObject;
			b.ParticleSplash2 = Make<ParticleEmitter>("ParticleSplash2", ls).gameObject;
			PositionConstraint splash = Add<PositionConstraint>(b.ParticleSplash2);
			splash.DestroyOnUnparent = splash.HideOnUnparent = false;
			b.BallDustEmit = Make<ParticleEmitter>("BallDust", ls);
			b.BallDust = Add<PositionConstraint>(b.BallDustEmit.gameObject);
			b.BallDust.DestroyOnUnparent = false;
			GameObject monster = Visual("Monster", ls, 400, 100, HeadPinZ - 200);
			b.Monster = Add<PackedSprite>(monster);
			Add<Billboard>(monster);
			b.Sheeps = new[] { Add<Sheep>(Visual("Sheep_1", ls, -300, 0, -1500)), Add<Sheep>(Visual("Sheep_2", ls, 300, 0, -1800)) };
			// The water zone lies at -3500, past the head pin, so a ball fires it after the pins
			// fall.
			Add<BarnyardWater>(Zone("Water", ls, HeadPinZ - 300));
		}
		else if (name == "Cosmic")
		{
			CosmicLevel c = Add<CosmicLevel>(ls);
			c.Blackhole = Visual("Blackhole", ls, 0, 300, -4000);
			// Two orbits at (0, 200, -2000), with the asteroids offset 400 and 600 along x.
			// AstScaleSpeeds has one entry per asteroid.
			c.Asteroids = Enumerable.Range(1, 2).Select(i => Visual("Asteroid_" + i, Go("AsteroidOrbit_" + i, ls, 0, 200, -2000), 200 + 200 * i, 0, 0)).ToArray();
			c.AstScaleSpeeds = new[] { 1f, 0.5f };
			c.Alien = Visual("Alien", ls);
			// The portal zone is at -3500, past the head pin and BallStopPlane.
			GameObject portal = Zone("Portal", ls, HeadPinZ - 300);
			Add<CosmicPortal>(portal).Spark = Load("Prefabs/PortalSpark");
			Add<ColorUpd>(portal);
			GameObject spark = Visual("CoreSpark", ls, 0, 50, HeadPinZ - 100);
			Add<AlphaFlicker>(spark);
			spark.active = false;	// GravitySwitch turns it on
			// Made at the scene root, not under LevelSettings. It gets the PinSetup controller and
			// the spark it switches on.
			GravitySwitch gravity = Make<GravitySwitch>("GravitySwitch");
			gravity.PinSetup = pc;
			gravity.CoreSpark = spark;
		}
		else
		{
			LotusLevel l = Add<LotusLevel>(ls);
			l.LeftDoor = Visual("LeftDoor", ls, -150, 0, HeadPinZ - 300);
			l.RightDoor = Visual("RightDoor", ls, 150, 0, HeadPinZ - 300);
			l.GongSound = Go("Gong_SND", ls);
			l.GongSound.tag = "Sound";
			Add<AudioSource>(l.GongSound).clip = new AudioClip("Gong_SND", 2);
			// The gong sits 500 past the head pin, and the scale flattens it along z.
			l.Gong = Visual("Gong", ls, 0, 200, HeadPinZ - 500);
			l.Gong.renderer.sharedMaterial = new Material((Shader)null);
			// DragTransform and a collider make the gong a target for the drag command, which
			// presses on its screen position.
			Add<DragTransform>(l.Gong);
			Add<Collider>(l.Gong);
			l.Gong.transform.localScale = new Vector3(100, 100, 10);
			Add<FlickerColor>(Visual("Lanterns", ls, 0, 300, -1500)).RandomColors = new[] { Color.red, Color.yellow };
		}
	}
}
