// Test helper: plays host command lines as a player types them (see host/HostCommands.cs).
using System.Linq;

public static class Game
{
	// starts the host afresh (scene "Intro", empty prefs), then runs each line; returns all that was printed
	public static string Run(params string[] lines)
	{
		return HostCommands.Start() + Then(lines);
	}

	// runs more lines in the game already started; returns what they printed
	public static string Then(params string[] lines)
	{
		return string.Concat(lines.Select(HostCommands.Run));
	}

	// starts the host, adds one new player per name (named Alice when none is given), picks the lane, presses
	// Ready and skips the tutorial: the first ball is ready to throw
	public static string NewGame(string lane = "Barnyard", params string[] names)
	{
		// An empty params array means no names were given, so one default player is used.
		if (names.Length == 0) names = new[] { "Alice" };
		return Run("wait 3") + Pick(names) + Then("send " + lane + " SelectLevel", "send Menu System Ready", "wait 1", "send LevelController SkipTut");
	}

	// in the menu: a new player in slots 1.. for each name, picked for the game and named
	public static string Pick(params string[] names)
	{
		// Slots are numbered from 1, so the first name goes to Name_Selection1, the second to
		// Name_Selection2.
		return string.Concat(names.Select((name, i) => Then("send Name_Selection" + (i + 1) + " SelectForGame", "send Menu System EnterName " + name)));
	}
}
