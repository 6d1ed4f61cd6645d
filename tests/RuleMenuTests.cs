// Menu rules: picking players (NameSelect / Main_Menu), the free edition's steering lock (ToggleSettings), local high
// score tables (LocalHighscore) and achievements (Achievements).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static RuleGame;

/// <summary>
/// Each test starts the host afresh with Menu, then drives the menu's objects through commands or
/// direct calls. Results are read from prefs and components.
/// </summary>
public class RuleMenuTests
{
	static GameObject Slot(int n) { return HostCommands.Find("Name_Selection" + n); }
	/// <summary>
	/// The state of slot n's checkbox: 1 once picked for the game, 0 when not.
	/// </summary>
	static int Checked(int n) { return Slot(n).GetComponent<NameSelect>().CheckBox.StateNum; }
	/// <summary>
	/// Player1On to Player4On hold the slot number in each place, and 0 marks an empty place.
	/// </summary>
	static object[] Picks() { return Enumerable.Range(1, 4).Select(i => Pref("Player" + i + "On")).ToArray(); }

	[Fact]
	public void AFifthPickIsRefusedRemovingOneFreesAPlaceAndReadyPacksThePicks()
	{
		Menu();
		// a blank name (player 3) is saved as "Player <id>"
		for (int i = 1; i <= 5; i++) Run("send Name_Selection" + i + " ShowStats", "send Menu System EnterName " + (i == 3 ? "\"\"" : "P" + i));
		Assert.Equal(new object[] { "P2", "Player 3" }, new[] { Pref("User_2stName"), Pref("User_3stName") });
		for (int i = 1; i <= 4; i++) Run("send Name_Selection" + i + " SelectForGame");
		// Places fill in the order the slots were tapped.
		Assert.Equal(new object[] { 1, 2, 3, 4 }, Picks());
		// the game is full: slot 5 greyed out, and picking it anyway is undone
		Assert.False(Slot(5).collider.enabled);
		Run("send Name_Selection5 SelectForGame");
		// The refused pick leaves slot 5's box at 0 and the places unchanged.
		Assert.Equal(0, Checked(5));
		Assert.Equal(new object[] { 1, 2, 3, 4 }, Picks());
		// removing player 2 moves 3 and 4 up and frees the fourth place for player 5
		Run("send Name_Selection2 SelectForGame");
		// Removing a player moves the later ones up a place, so the fourth place drops to 0.
		Assert.Equal(new object[] { 1, 3, 4, 0 }, Picks());
		Assert.True(Slot(5).collider.enabled);
		// Slot 5 shows its player's name again once it can be picked.
		Assert.Equal("P5", Slot(5).GetComponent<NameSelect>().Name.Text);
		Run("send Name_Selection5 SelectForGame");
		Assert.Equal(1, Checked(5));
		Assert.Equal(new object[] { 1, 3, 4, 5 }, Picks());
		// Ready keeps the order of the places and counts four players.
		Assert.Contains("scene Player", Run("send Menu System Ready", "wait 1"));
		Assert.Equal(4, Pref("NumberPlayers"));
		Assert.Equal(new object[] { 1, 3, 4, 5 }, Picks());
		NoErrors();
	}

	[Fact]
	public void TheFreeEditionKeepsSteeringOffAndLockedWithTheUpgradeButtonShown()
	{
		Menu();
		Run("send Name_Selection1 ShowStats", "send Menu System EnterName Ann");
		// Steering is switched on before the panel opens, so the free edition has to override a
		// saved setting.
		PlayerPrefs.SetInt("STEER_1", 1);
		Assert.Equal("_Free", Pref("gameTag"));
		UIStateToggleBtn steer = HostCommands.Find("CheckBox_Steering").GetComponent<UIStateToggleBtn>();
		steer.ToggleState();   // ticked
		Run("send Settings SetToggleMenu", "wait 0.02");
		// The free edition resets the box to 0 and drops its collider. A Unity object tests false
		// when null or destroyed.
		Assert.Equal(0, steer.StateNum);
		Assert.False(steer.collider);
		Assert.True(HostCommands.Find("Upgrade_Btn").active);
		// a full edition shows the player's setting and drops the upgrade button
		PlayerPrefs.SetString("gameTag", "");
		Run("send Settings SetToggleMenu", "wait 0.02");
		// The saved 1 now shows, and Find gives null for the upgrade button.
		Assert.Equal(1, steer.StateNum);
		Assert.Null(HostCommands.Find("Upgrade_Btn"));
		NoErrors();
	}

	static LocalHighscore Scores { get { return HostCommands.Find("HighScores").GetComponent<LocalHighscore>(); } }
	/// <summary>
	/// Keys read as position, field, then table: "3ScoreNameBarnyardA" is the fourth name of the
	/// Barnyard A table.
	/// </summary>
	static object[] Table(string t, string what) { return Enumerable.Range(0, 10).Select(i => Pref(i + what + t)).ToArray(); }

	[Fact]
	public void ASubmittedScoreTakesItsPlaceAndPushesTheLowerOnesDown()
	{
		Menu();
		object[] names = Table("BarnyardA", "ScoreName");
		Assert.Equal(new object[] { 100, 90, 80, 70, 60, 50, 40, 30, 20, 10 }, Table("BarnyardA", "Score"));
		// 75 is below 80 at index 2 and above 70 at index 3, so it goes to index 3. Scores 70 to
		// 20 move down one and 10 drops off.
		Assert.Equal(3, Scores.SubmitScore("Zed", 75, "BarnyardA"));
		Assert.Equal(new object[] { 100, 90, 80, 75, 70, 60, 50, 40, 30, 20 }, Table("BarnyardA", "Score"));
		Assert.Equal(names.Take(3).Append("Zed").Concat(names.Skip(3).Take(6)), Table("BarnyardA", "ScoreName"));
		// an equal score goes below the one already there; a score below the table is not placed
		Assert.Equal(2, Scores.SubmitScore("Tie", 90, "BarnyardA"));
		// 19 is below the lowest score, 20, so it gets no place.
		Assert.Equal(-1, Scores.SubmitScore("Low", 19, "BarnyardA"));
		Assert.Equal(new object[] { 100, 90, 90, 80, 75, 70, 60, 50, 40, 30 }, Table("BarnyardA", "Score"));
		// today's table: a fifth score pushes the four others down
		foreach (int s in new[] { 50, 40, 30, 20 }) Scores.SubmitScore("D" + s, s, "CosmicD");
		// 60 beats the four scores already there, so it returns 0 and pushes each down a place.
		Assert.Equal(0, Scores.SubmitScore("D60", 60, "CosmicD"));
		Assert.Equal(new object[] { "D60", "D50", "D40", "D30", "D20" }, Table("CosmicD", "ScoreName").Take(5));
		NoErrors();
	}

	[Fact]
	public void TodaysTableIsClearedOnANewDayOnly()
	{
		Menu();
		foreach (int s in new[] { 120, 110, 100, 90, 80 }) Scores.SubmitScore("Ann", s, "LotusD");
		Scores.SubmitScore("Ann", 120, "LotusA");
		// Reloading the menu on the same day keeps today's table.
		Run("load Main_Menu");
		Assert.Equal("Ann", Pref("0ScoreNameLotusD"));
		// DayOfYear % 366 + 1 always differs from today: 45 gives 46, and 366 gives 1.
		PlayerPrefs.SetInt("CurrentDay", DateTime.Now.DayOfYear % 366 + 1);
		Run("load Main_Menu", "send HighScores SetCurrentTable Lotus", "send HighScores SetDailyMode");
		// The new day emptied today's table, and its panel says so.
		Assert.Equal(Enumerable.Repeat((object)0, 10), Table("LotusD", "Score"));
		Assert.Equal("No scores today.", Text("NameField"));
		// The all-time table keeps its entries, and CurrentDay is saved as today.
		Assert.Equal("Ann", Pref("0ScoreNameLotusA"));
		Assert.Equal(DateTime.Now.DayOfYear, Pref("CurrentDay"));
		NoErrors();
	}

	static Achievements Badges { get { return HostCommands.Find("Achievements").GetComponent<Achievements>(); } }
	/// <summary>
	/// Counts the ids whose pref is exactly 1.
	/// </summary>
	static int Earned(params string[] ids) { return ids.Count(id => PlayerPrefs.GetInt(id) == 1); }

	[Fact]
	public void StrikeAndSpareAchievementsComeAtTheirCountsAndStreaks()
	{
		Menu();
		Achievements a = Badges;
		// The argument is the streak length. A first strike with no streak earns only the
		// first-strike achievement.
		a.StrikeAchievement(1);
		Assert.Equal(1, Earned("gb_strike_1"));
		Assert.Equal(0, Earned("gb_10_strikes", "gb_100_strikes", "gb_double_1"));
		// With 9 strikes already in stStrikesTotal, this strike reaches ten, and a streak of 2
		// earns the double.
		PlayerPrefs.SetInt("stStrikesTotal", 9);
		a.StrikeAchievement(2);
		Assert.Equal(2, Earned("gb_10_strikes", "gb_double_1"));
		PlayerPrefs.SetInt("stStrikesTotal", 99);
		a.StrikeAchievement(3);
		Assert.Equal(2, Earned("gb_100_strikes", "gb_turkey_1"));
		a.StrikeAchievement(4);
		a.StrikeAchievement(5);
		Assert.Equal(2, Earned("game_4X_a_row", "game_5X_a_row"));
		// Each call counts one more spare: 18 becomes 19, short of 20, and the second call reaches
		// 20. Later, 199 becomes 200.
		PlayerPrefs.SetInt("stSparesTotal", 18);
		a.SpareAchievement();
		Assert.Equal(0, Earned("career_20_spares"));
		a.SpareAchievement();
		Assert.Equal(1, Earned("career_20_spares"));
		PlayerPrefs.SetInt("stSparesTotal", 199);
		a.SpareAchievement();
		Assert.Equal(1, Earned("career_200_spares"));
		NoErrors();
	}

	[Fact]
	public void GameScoreGoldenPinAndSplitAchievementsComeAtTheirThresholds()
	{
		Menu();
		Achievements a = Badges;
		string[] scores = { "game_score_300", "game_score_250", "game_score_200", "game_score_150", "game_score_100" };
		a.GameScoreAchievement(99);
		a.GameScoreAchievement(300);
		// A 300 earns only its own threshold's achievement. The lower ones come only from the
		// lower scores after it.
		Assert.Equal(new[] { 1, 0, 0, 0, 0 }, scores.Select(s => Earned(s)));
		foreach (int s in new[] { 250, 200, 150, 100 }) a.GameScoreAchievement(s);
		Assert.Equal(5, Earned(scores));
		string[] pins = { "earn_gp_5", "earn_gp_2", "earn_gp_1" };
		a.GoldPinsAchievement(99);
		a.GoldPinsAchievement(1000);
		// Gold pins work the same way: 99 earns nothing and 1000 earns only earn_gp_5.
		Assert.Equal(new[] { 1, 0, 0 }, pins.Select(s => Earned(s)));
		a.GoldPinsAchievement(500);
		a.GoldPinsAchievement(100);
		Assert.Equal(3, Earned(pins));
		a.SplitAchievement("The Big Five");
		a.SplitAchievement("3-7 Split");
		// Each split name earns its own achievement.
		Assert.Equal(2, Earned("split_9", "split_13"));
		NoErrors();
	}

	[Fact]
	public void BadgesQueueWhileOneIsShownAndTheLastQueuedComesNext()
	{
		Menu();
		Achievements a = Badges;
		a.AwardAchievement("gb_strike_1", 100);
		a.AwardAchievement("gb_double_1", 50);   // not earned yet: no badge
		a.AwardAchievement("gb_turkey_1", 100);
		a.AwardAchievement("game_4X_a_row", 100);
		// The first badge is already showing. Each change of text over 1500 frames is recorded.
		var shown = new List<string> { a.BadgeText.Text };
		for (int i = 0; i < 1500; i++)
		{
			HostCommands.Frame();
			if (a.BadgeText.Text != shown.Last()) shown.Add(a.BadgeText.Text);
		}
		// Four bagger, queued last, shows before Turkey, which was queued first.
		Assert.Equal(new[] { "First strike", "Four bagger", "Turkey" }, shown);
		// Every queued badge has been shown, so the queue is empty.
		Assert.Equal(0, a.BadgeQueue.length);
		NoErrors();
	}
}
