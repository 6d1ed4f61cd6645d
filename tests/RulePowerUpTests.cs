// PowerBallMgr in a running game: buying power-ups with golden pins, the prices with and without pin purchase, and
// equipping one with none owned.
using System.Linq;
using UnityEngine;
using Xunit;
using static RuleGame;

public class RulePowerUpTests
{
	static string[] Prices() { return new[] { "Price_Bomb", "Price_Split", "Price_Steer" }.Select(Text).ToArray(); }

	[Fact]
	public void EnoughPinsBuyAtTheFreePriceTooFewBringNoGPAndNoneOwnedOpensTheShop()
	{
		LevelController lc = Play("Ann");
		WaitReady();
		// Prices without pin purchase.
		Assert.Equal(new[] { "750", "500", "250" }, Prices());
		PlayerPrefs.SetInt("skPinsEarned", 1000);
		Run("send PowerUps BuyBombPowerUp");
		Assert.Equal(new object[] { 750, 3 }, new[] { Pref("skPinsSpent"), Pref("PowerUpBomb") });
		Assert.Equal("3", Text("BombCounter"));
		// GoldpinTotal shows earned minus spent: 1000 - 750 = 250.
		Assert.Equal("250", Text("GoldpinTotal"));
		// 250 left: a split costs 500
		Run("send PowerUps BuySplitPowerUp");
		Assert.Equal("Confirm_NoGP", lc.OptionsPanelMgr.CurrentPanel.name);
		// A refused purchase spends nothing, and the split count stays at 2.
		Assert.Equal(new object[] { 750, 2 }, new[] { Pref("skPinsSpent"), Pref("PowerUpSplit") });
		// none owned: equipping pauses the game on the power-up shop instead
		PlayerPrefs.SetInt("PowerUpSteer", 0);
		Run("send PowerUps AddSteerPowerUp");
		Assert.True(lc.GetIsGamePaused());
		Assert.Equal("Options_Panel", lc.PanelMgr.CurrentPanel.name);
		Assert.Equal("PowerUp_Panel", lc.OptionsPanelMgr.CurrentPanel.name);
		// No power-up is equipped, and the ball gets no component.
		Assert.Equal("", Pref("CurrentPowerUp"));
		Assert.Null(lc.Player.BowlingBall.GetComponent("PowerUpSteer"));
		NoErrors();
	}

	[Fact]
	public void WithPinPurchaseThePricesDouble()
	{
		Menu();
		Pick("Ann");
		// Set before Begin so the level reads it when it starts.
		PlayerPrefs.SetInt("pinPurchase", 1);
		Begin();
		WaitReady();
		// Prices are shown with a thousands separator.
		Assert.Equal(new[] { "1,500", "1,000", "500" }, Prices());
		PlayerPrefs.SetInt("skPinsEarned", 1500);
		Run("send PowerUps BuyBombPowerUp");
		Assert.Equal(new object[] { 1500, 3 }, new[] { Pref("skPinsSpent"), Pref("PowerUpBomb") });
		// 1500 - 1500 = 0.
		Assert.Equal("0", Text("GoldpinTotal"));
		NoErrors();
	}
}
