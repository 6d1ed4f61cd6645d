/*
 * Runs the menu where up to four players are picked from ten name slots and a lane is chosen
 * before the Player scene loads. Awake links the slots and reads the lane list that later calls
 * index into, and Start clears the picks and restores the saved lane. The preferences Player1On to
 * Player4On hold the picked player ids. RemoveGamePlayer shifts them up a place, and Ready packs
 * them to the front before saving NumberPlayers.
 */
using System;
using UnityEngine;

[Serializable]
public class Main_Menu : MonoBehaviour
{
	public UIStateToggleBtn Player1;
	public UIStateToggleBtn Player2;
	public UIStateToggleBtn Player3;
	public UIStateToggleBtn Player4;
	public int CurrentSelectedLevel = 0;
	public bool StatsOpen = false;
	// scene: the Ready button (shown once a player is picked)
	public GameObject ReadyBtn;
	// scene: the stats panel, its title and its text
	public GameObject StatsPanel;
	public SpriteText StatsName;
	public SpriteText StatsText;
	// scene: the panel shown while a new player's name is typed
	public GameObject NameEntryPanel;
	// scene (optional): the selected lane's name
	public SpriteText LevelLabel;

	private NameSelect[] Slots = new NameSelect[10];
	private string[] Levels;
	private string[] LevelsName;

	public virtual void Awake() {
		// Slots come from objects named Name_Selection1 to Name_Selection10. A missing object
		// leaves a null slot, and a slot already linked to a menu keeps that link.
		for (int i = 0; i < Slots.Length; i++) {
			GameObject go = GameObject.Find("Name_Selection" + (i + 1));
			Slots[i] = go ? go.GetComponent("NameSelect") as NameSelect : null;
			if (Slots[i] && !Slots[i].Menu)
				Slots[i].Menu = this;
		}
		string[] lines = (Resources.Load("Levels", typeof(TextAsset)) as TextAsset).text.Split(new char[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
		Levels = new string[lines.Length];
		LevelsName = new string[lines.Length];
		for (int i = 0; i < lines.Length; i++) {
			// A line is read as level:key=name,... so "Lane1:title=Park,x" gives level Lane1 shown
			// as Park; a line with no colon or no equals sign throws.
			string[] temp = lines[i].Trim().Split(':');
			Levels[i] = temp[0];
			LevelsName[i] = temp[1].Split(',')[0].Split('=')[1];
		}
	}

	public virtual void Start() {
		for (int i = 1; i <= 4; i++)
			PlayerPrefs.SetInt("Player" + i + "On", 0);
		if (ReadyBtn)
			ReadyBtn.SetActiveRecursively(false);
		CloseStats();
		if (NameEntryPanel)
			NameEntryPanel.SetActiveRecursively(false);
		InitPlayerSelection();
		// The saved lane name wins, and only when it is not among Levels is the saved index used,
		// which UpdateSelectedLevel then clamps.
		int selected = Array.IndexOf(Levels, PlayerPrefs.GetString("SelectedLevel"));
		CurrentSelectedLevel = selected >= 0 ? selected : PlayerPrefs.GetInt("CurrentSelectedLevel");
		UpdateSelectedLevel();
	}

	public virtual void UpdateSelectedLevel() {
		CurrentSelectedLevel = Mathf.Clamp(CurrentSelectedLevel, 0, Levels.Length - 1);
		PlayerPrefs.SetString("SelectedLevel", Levels[CurrentSelectedLevel]);
		PlayerPrefs.SetInt("CurrentSelectedLevel", CurrentSelectedLevel);
		if (IndSelectLevel.LevelInd != null)
			foreach (UIStateToggleBtn btn in IndSelectLevel.LevelInd)
				if (btn)
					btn.SendMessage("UpdateSelection");
		if (LevelLabel)
			LevelLabel.Text = LevelsName[CurrentSelectedLevel];
	}

	public virtual void InitPlayerSelection() {
		foreach (NameSelect slot in Slots)
			if (slot)
				slot.Init();
	}

	/// <summary>
	/// Grays out each slot whose check box is missing or not in state 1.
	/// </summary>
	public virtual void FullGame() {
		foreach (NameSelect slot in Slots)
			if (slot && (!slot.CheckBox || slot.CheckBox.StateNum != 1))
				slot.GrayOut();
	}

	public virtual void NonFullGame() {
		InitPlayerSelection();
	}

	public virtual void EnableReadyBtn() {
		if (ReadyBtn)
			ReadyBtn.SetActiveRecursively(true);
	}

	public virtual void RemoveGamePlayer1() { RemoveGamePlayer(1); }
	public virtual void RemoveGamePlayer2() { RemoveGamePlayer(2); }
	public virtual void RemoveGamePlayer3() { RemoveGamePlayer(3); }
	public virtual void RemoveGamePlayer4() { RemoveGamePlayer(4); }

	// the players after the removed one move up a place
	public virtual void RemoveGamePlayer(int n) {
		// The trailing null fills the last place. Removing player 2 moves Player3 and Player4 up
		// to places 2 and 3 and leaves Player4 null. It also copies Player3On and Player4On into
		// Player2On and Player3On, and Player4On becomes 0.
		UIStateToggleBtn[] p = new UIStateToggleBtn[] { Player1, Player2, Player3, Player4, null };
		for (int i = n; i <= 4; i++) {
			PlayerPrefs.SetInt("Player" + i + "On", i < 4 ? PlayerPrefs.GetInt("Player" + (i + 1) + "On") : 0);
			p[i - 1] = p[i];
		}
		Player1 = p[0];
		Player2 = p[1];
		Player3 = p[2];
		Player4 = p[3];
		if (PlayerPrefs.GetInt("Player1On") == 0 && ReadyBtn)
			ReadyBtn.SetActiveRecursively(false);
	}

	public virtual void OpenStats() {
		int id = PlayerPrefs.GetInt("CurrentPlayer");
		string u = "User_" + id;
		StatsOpen = true;
		if (StatsPanel)
			StatsPanel.SetActiveRecursively(true);
		// StatsName and StatsText must be set in the scene; only the panel may be missing. A
		// User_<id>st key never written reads as 0.
		StatsName.Text = PlayerPrefs.GetString(u + "stName");
		StatsText.Text = "Games Played: " + PlayerPrefs.GetInt(u + "stTotalGamesPlayed")
			+ "\nAverage Score: " + PlayerPrefs.GetInt(u + "stScoreAverage")
			+ "\nHigh Score: " + PlayerPrefs.GetInt(u + "stHighScore")
			+ "\nStrikes: " + PlayerPrefs.GetInt(u + "stStrikesTotal")
			+ "\nSpares: " + PlayerPrefs.GetInt(u + "stSparesTotal")
			+ "\nSplits: " + PlayerPrefs.GetInt(u + "stSplitTotal")
			+ "\nSplits Picked Up: " + PlayerPrefs.GetInt(u + "stSplitPicksTotal")
			+ "\nGolden Pins Average: " + PlayerPrefs.GetInt(u + "stGPAverage")
			+ "\nGolden Pins High: " + PlayerPrefs.GetInt(u + "stGPHigh")
			+ "\nPower-Ups Used: " + PlayerPrefs.GetInt(u + "stPowerUpsUsed");
	}

	public virtual void CloseStats() {
		StatsOpen = false;
		if (StatsPanel)
			StatsPanel.SetActiveRecursively(false);
	}

	public virtual void StartNameEntry() {
		if (NameEntryPanel)
			NameEntryPanel.SetActiveRecursively(true);
	}

	// the name typed for the new player (CurrentPlayer)
	public virtual void EnterName(string playerName) {
		int id = PlayerPrefs.GetInt("CurrentPlayer");
		// A null or blank name saves "Player <id>", so id 3 gets "Player 3".
		playerName = playerName == null ? string.Empty : playerName.Trim();
		PlayerPrefs.SetString("User_" + id + "stName", playerName != string.Empty ? playerName : "Player " + id);
		if (NameEntryPanel)
			NameEntryPanel.SetActiveRecursively(false);
		InitPlayerSelection();
		if (PlayerPrefs.GetInt("Player4On") != 0)
			FullGame();
	}

	public virtual void Ready() {
		int n = 0;
		// Packs the picks forward: Player1On to Player4On holding 0,5,0,7 become 5,7,0,0 with n =
		// 2. Because n never passes i, each place is read before anything is written to it.
		for (int i = 1; i <= 4; i++) {
			int id = PlayerPrefs.GetInt("Player" + i + "On");
			PlayerPrefs.SetInt("Player" + i + "On", 0);
			if (id != 0)
				PlayerPrefs.SetInt("Player" + (++n) + "On", id);
		}
		// With no one picked the menu stays and NumberPlayers keeps its old value.
		if (n == 0)
			return;
		PlayerPrefs.SetInt("NumberPlayers", n);
		Application.LoadLevel("Player");
	}
}
