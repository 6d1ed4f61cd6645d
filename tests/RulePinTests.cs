// PinController's rules in a running game: which pins are down, split names, gold pins; and the golden pin multipliers
// LevelController applies to them.
using System.Linq;
using UnityEngine;
using Xunit;
using static RuleGame;

public class RulePinTests
{
	// puts pin n at (dx, dz) from the head pin's spot
	static void Place(int n, float dx, float dz)
	{
		Vector3 s = Pins.transform.position;
		Pin(n).transform.position = new Vector3(s.x + dx, s.y, s.z + dz);
	}

	/// <summary>
	/// Rotating 90 degrees about x lays a pin flat, which counts as down.
	/// </summary>
	static void Topple(params int[] pins) { foreach (int n in pins) Pin(n).transform.rotation = Quaternion.Euler(90, 0, 0); }

	[Fact]
	public void PinsAreDownWhenTiltedOrOutOfTheBoxAndOffPinsAreSkipped()
	{
		Play("Ann");
		Roll("1,2,3");
		WaitReady();
		// pins 1-3 are "off" now; pin 1 lies tilted but is not counted again
		Topple(1);
		Pin(4).transform.rotation = Quaternion.Euler(90, 0, 0);   // tilted forward: x 0.71
		Pin(5).transform.rotation = Quaternion.Euler(0, 0, 40);   // tilted sideways: z 0.34
		Place(6, 0, -101);                                        // behind the box
		Place(7, 96, -90);                                        // off to the right
		Place(8, -96, -90);                                       // off to the left
		Pin(9).transform.rotation = Quaternion.Euler(20, 0, 0);   // wobbling: x 0.17, still up
		Place(10, 94, -99);                                       // inside the box's corner
		// Down are 4, 5, 6, 7 and 8. Pins 1 to 3 are off and not counted again, while 9 and 10
		// stand.
		Assert.Equal(5, Pins.pinsKnockedDown());
		// standing: 9 and 10 (the off pins count as down too)
		Assert.Equal(2, Pins.PinsUpCount());
		NoErrors();
	}

	[Fact]
	public void StandingPinsAfterTheFirstBallNameTheSplit()
	{
		LevelController lc = Play("Ann");
		WaitReady();
		string Split(params int[] standing)
		{
			// setPins stands all ten pins again before each pattern.
			Pins.setPins();
			Topple(AllBut(standing));
			// pinsKnockedDown runs first so that CheckForSplits sees which pins are still
			// standing.
			Pins.pinsKnockedDown();
			return Pins.CheckForSplits();
		}
		Assert.Equal("7-10 Split", Split(7, 10));
		Assert.Equal("Christmas Tree", Split(3, 7, 10));
		Assert.Equal("The Big Five", Split(3, 4, 6, 7, 10));
		Assert.Equal("The Big Five", lc.SplitName);
		// No split returns "" and leaves SplitName at the last split named.
		Assert.Equal("", Split(1, 2));
		Assert.Equal("The Big Five", lc.SplitName);
		NoErrors();
	}

	[Fact]
	public void ASplitIsShownCountedAndItsPickUpAwarded()
	{
		Play("Ann");
		// Eight pins fall, leaving 8 and 10 standing.
		Roll(List(AllBut(8, 10)));
		WaitReady();
		Assert.Equal("Cincinnati", Text("SplitText"));
		Assert.Equal(new object[] { 1, 1 }, new[] { Pref("stSplitTotal"), Pref("User_1stSplitTotal") });
		// Pref gives null for a key that was never set.
		Assert.Null(Pref("split_2"));
		Roll("8,10");
		WaitReady();
		Assert.Equal(new object[] { 1, 1, 1 }, new[] { Pref("split_2"), Pref("stSplitPicksTotal"), Pref("User_1stSplitPicksTotal") });
		NoErrors();
	}

	[Fact]
	public void GoldPinsFollowTheStrikeStreakAndScoreTimesTenFiveAndTheSpinMultiplier()
	{
		Play("Ann");
		string total() { WaitReady(); return Text("Score_Panel/GoldPinTotal"); }
		// frame 1: one gold pin; a strike with moderate spin (x2 meter): 1 x 10 x 2
		WaitReady();
		Assert.Single(Gold());
		Roll("x", 0.6f);
		Assert.Equal("20", total());
		Assert.Equal(2, Gold().Length);
		// frame 2: a strike, no spin: 2 x 10
		Roll("x");
		Assert.Equal("40", total());
		int[] gold = Gold();
		Assert.Equal(3, gold.Length);
		// frame 3: one gold pin and one plain pin, then the rest: a spare, 3 x 5
		Roll(List(gold[0], AllBut(gold)[0]));
		WaitReady();
		Assert.Equal(1, Pins.GoldPinsKnockedDown());
		Roll(List(AllBut(gold[0], AllBut(gold)[0])));
		// 40 + 3 x 5 = 55.
		Assert.Equal("55", total());
		// frame 4: the streak is broken, one gold pin again; knocked in an open frame: 1
		gold = Gold();
		Assert.Single(gold);
		Roll(List(gold[0], AllBut(gold)[0]));
		Roll("-");
		// 55 + 1 = 56.
		Assert.Equal("56", total());
		// frame 5: a strike with the hardest spin fills the meter: 1 x 10 x 3
		Roll("x", 0.95f);
		// 56 + 1 x 10 x 3 = 86.
		Assert.Equal("86", total());
		NoErrors();
	}
}
