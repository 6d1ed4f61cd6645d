// The rule tests' helper: drives the host as a player does (menu, players, Ready, balls) and reads the game objects.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

internal static class RuleGame
{
	public static string Run(params string[] lines) { return Game.Then(lines); }

	// a fresh start, on to the main menu
	public static void Menu() { Game.Run("wait 3"); }

	public static void Pick(params string[] names) { Game.Pick(names); }

	// Ready on the default lane, tutorial skipped; startFrame 9 starts every player at the tenth frame
	public static LevelController Begin(int startFrame = 0)
	{
		// StartFrame is static and is read when Ready loads the level, so the finally puts it back
		// to 0 even if the start fails; otherwise the next test would also begin at the tenth
		// frame.
		LevelController.StartFrame = startFrame;
		try { Run("send Menu System Ready", "wait 1"); }
		finally { LevelController.StartFrame = 0; }
		// SkipTut is sent only after "wait 1", once the level has loaded and the LevelController
		// exists.
		Run("send LevelController SkipTut");
		return Level;
	}

	public static LevelController Play(params string[] names) { Menu(); Pick(names); return Begin(); }

	public static LevelController Level { get { return GameObject.Find("LevelController").GetComponent<LevelController>(); } }
	public static PinController Pins { get { return GameObject.Find("PinSetup").GetComponent<PinController>(); } }
	public static GameObject Pin(int n) { return HostCommands.Find("Pin_" + n); }
	public static string Text(string path) { return HostCommands.Find(path).GetComponent<SpriteText>().Text; }
	public static object Pref(string key) { return EngineLoop.Pref(key); }

	public static void WaitFor(Func<bool> done)
	{
		// Runs at most 6000 frames, so a condition that never comes true fails the assert instead
		// of hanging the test.
		for (int i = 0; i < 6000 && !done(); i++) HostCommands.Frame();
		Assert.True(done());
	}

	// a ball waits at the start, as the host's throw waits for it
	public static void WaitReady() { WaitFor(HostCommands.Ready); }

	// the next ball: these pins fall ("x" all, "-" a gutter ball), thrown with this spin
	public static void Roll(string pins, float spin = 0)
	{
		WaitReady();
		// Any output from "pins" or "throw" fails the roll.
		Assert.Equal("", Run("pins " + pins, "throw " + spin.ToString(CultureInfo.InvariantCulture)));
	}

	// the pin numbers that are gold for this ball
	public static int[] Gold() { return Enumerable.Range(1, 10).Where(n => Pins.HitGoldenPin("Pin_" + n)).ToArray(); }

	// "1,2,3" for the pins given
	public static string List(params int[] pins) { return string.Join(",", pins); }
	public static int[] AllBut(params int[] pins) { return Enumerable.Range(1, 10).Except(pins).ToArray(); }

	public static void NoErrors() { Assert.Empty(EngineLoop.Errors); }
}
