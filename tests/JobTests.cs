// One test for each job the game offers, played through the host's scenes and commands as a player types them.
// Each asserts on what the player sees (`show`), what the game saves (`prefs`) or what the stand-ins log, and that
// no error was logged.
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class JobTests : IDisposable
{
	/// <summary>
	/// Grows through the three wrappers below and one hand-made append of Game.Pick's output, so
	/// Clean can scan every command's output at the end of a test.
	/// </summary>
	string printed = "";	// all that the commands of this test printed
	readonly StringWriter logged = new StringWriter();	// standard error, where Debug.Log and the stand-ins write
	/// <summary>
	/// Field initializers run before the constructor swaps in the writer, so this holds the stream
	/// that was there before the test and Dispose puts it back.
	/// </summary>
	readonly TextWriter stderr = Console.Error;
	/// <summary>
	/// Rebuilt from the whole buffer on each read, so an assertion sees everything logged since the
	/// test began, not only the last command's lines.
	/// </summary>
	string Log { get { return logged.ToString(); } }

	/// <summary>
	/// xUnit builds a new instance for each test, so each test starts with an empty writer and an
	/// empty printed.
	/// </summary>
	public JobTests() { Console.SetError(logged); }
	public void Dispose() { Console.SetError(stderr); }

	/// <summary>
	/// Each wrapper returns only this call's output for the assertion but keeps a copy in printed,
	/// so Clean also checks output that the test itself ignored.
	/// </summary>
	string Run(params string[] lines) { string o = Game.Run(lines); printed += o; return o; }
	string Then(params string[] lines) { string o = Game.Then(lines); printed += o; return o; }
	string NewGame(string lane = "Barnyard", params string[] names) { string o = Game.NewGame(lane, names); printed += o; return o; }

	// one `pins` + `throw` pair for each roll
	static string[] Rolls(params string[] pins) { return pins.SelectMany(p => new[] { "pins " + p, "throw" }).ToArray(); }

	// a score card as `show` prints it: each frame's total, a space, then its marks: "20 X|37 9/|..."
	static string Card(string shown)
	{
		// Group 1 is a frame's quoted total and group 2 the run of indented Set_n lines under it,
		// whose quoted marks are joined. A frame printed with total "233" and sets "9", "/", "X"
		// becomes "233 9/X", and frames are joined with "|".
		return string.Join("|", Regex.Matches(shown, "ScoreFrame_\\d+ \"(.*)\"((?:\\n +Set_\\d \".*\")+)").Select(f =>
			f.Groups[1].Value + " " + string.Concat(Regex.Matches(f.Groups[2].Value, "\"(.*)\"").Select(m => m.Groups[1].Value))));
	}

	// nothing went wrong: no error logged, no command missed its object or its ball
	void Clean()
	{
		// The logged errors form the failure message, so a failing test shows what went wrong.
		Assert.True(EngineLoop.ErrorCount == 0, string.Join("\n", EngineLoop.Errors));
		// These are substrings the host prints when a command fails or finds no target. Any of
		// them anywhere in printed fails the test.
		foreach (string bad in new[] { "error:", "no object", "no ball ready", "unknown command", "bad command" })
			Assert.DoesNotContain(bad, printed);
	}

	[Fact]
	public void FirstStartSavesDefaultsShowsTheSplashSlideAndAClickGoesToTheMenu()
	{
		// The branding folder sits one level above the test binaries. made records whether this
		// test created it, so cleanup removes only what was added.
		string dir = Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "..", "branding"));
		bool made = !Directory.Exists(dir);
		Directory.CreateDirectory(dir);
		// a PNG header: 8-byte signature, IHDR length and type, width 640, height 480
		byte[] png = { 0x89, (byte)'P', (byte)'N', (byte)'G', 13, 10, 26, 10, 0, 0, 0, 13, (byte)'I', (byte)'H', (byte)'D', (byte)'R', 0, 0, 2, 128, 0, 0, 1, 224, 8, 2, 0, 0, 0 };
		File.WriteAllBytes(Path.Combine(dir, "splash1.png"), png);
		try
		{
			// A second of waiting leaves the splash slide up. Only the click below moves on to the
			// menu.
			Assert.DoesNotContain("scene Main_Menu", Run("wait 1"));
			Assert.Contains("scene Main_Menu", Then("click", "wait 0.1"));
		}
		finally
		{
			// The splash file goes even when an assertion fails, because
			// TheDataFileIsReadIntoPrefs expects a start with no splash files.
			File.Delete(Path.Combine(dir, "splash1.png"));
			if (made) Directory.Delete(dir);
		}
		// prefs prints one "key = value" line per key, with strings in quotes and integers bare.
		// These are the values a first start writes, with two bombs owned and no strikes yet.
		Assert.Equal("FirstStart = \"No\"\nPlayer1Name = \"1UP\"\nPlayer4Ball = \"BowlingBall_23\"\nSOUND = 1\nTUTORIAL = 1\nPowerUpBomb = 2\nstStrikesTotal = 0\n",
			Then("prefs FirstStart Player1Name Player4Ball SOUND TUTORIAL PowerUpBomb stStrikesTotal"));
		Clean();
	}

	[Fact]
	public void TheDataFileIsReadIntoPrefs()
	{
		Assert.Contains("scene Main_Menu", Run("wait 1"));	// splash loading is on, with no splash files
		// The data read at start has already set gameTag. The direct ParseData call below then
		// adds a board line.
		Assert.Equal("gameTag = \"_Free\"\n", Then("prefs gameTag"));
		// blank lines and a closing newline are skipped
		new GameObject("Data").AddComponent<GutterballDataLoader>().ParseData("game:Tag,_Free\n\nboard:Tag,_Lotus\n");
		// "board:Tag,_Lotus" lands under boardTag, just as "game:Tag,_Free" gives gameTag: the
		// section before the colon and the first field make up the key.
		Assert.Equal("boardTag = \"_Lotus\"\n", Then("prefs boardTag"));
		Clean();
	}

	[Fact]
	public void FourPlayersFillTheGameRemovingOneFreesASlotStatsShowAndReadyStartsWithThem()
	{
		Run("wait 1");
		// Slots 1 to 4 each get a player picked for the game and named P1 to P4, which fills the
		// four places.
		foreach (int i in new[] { 1, 2, 3, 4 })
			Then("send Name_Selection" + i + " SelectForGame", "send Menu System EnterName P" + i);
		// Tapping slot 2 again takes player 2 out, so slot 5 offers "ADD PLAYER". The next line
		// picks slot 2 once more, the game is full again and slot 5 goes blank.
		Assert.Contains("Name_Selection5\n  Name \"ADD PLAYER\"", Then("send Name_Selection2 SelectForGame", "show Name_Selection5"));
		Assert.Contains("Name_Selection5\n  Name \"\"", Then("send Name_Selection2 SelectForGame", "show Name_Selection5"));
		Assert.Contains("StatsName \"P3\"\n  StatsText \"Games Played: 0", Then("send Name_Selection3 ShowStats", "show Stats_Panel"));
		// Player 2 rejoined last, so the places hold slots 1, 3, 4, 2: Player2On is 3, Player4On
		// is 2, and the four picks give NumberPlayers 4.
		Assert.Equal("scene Player\nscene Barnyard\nNumberPlayers = 4\nPlayer2On = 3\nPlayer4On = 2\n",
			Then("send Menu System Ready", "wait 1", "prefs NumberPlayers Player2On Player4On"));
		Clean();
	}

	[Fact]
	public void ChoosingALaneSavesItAndShowsItSelectedAndLocked()
	{
		Run("wait 1");
		// The chosen lane's button is in state 3, the other two are in state 2, and LevelName
		// shows the choice.
		Assert.Equal("Lanes\n  Barnyard [state 2]\n  Cosmic [state 3]\n  Lotus [state 2]\n  LevelName \"Cosmic\"\n",
			Then("send Cosmic SelectLevel", "show Lanes"));
		Assert.Equal("SelectedLevel = \"Cosmic\"\n", Then("prefs SelectedLevel"));
		Clean();
	}

	[Fact]
	public void ThePausePanelOpensOnThePlayersBallAndChoosingOneSavesItAndResumes()
	{
		NewGame();
		// Five seconds lets the first ball come up. The player then pauses, picks page 2 and
		// unpauses, which saves that page's ball.
		Then("wait 5", "send LevelController PauseGame", "send Page_2 SelectPage", "send LevelController SelectUnPause");
		Assert.Equal("User_1stLastBall = \"BowlingBall_19\"\n", Then("prefs User_1stLastBall"));
		// After unpausing, the pause background is hidden.
		Assert.StartsWith("MenuBgk (hidden)", Then("show MenuBgk"));
		Assert.Equal("Left_Panel\n  PinIndicatorName \"Alice\"\n  PlayerFrameText \"\"\n  ScoreCardGPText\n  PowerUp_Btn\n", Then("show Left_Panel"));
		// Pausing again opens on the saved ball: only Page_2 is in state 1.
		Assert.Equal("BallSelect_Panel\n  BallName \"BowlingBall_19\"\n  Page_0 [state 0]\n  Page_1 [state 0]\n  Page_2 [state 1]\n  Page_3 [state 0]\n",
			Then("send LevelController PauseGame", "show BallSelect_Panel"));
		// a second game: the page buttons of the first are gone from the list
		Assert.EndsWith("scene Player\nscene Barnyard\n", Then("load CleanUp", "wait 2", "send Name_Selection1 SelectForGame", "send Menu System Ready", "wait 1"));
		// PageInd is static and outlives the scene loads, so every entry left in it after the
		// second start must be true.
		Assert.All(IndSelectPage.PageInd, b => Assert.True(b));
		Clean();
	}

	[Fact]
	public void SettingsToggleAndShowTheirStatesSteeringIsLockedAndUpgradeOpensTheBuyAddress()
	{
		// Music and commentary are switched off and Upsell is tapped from the menu's settings
		// panel. Sound is left alone.
		Run("wait 1", "send Menu Panels BringInImmediate Settings_Panel", "send Settings SetToggleMenu", "send Settings ToggleMusic",
			"send Settings ToggleCommentary", "send Settings Upsell");
		// the free edition took the steering box's collider away: it can't be tapped
		Assert.Equal("CheckBox_Steering can't be tapped\n", Then("send Settings ToggleSteering"));
		// Upsell ends in Application.OpenURL, which the host only logs.
		Assert.Contains("OpenURL (no browser here): http://www.studio.example", Log);
		// "(none)" marks a key that was never written, so steering kept no setting.
		Assert.Equal("MUSIC = 0\nCOMM = 0\nSOUND = 1\nSTEER_1 = (none)\n", Then("prefs MUSIC COMM SOUND STEER_1"));
		// The checkbox states mirror the prefs just read: music and commentary 0, sound 1.
		Assert.Contains("  CheckBox_Music [state 0]\n  CheckBox_Sound [state 1]\n  CheckBox_Commentary [state 0]\n  CheckBox_Tutorial [state 1]\n"
			+ "  CheckBox_Fullscreen [state 0]\n  CheckBox_Replay [state 0]\n  CheckBox_FollowMode [state 0]\n  CheckBox_Steering [state 0]\n  Upgrade_Btn\n",
			Then("show Settings_Panel"));
		// fullscreen on from the menu, then off from the pause menu in a game: the game repositions without error
		Then("send Settings ToggleFullscreen");
		// Pick has no wrapper here, so its output is added to printed by hand for Clean.
		printed += Game.Pick("Alice");
		Then("send Barnyard SelectLevel", "send Menu System Ready", "wait 1", "send LevelController SkipTut", "wait 5", "send LevelController PauseGame",
			"send Options BringInImmediate Settings_Panel", "send Settings SetToggleMenu", "send Settings ToggleFullscreen", "wait 2");
		// The second toggle, from the pause menu during a game, leaves fullscreen off.
		Assert.False(Screen.fullScreen);
		Clean();
	}

	[Fact]
	public void AOnePlayerGameIsScoredSavedAndGoesBackToTheMenu()
	{
		NewGame();
		// Each string lists the pins that fall on one ball, so "10" after nine pins makes a spare.
		// The rolls are a strike, 9 and 1, 7 and a gutter, six strikes, and 9, 1, strike in the
		// tenth.
		Then(Rolls("x", "1,2,3,4,5,6,7,8,9", "10", "1,2,3,4,5,6,7", "-", "x", "x", "x", "x", "x", "x", "1,2,3,4,5,6,7,8,9", "10", "x"));
		// Frame 1 is 10+9+1 = 20 and frame 2 is 20+10+7 = 37. Frame 3 adds 7 for 44, and frames 4
		// to 7 add 30 each (74 to 164). Frame 8 adds 10+10+9 for 193, frame 9 adds 10+9+1 for 213,
		// and the tenth adds 9+1+10 for 233.
		Assert.Equal("20 X|37 9/|44 7-|74 X|104 X|134 X|164 X|193 X|213 X|233 9/X", Card(Then("wait 12", "show Score_Panel")));
		Then("send LevelController FinalGameOver");
		// Eight strikes (frame 1, frames 4 to 9, and the tenth's last ball) and two spares (frames
		// 2 and 10). The high score is the game's 233.
		Assert.Equal("User_1stTotalGamesPlayed = 1\nUser_1stHighScore = 233\nUser_1stStrikesTotal = 8\nUser_1stSparesTotal = 2\n",
			Then("prefs User_1stTotalGamesPlayed User_1stHighScore User_1stStrikesTotal User_1stSparesTotal"));
		// Loading CleanUp and waiting leads back to the main menu.
		Assert.EndsWith("scene Main_Menu\n", Then("load CleanUp", "wait 2"));
		Clean();
	}

	[Fact]
	public void ASplitIsNamedAndCountedAndItsPickUpEarnsTheAchievement()
	{
		NewGame();
		// Every pin but 7 and 10 falls, leaving that split standing.
		Then(Rolls("1,2,3,4,5,6,8,9"));
		Assert.Equal("SplitText \"7-10 Split\"\n", Then("wait 5", "show SplitText"));
		Assert.Contains("PlayAudio SPLIT710", Log);
		// The second ball takes down both pins, a pick-up.
		Then(Rolls("7,10"));
		// Ten seconds lets the frame end before the counts and the achievement are read.
		Assert.Equal("User_1stSplitTotal = 1\nUser_1stSplitPicksTotal = 1\nsplit_goalpost = 1\n", Then("wait 10", "prefs User_1stSplitTotal User_1stSplitPicksTotal split_goalpost"));
		Clean();
	}

	[Fact]
	public void GoldPinsFollowTheStreakAndSpinDoublesAndTriplesThem()
	{
		NewGame();
		// A spin of 0.8 shows a 2x multiplier. The next throw, at 0.95, shows 3x.
		Assert.Contains("GPMultiText \"2x\"", Then("pins x", "throw 0.8", "wait 3", "show SpinBase"));
		Assert.Contains("GPMultiText \"3x\"", Then("pins x", "throw 0.95", "wait 3", "show SpinBase"));
		// 1 gold pin x10 for the strike x2 for the spin, then 2 gold pins (a streak of 1) x10 x3 for the hardest spin
		Assert.Equal("GoldPinTotal (hidden) \"80\"\n", Then("wait 12", "show Score_Panel/GoldPinTotal"));
		Clean();
	}

	[Fact]
	public void AStrikePlaysItsPinSoundCommentaryAndReward()
	{
		NewGame();
		Assert.Equal("Rewards\n  Strike_Reward\n", Then("pins x", "throw", "wait 5", "show Rewards"));
		// Any number before _Pin_SND passes, so this checks only that some pin sound played.
		Assert.Matches("play \\d+_Pin_SND", Log);
		Assert.Contains("PlayAudio STRIKE", Log);
		Then("wait 8");	// past the frame's reset, which stops the frame's sounds
		// Single throws unless exactly one object is tagged Music. Its audio must still be playing
		// after the reset.
		Assert.True(GameObject.FindGameObjectsWithTag("Music").Single().audio.isPlaying, "the music stopped");
		Clean();
	}

	[Fact]
	public void AFirstStrikePopsItsBadgeAndTheMenusAchievementPagesShowItEarned()
	{
		NewGame();
		// The badge pops from the game's first strike.
		Assert.Equal("Badge\n  BadgeText \"First strike\"\n  BadgeIcon\n", Then("pins x", "throw", "wait 5", "show LevelController/Achievements/Badge"));
		// After the game, the menu's achievement panel is opened and moved on one page. That page
		// lists the first-strike and ten-strikes entries.
		string pages = Then("load CleanUp", "wait 2", "send Achievements LaunchAchievements", "send Achievements NextPage", "show Achievements_Panel");
		Assert.Contains("    gb_strike_1\n      Title \"First Strike\"\n      Desc \"You bowled your first strike.\"", pages);
		Assert.Contains("    gb_10_strikes\n      Title \"Ten Strikes\"\n      Desc \"Bowl 10 strikes in all.\"", pages);
		// A middle page shows both page buttons.
		Assert.EndsWith("  PrevPage\n  NextPage\n", pages);
		// 41 achievements, five a page: the ninth page holds the last one
		Assert.EndsWith("  PrevPage\n  NextPage\n", Then(Enumerable.Repeat("send Achievements NextPage", 6).Append("show Achievements_Panel").ToArray()));
		// One NextPage earlier plus six here reach page 8, which still has NextPage. This eighth
		// press reaches page 9, which has only PrevPage.
		Assert.EndsWith("  PrevPage\n", Then("send Achievements NextPage", "show Achievements_Panel"));
		Clean();
	}

	[Fact]
	public void AFinishedGameEntersBothHighScoreTablesHighlightedAndOtherLanesBrowse()
	{
		NewGame("Lotus");
		// Twelve strikes make a 300 game on Lotus.
		Then(Rolls(Enumerable.Repeat("x", 12).ToArray()));
		Then("wait 12", "send LevelController FinalGameOver");
		string allTime = Then("send HighScores SetAllTimeMode", "show HighScores_Panel");
		// The new score ranks first, and its row has a different colour prefix from the row below.
		// The second row holds a table default.
		Assert.Contains("TitleName \"Lotus\"\n  LaneSub \"All-Time\"\n  NameField \"RGBA(1.000, 0.922, 0.016, 1.000)1.   Alice\n     RGBA(1.000, 1.000, 1.000, 1.000)2.   ", allTime);
		// 300 sits above 100, the top default score.
		Assert.Contains("ScoreField \"RGBA(1.000, 0.922, 0.016, 1.000)300\n     RGBA(1.000, 1.000, 1.000, 1.000)100\n", allTime);
		// Today's table holds only Alice's score.
		Assert.Contains("LaneSub \"Today\"\n  NameField \"RGBA(1.000, 0.922, 0.016, 1.000)1.   Alice\n     \"",
			Then("send HighScores SetDailyMode", "show HighScores_Panel"));
		// PrevHighScoreTable moves from Lotus to Cosmic, which has no score today.
		Assert.Contains("TitleName \"Cosmic\"\n  LaneSub \"Today\"\n  NameField \"No scores today.\"", Then("send HighScores PrevHighScoreTable", "show HighScores_Panel"));
		Clean();
	}

	[Fact]
	public void ABombPowerUpBlastsThePinsAndIsUsedUp()
	{
		NewGame();
		// Five seconds lets the first ball come up before the bomb is added.
		Assert.Equal("PowerTextHelp \"Tap to detonate\"\n", Then("wait 5", "send PowerUps AddBombPowerUp", "show PowerTextHelp"));
		Then("throw", "wait 2.7", "click");	// no pins chosen: only the blast knocks any down
		// The second ball is a gutter ball, so the frame counts only the blast.
		Then(Rolls("-"));
		// The first frame's total and its first mark are each a single digit from 1 to 9, and the
		// second mark is a gutter. The blast knocked down some pins, but not all ten.
		Assert.Matches("^[1-9] [1-9]-\\|", Card(Then("wait 12", "show Score_Panel")));
		// PowerUpTap takes one of the two bombs owned since first start (2 to 1) and adds one to
		// the player's stPowerUpsUsed.
		Assert.Equal("PowerUpBomb = 1\nUser_1stPowerUpsUsed = 1\n", Then("prefs PowerUpBomb User_1stPowerUpsUsed"));
		Clean();
	}

	[Fact]
	public void GameCenterIsAskedToAuthenticateTakeTheWinnersScoreAndShowBoards()
	{
		NewGame("Cosmic");
		// A perfect game on Cosmic, so the winner's score is 300.
		Then(Rolls(Enumerable.Repeat("x", 12).ToArray()));
		Then("wait 12", "send GameCenter LaunchLeaderboards");
		Assert.Contains("Game Center not available: cannot authenticate the local player", Log);
		Assert.Contains("Game Center not available: score 300 for board gb_cosmic_Free not sent", Log);
		Assert.Contains("Game Center not available: leaderboards (Week) not shown", Log);
		Clean();
	}

	[Fact]
	public void TellAFriendAlertsAndMailsWithAScreenshot()
	{
		// The short wait lets the screenshot coroutine get past the frame it yields before it
		// logs.
		Run("wait 1", "send TellAFriend TellChoice", "send TellAFriend TellAFriendScreenshot", "wait 0.1");
		Assert.Contains("Alert not shown (no iOS): \"Free Golden Pins\" \"Tell a friend by email or text message to earn Golden Pins!\" [E-mail, Text Msg]", Log);
		Assert.Contains("Mail with screenshot not sent (no iOS): to \"\" subject \"SUBJECT\" body \"BODYAPPURL_Free\"", Log);
		Clean();
	}

	[Fact]
	public void TheBarnyardWaterSplashesAndTheCosmicPortalSparksAndGravitySwitchZoomsThePins()
	{
		NewGame("Barnyard");
		// A strike on Barnyard leaves a splash clone in the scene.
		Assert.Equal("WaterSurface_SplashUP(Clone)\n", Then("pins x", "throw", "wait 5", "show WaterSurface_SplashUP(Clone)"));
		// NewGame restarts the host, so the Cosmic game starts with nothing left over from
		// Barnyard.
		NewGame("Cosmic");
		Assert.Equal("CoreSpark\n", Then("show CoreSpark"));
		Assert.Equal("PortalSpark(Clone)\n", Then("pins x", "throw", "wait 5", "show PortalSpark(Clone)"));
		Assert.Contains("Turn off physics", Log);
		Clean();
	}

	[Fact]
	public void TheMenuFitsTheScreenWidthTheBallsLightShaperAndTheMouseEffectAreInPlaceAndTheGongDrags()
	{
		NewGame("Lotus");
		Then("wait 5");
		// The menu-fitting code logs its measures. A 1024 by 768 screen gives 1024/768 =
		// 1.3333334.
		Assert.Contains("Screen width 1024\nCamera width 1024\nObject width 1\nAspect Ratio 1024 768 1.3333334\n", Log);
		Assert.Contains("Light_1 (UnityEngine.GameObject)\nLight_2 (UnityEngine.GameObject)\n", Log);
		Assert.Equal("BowlingBall\n  Trail\nLightShaper\nMouseEffect(Clone)\n", Then("show BowlingBall", "show LightShaper", "show MouseEffect(Clone)"));
		// the gong follows the pointer (screen right is world -x here), takes the hover colour, and loses it when the pointer leaves
		Material gong = GameObject.Find("Gong").renderer.material;
		string moved = Then("drag Gong 100 0");
		// The colour is read while the pointer still rests on the gong after the drag. Clicking at
		// (10, 10) then moves the pointer off it.
		Color over = gong.color;
		Then("click 10 10");
		// The three values are compared as one array, so a failure shows all of them: the move
		// line, blue while hovered, white after.
		Assert.Equal(new object[] { "Gong moved from (0.0, 200.0, -3700.0) to (-615.7, 200.0, -3700.0)\n", Color.blue, Color.white }, new object[] { moved, over, gong.color });
		Clean();
	}

	[Fact]
	public void TheLevelDataLoaderPrintsItsFileAndTheLoaderFetchesFromTheDataFolder()
	{
		Run("wait 1", "load CleanUp", "wait 2");
		// Each lane's line of the level data file appears in the log as the loader prints it.
		Assert.Contains("Barnyard:Name=Barnyard\nCosmic:Name=Cosmic\nLotus:Name=Lotus\n", Log);
		// The loader looks for Logo_Ball.png under the AssetBundles folder and logs that it can't
		// open it.
		Assert.Contains("Couldn't open file " + Application.dataPath + "/AssetBundles/Logo_Ball.png", Log);
		// Exactly one bundle download starts.
		Assert.Single(Regex.Matches(Log, "Downloading bundle"));
		Clean();
	}
}
