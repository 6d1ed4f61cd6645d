/*
 * Runs the power-up shop and power-up selection for the bowling ball, storing stock counts, pin
 * spending and the selected power-up in PlayerPrefs. The pin balance is purchased plus earned
 * minus spent, and buying raises both spent and the stock count. Selecting stores a component type
 * name under CurrentPowerUp and adds that component to Player.BowlingBall; RemoveCurrent and
 * OpenPowerUpPanel remove it again. The panel slides with iTween between PowerBtn's x (open) and
 * 100 units left of it (closed), and PanelIn records which.
 */
using UnityEngine;

[System.Serializable]
public class PowerBallMgr : MonoBehaviour {
	public PlayerController Player;
	public GameObject PowerUpPanel;
	public LevelController LevelControl;
	public bool PanelIn;
	
	public SpriteText GoldpinTotal;
	public AudioClip sfx_show_buy_gp;
	public AudioClip sfx_show_gp_add;
	public UIPanelManager PanelMgr;
	
	public SpriteText BombCounter;
	public SpriteText SplitCounter;
	public SpriteText SteerCounter;
	
	public SpriteText GameBombCounter;
	public SpriteText GameSplitCounter;
	public SpriteText GameSteerCounter;
	
	public SpriteText PowerTextHelp;
	
	public GameObject PowerBtn;
	
	public int pricebomb=1500;
	public int pricesplit=1000;
	public int pricesteer=500;
	public SpriteText[] PowerUpPriceText;
	
	/// <summary>
	/// RemoveCurrent has to run first because it reads the old key to destroy the previous
	/// component, which would stay attached if the key were overwritten before that.
	/// </summary>
	public void SelectPowerUp (string powerUp) {
		RemoveCurrent();
			PlayerPrefs.SetString("CurrentPowerUp", powerUp);
	}
	
	public void Start () {
		Debug.Log("****** START *****");
		SetCounters();
	}
	
	/// <summary>
	/// With stock, the bomb is attached but not deducted here; PowerUpBomb lowers the count when it
	/// explodes. With none, the level is paused instead and a sound plays if SOUND is nonzero.
	/// </summary>
	public void AddBombPowerUp () {
		int count = PlayerPrefs.GetInt("PowerUpBomb");
		if (count>0) {
			SelectPowerUp("PowerUpBomb");
			AddPowerUp();
			PowerTextHelp.Text = "Tap to detonate";
		} else {
			LevelControl.PowerUpPause();
			if (PlayerPrefs.GetInt("SOUND")!=0)
				audio.PlayOneShot(sfx_show_gp_add);
		}
	}
	
	public void AddSplitPowerUp () {
		int count = PlayerPrefs.GetInt("PowerUpSplit");
		if (count>0) {
			SelectPowerUp("PowerUpSplit");
			AddPowerUp();
			PowerTextHelp.Text = "Tap to split";
		} else {
			LevelControl.PowerUpPause();
			if (PlayerPrefs.GetInt("SOUND")!=0)
				audio.PlayOneShot(sfx_show_gp_add);
		}
	}
	
	public void AddSteerPowerUp () {
		int count = PlayerPrefs.GetInt("PowerUpSteer");
		if (count>0) {
			SelectPowerUp("PowerUpSteer");
			AddPowerUp();
			PowerTextHelp.Text = "Tap to enlarge";
		} else {
			LevelControl.PowerUpPause();
			if (PlayerPrefs.GetInt("SOUND")!=0)
				audio.PlayOneShot(sfx_show_gp_add);
		}
	}
	
	public void SetCounters () {
		BombCounter.Text = PlayerPrefs.GetInt("PowerUpBomb")+"";
		SplitCounter.Text = PlayerPrefs.GetInt("PowerUpSplit")+"";
		SteerCounter.Text = PlayerPrefs.GetInt("PowerUpSteer")+"";
	}
	
	public void SetInGameCounters () {
		GameBombCounter.Text = PlayerPrefs.GetInt("PowerUpBomb")+"";
		GameSplitCounter.Text = PlayerPrefs.GetInt("PowerUpSplit")+"";
		GameSteerCounter.Text = PlayerPrefs.GetInt("PowerUpSteer")+"";
	}
	
	/// <summary>
	/// When pinPurchase is not 1, the prices drop to 750, 500 and 250. The regex puts a comma
	/// before each digit that is followed by whole groups of three digits up to the end, so 1500
	/// becomes "1,500" and 250 stays "250".
	/// </summary>
	public void SetPricing () {
		Debug.Log("********* SET PRICING ******** " +PlayerPrefs.GetInt("enablePinPurchase"));
		if (PlayerPrefs.GetInt("pinPurchase")!=1) {
			pricebomb=750;
			pricesplit=500;
			pricesteer=250;
		}
		PowerUpPriceText[0].Text = System.Text.RegularExpressions.Regex.Replace((pricebomb)+"", @"(\d)(?=(\d{3})+$)", "$1,");
		PowerUpPriceText[1].Text = System.Text.RegularExpressions.Regex.Replace((pricesplit)+"", @"(\d)(?=(\d{3})+$)", "$1,");
		PowerUpPriceText[2].Text = System.Text.RegularExpressions.Regex.Replace((pricesteer)+"", @"(\d)(?=(\d{3})+$)", "$1,");
	}
					
	/// <summary>
	/// Example: purchased 2000, earned 300 and spent 800 give 1500 pins, which covers a 1500 bomb,
	/// so spent becomes 2300 and the balance 0. Below the price, the Confirm_NoGP panel is shown
	/// instead.
	/// </summary>
	public void BuyBombPowerUp () {
		SetPricing();
		var pins = PlayerPrefs.GetInt("skPinsPurchased") + PlayerPrefs.GetInt("skPinsEarned") - PlayerPrefs.GetInt("skPinsSpent");
		if (pins >= pricebomb) {
			var pinsSpent = PlayerPrefs.GetInt("skPinsSpent");
			PlayerPrefs.SetInt("skPinsSpent", pricebomb + pinsSpent);
			var balls =  PlayerPrefs.GetInt("PowerUpBomb") + 1;
			PlayerPrefs.SetInt("PowerUpBomb", balls);
			BombCounter.Text = balls + "";		
			PlayPurchaseEffect();		
			if (PlayerPrefs.GetInt("SOUND")!=0)
				audio.PlayOneShot(sfx_show_buy_gp);
		} else
			DisplayGPScreen();
	}

	public void DisplayGPScreen () {
		PanelMgr.BringInImmediate("Confirm_NoGP");		
	}

	/// <summary>
	/// Starts the panel at the closed position, 100 units left of PowerBtn, matching
	/// ClosePowerUpPanel.
	/// </summary>
	public void Awake () {
		float x = (PowerBtn.transform.position.x-100);
		Vector3 panelPos = PowerUpPanel.transform.position;
		panelPos.x = x;
		PowerUpPanel.transform.position = panelPos;
		SetPricing();
	}
	
	public void BuySteerPowerUp () {
		SetPricing();
		var pins = PlayerPrefs.GetInt("skPinsPurchased") + PlayerPrefs.GetInt("skPinsEarned") - PlayerPrefs.GetInt("skPinsSpent");
		if (pins >= pricesteer) {			
			var pinsSpent = PlayerPrefs.GetInt("skPinsSpent");
			PlayerPrefs.SetInt("skPinsSpent", pricesteer + pinsSpent);
			var balls =  PlayerPrefs.GetInt("PowerUpSteer") + 1;
			PlayerPrefs.SetInt("PowerUpSteer", balls);
			SteerCounter.Text = balls + "";
			PlayPurchaseEffect();		
			if (PlayerPrefs.GetInt("SOUND")!=0)
				audio.PlayOneShot(sfx_show_buy_gp);
		} else
			DisplayGPScreen();
	}
	
	public void BuySplitPowerUp () {
		SetPricing();
		var pins = PlayerPrefs.GetInt("skPinsPurchased") + PlayerPrefs.GetInt("skPinsEarned") - PlayerPrefs.GetInt("skPinsSpent");
		if (pins >= pricesplit) {
			var pinsSpent = PlayerPrefs.GetInt("skPinsSpent");
			PlayerPrefs.SetInt("skPinsSpent", pricesplit + pinsSpent);
			var balls =  PlayerPrefs.GetInt("PowerUpSplit") + 1;
			PlayerPrefs.SetInt("PowerUpSplit", balls);
			SplitCounter.Text = balls + "";
			PlayPurchaseEffect();		
			if (PlayerPrefs.GetInt("SOUND")!=0)
				audio.PlayOneShot(sfx_show_buy_gp);
		} else
			DisplayGPScreen();
	}
	
	/// <summary>
	/// Recomputes the balance after a purchase, formats it with the same comma grouping as the
	/// prices and punches the label's scale, ignoring time scale so the effect plays while paused.
	/// </summary>
	public void PlayPurchaseEffect () {
		var pins = PlayerPrefs.GetInt("skPinsPurchased") + PlayerPrefs.GetInt("skPinsEarned") - PlayerPrefs.GetInt("skPinsSpent");
		GoldpinTotal.Text = System.Text.RegularExpressions.Regex.Replace(pins+"", @"(\d)(?=(\d{3})+$)", "$1,");
		iTween.PunchScale(GoldpinTotal.gameObject, iTween.Hash( "amount", new Vector3(.5f,.5f,.5f), "time", .5f, "ignoretimescale", true) );
	}
	
	public void DisableHelpText () {
		PowerTextHelp.renderer.enabled = false;
	}
	
	/// <summary>
	/// Empty text means no power-up was chosen, so nothing is shown; ResetPlayer and ResetFrame
	/// clear the text for that reason.
	/// </summary>
	public void ShowHelpText () {
		if (PowerTextHelp.Text!=string.Empty) {
			PowerTextHelp.renderer.enabled = true;
			iTween.FadeTo(PowerTextHelp.gameObject , iTween.Hash( "alpha", 1,  "time", .25f, "ignoretimescale", true) );
		}
	}
	
	public void ResetPlayer () {
		PowerTextHelp.Text = string.Empty;
		DisableHelpText();
	}
	
	public void ResetFrame () {
		PowerTextHelp.Text = string.Empty;		
		DisableHelpText();
	}
	
	public void Replay () {
		DisableHelpText();
	}
	
	public void ScoreCard () {
		DisableHelpText();
	}
	
	public void RemoveCurrent () {
		// The fade ends by calling DisableHelpText on this object, which hides the label's
		// renderer once it is transparent.
		iTween.FadeTo(PowerTextHelp.gameObject,  iTween.Hash("alpha", 0, "time", .5f, "ignoretimescale", true, "oncomplete", "DisableHelpText", "oncompletetarget", gameObject) );
		string pow = PlayerPrefs.GetString("CurrentPowerUp");
		if (pow!=string.Empty) {
			PlayerPrefs.SetString("CurrentPowerUp", string.Empty);
			// The component is looked up by its type name string, the same name that AddPowerUp
			// passes to AddComponent.
			if (Player.BowlingBall.GetComponent(pow))
				Destroy(Player.BowlingBall.GetComponent(pow));
		}
	}
	
	public void AddPowerUp () {
		string pow = PlayerPrefs.GetString("CurrentPowerUp");
		if (pow==string.Empty)
			return;
		
		// Prevents a second copy when the same power-up is selected again; the panel closes 0.1 s
		// later.
		if (Player.BowlingBall.GetComponent(pow)==null)
			Player.BowlingBall.AddComponent(pow);
		
		Invoke("ClosePowerUpPanel", .1f);
	}
	
	public void Pause () {
		ClosePowerUpPanel();
	}
	
	public void Throw () {
		ShowHelpText();
		ClosePowerUpPanel();
	}
	
	public void Rolling () {
		ClosePowerUpPanel();
	}
	
	/// <summary>
	/// Works as a toggle. Opening it on tip 6 turns the tutorial off, refreshes both sets of
	/// counters and removes any attached power-up, so the player has to choose again.
	/// </summary>
	public void OpenPowerUpPanel () {
		if (PanelIn)
			ClosePowerUpPanel();
		else {
			int tip = LevelControl.GetTipNumber();
			if (tip==6) {
				LevelControl.Message("DisableTut");
				PlayerPrefs.SetInt("TUTORIAL", 0);
			}
		
			SetCounters();
			SetInGameCounters();
			
			string pow = PlayerPrefs.GetString("CurrentPowerUp");
			if (Player.BowlingBall.GetComponent(pow)) {
				Destroy(Player.BowlingBall.GetComponent(pow));
				PlayerPrefs.SetString("CurrentPowerUp", string.Empty);
			}					
			
			PanelIn = true;			
			iTween.MoveTo(PowerUpPanel, iTween.Hash("x", PowerBtn.transform.position.x, "time", 1, "easetype", "spring"));
		}
	}
	
	public void ClosePowerUpPanel () {
		PanelIn = false;
		iTween.MoveTo(PowerUpPanel, iTween.Hash("x", PowerBtn.transform.position.x - 100, "time", 1, "easetype", "spring"));
	}
	
}
