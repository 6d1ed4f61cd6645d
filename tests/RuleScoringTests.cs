// Scoring rules as LevelController plays them: frames with their bonus balls, the marks on the score card, the tenth frame,
// game over per player, ranking and the stats saved at FinalGameOver.
using System.Linq;
using UnityEngine;
using Xunit;
using static RuleGame;

public class RuleScoringTests
{
	static string[] Frame(string card, int n)
	{
		string f = card + "/ScoreFrame_" + n;
		// Only the tenth frame has a third ball box.
		return n == 10 ? new[] { Text(f + "/Set_1"), Text(f + "/Set_2"), Text(f + "/Set_3"), Text(f) }
			: new[] { Text(f + "/Set_1"), Text(f + "/Set_2"), Text(f) };
	}

	[Fact]
	public void StrikeSpareAndOpenFramesScoreTheirBonusBallsWithXSlashAndDashMarks()
	{
		Play("Ann");
		// X | 7 / | - / | 4 - | - - | 5 4
		foreach (string pins in new[] { "x", "1,2,3,4,5,6,7", "8,9,10", "-", "x", "1,2,3,5", "-", "-", "-", "1,2,3,4,5", "6,7,8,9" })
			Roll(pins);
		WaitReady();
		// strike 10+7+3, spare 10+0, spare 10+4, open 4, open 0, open 9
		Assert.Equal(new[] { "", "X", "20" }, Frame("Score_Panel", 1));
		Assert.Equal(new[] { "7", "/", "30" }, Frame("Score_Panel", 2));
		Assert.Equal(new[] { "-", "/", "44" }, Frame("Score_Panel", 3));
		Assert.Equal(new[] { "4", "-", "48" }, Frame("Score_Panel", 4));
		Assert.Equal(new[] { "-", "-", "48" }, Frame("Score_Panel", 5));
		Assert.Equal(new[] { "5", "4", "57" }, Frame("Score_Panel", 6));
		Assert.Equal("Score:57", Text("PlayerFrameText"));
		NoErrors();
	}

	[Fact]
	public void TenthFrameStrikeGetsTwoBonusBallsSpareOneAndOpenEndsEachPlayersGame()
	{
		Menu();
		Pick("Ann", "Bob", "Cat");
		LevelController lc = Begin(9);
		// whose ball it is (CurrentPlayer holds the player's id) before each of the eight balls
		string[] rolls = { "x", "x", "x", "1,2,3,4,5,6", "7,8,9,10", "1,2,3,4,5", "1,2,3", "4,5,6,7" };
		// Ann rolls 3 strikes for 30. Bob rolls 6, a spare, then 5 for 15. Cat rolls 3 and 4, an
		// open frame, so there is no third ball.
		int[] turn = { 1, 1, 1, 2, 2, 2, 3, 3 };
		for (int i = 0; i < rolls.Length; i++)
		{
			WaitReady();
			Assert.Equal(turn[i], Pref("CurrentPlayer"));
			Roll(rolls[i]);
		}
		WaitFor(() => lc.getState() == "GameOver");
		Assert.Equal(new[] { "X", "X", "X", "30" }, Frame("GameOver_Panel/Player1_Scorecard", 10));
		Assert.Equal(new[] { "6", "/", "5", "15" }, Frame("GameOver_Panel/Player2_Scorecard", 10));
		Assert.Equal(new[] { "3", "4", "", "7" }, Frame("GameOver_Panel/Player3_Scorecard", 10));
		NoErrors();
	}

	[Fact]
	public void PlayersRankByScoreThenGoldenPinsAndFinalGameOverSavesTheirStats()
	{
		Menu();
		Pick("Bea", "Al", "Cy");
		// Al (id 2) has played one game of 100 with 4 golden pins
		PlayerPrefs.SetInt("User_2stTotalGamesPlayed", 1);
		PlayerPrefs.SetInt("User_2stScoreTotal", 100);
		PlayerPrefs.SetInt("User_2stHighScore", 100);
		PlayerPrefs.SetInt("User_2skPinsEarned", 4);
		LevelController lc = Begin(9);
		// one gold pin each: Bea 8 with it, Al 9 without it, Cy 9 with it; then gutter balls
		for (int p = 0; p < 3; p++)
		{
			WaitReady();
			int gold = Gold()[0];
			int[] plain = AllBut(gold);
			// Bea drops all but two plain pins, 8 with the gold pin. Al drops the nine plain pins,
			// 9 without it. Cy drops all but one plain pin, 9 with it.
			Roll(List(p == 0 ? AllBut(plain[0], plain[1]) : p == 1 ? plain : AllBut(plain[0])));
			Roll("-");
		}
		WaitFor(() => lc.getState() == "GameOver");
		// Cy first (equal score, more golden pins), then Al (more score, fewer pins), then Bea
		Assert.Equal("Cy", Text("EndGameName"));
		Assert.Equal("Score: 9", Text("EndGameScore"));
		Assert.Equal("GP: 1", Text("EndGameGPins"));
		// the golden pins of the game are banked once
		Assert.Equal(2, Pref("skPinsEarned"));
		Run("send LevelController FinalGameOver", "wait 1");
		// After FinalGameOver, the cards are placed in rank order Cy, Al, Bea, at y 160, 100 and
		// 40.
		Assert.Equal(new[] { 160f, 100f, 40f }, new[] { 3, 2, 1 }.Select(i => HostCommands.Find("Player" + i + "_Scorecard").transform.localPosition.y));
		Assert.Equal("-1,-1,-1,", Pref("ScoreHighlightsA"));
		Assert.Equal("0,1,2,", Pref("ScoreHighlightsD"));
		// Al: 2 games, 109 in all, average 54, high score 100 kept, golden pins (4 + 0) / 2
		Assert.Equal(new object[] { 2, 109, 54, 100, 2 }, new object[] { Pref("User_2stTotalGamesPlayed"), Pref("User_2stScoreTotal"),
			Pref("User_2stScoreAverage"), Pref("User_2stHighScore"), Pref("User_2stGPAverage") });
		// Cy: first game, high score and golden pin high raised
		Assert.Equal(new object[] { 1, 9, 9, 1, 1 }, new object[] { Pref("User_3stTotalGamesPlayed"), Pref("User_3stHighScore"),
			Pref("User_3stScoreAverage"), Pref("User_3stGPHigh"), Pref("User_3stGPAverage") });
		NoErrors();
	}
}
