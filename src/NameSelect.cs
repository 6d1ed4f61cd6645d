/*
 * Drives one slot of a player-selection list, where the GameObject's name ("Name_Selection1" to
 * "Name_Selection10") fixes a slot ID that keys per-user records in PlayerPrefs. Init fills the
 * slot from those records or shows "ADD PLAYER". SelectForGame toggles the slot into or out of
 * four game seats stored as Player1On to Player4On and reports each change to the Main_Menu.
 * ShowStats opens stats for a stored user or creates a new one. CreateUser writes default records,
 * refreshes the slot and hands control back to the menu for name entry.
 */
using UnityEngine;

[System.Serializable]
public class NameSelect : MonoBehaviour
{
	public SpriteText Name;
	public SpriteText Score;
	public GameObject Bar;
	public Main_Menu Menu;
	public UIStateToggleBtn CheckBox;
	/// <summary>
	/// Set by InitForID to the slot ID when a user record exists, or to 0 when the slot is empty;
	/// Update hides the check box while it is 0.
	/// </summary>
	public int PlayerID;
	
	/// <summary>
	/// Darkens the slot and its check box and clears both texts. It also disables their colliders
	/// so the slot can no longer be clicked.
	/// </summary>
	public virtual void  GrayOut (){
		renderer.material.color = new Color(0.2f,0.2f,0.2f, 1);
		Name.Text = string.Empty;
		Score.Text = string.Empty;
		collider.enabled = false;
		if(CheckBox){
			CheckBox.gameObject.collider.enabled = false;
			CheckBox.renderer.material.color = new Color(0.2f,0.2f,0.2f, 1);
		}
	}
	 
	public virtual void  Awake (){
		// Only slots 6 to 10 hide their name and score renderers on wake; Update later sets those
		// renderers from this object's renderer every frame.
		if(this.gameObject.name == "Name_Selection6")
			InitAwake();
		else if(this.gameObject.name == "Name_Selection7")
			InitAwake();
		else if(this.gameObject.name == "Name_Selection8")
			InitAwake();
		else if(this.gameObject.name == "Name_Selection9")
			InitAwake();
		else if(this.gameObject.name == "Name_Selection10")
			InitAwake();
	}
	
	public virtual void InitAwake(){
		Score.renderer.enabled = false;
		Name.renderer.enabled = false;
	}
	
	public virtual void SelectForGame(){
		Debug.Log("SelectForGame");
		// A GameObject name outside the ten listed does nothing here, and the same holds in Init
		// and ShowStats.
		if(this.gameObject.name == "Name_Selection1")
			SelectForGameID(1);
		else if(this.gameObject.name == "Name_Selection2")
			SelectForGameID(2);
		else if(this.gameObject.name == "Name_Selection3")
			SelectForGameID(3);
		else if(this.gameObject.name == "Name_Selection4")
			SelectForGameID(4);
		else if(this.gameObject.name == "Name_Selection5")
			SelectForGameID(5);
		else if(this.gameObject.name == "Name_Selection6")
			SelectForGameID(6);
		else if(this.gameObject.name == "Name_Selection7")
			SelectForGameID(7);
		else if(this.gameObject.name == "Name_Selection8")
			SelectForGameID(8);
		else if(this.gameObject.name == "Name_Selection9")
			SelectForGameID(9);
		else if(this.gameObject.name == "Name_Selection10")
			SelectForGameID(10);
	}
	
	/// <summary>
	/// Seats are checked in order 1 to 4, and only the first seat holding ID is removed.
	/// NonFullGame is called even when no seat matched.
	/// </summary>
	public virtual void DeSelectFromGame(int ID){
		if(PlayerPrefs.GetInt("Player1On") == ID){
			Menu.RemoveGamePlayer1();
			Debug.Log("DeSelectForGameID "+ ID +" "+ "Player1On");
		}else if(PlayerPrefs.GetInt("Player2On") == ID){
			Menu.RemoveGamePlayer2();
		}else if(PlayerPrefs.GetInt("Player3On") == ID){
			Menu.RemoveGamePlayer3();
			Debug.Log("DeSelectForGameID "+ ID +" "+ "Player3On");
		}else if(PlayerPrefs.GetInt("Player4On") == ID){
			Menu.RemoveGamePlayer4();
			Debug.Log("DeSelectForGameID "+ ID +" "+ "Player4On");
		}
		Menu.NonFullGame();
	}
	
	private void SelectForGameID(int ID){
		print("SelectForGameID");
		// CreateUser writes the name key, so the check below passes for a slot that was empty a
		// moment ago.
		if(!PlayerPrefs.HasKey("User_"+ ID +"stName"))
			CreateUser(ID);
		if(PlayerPrefs.HasKey("User_"+ ID +"stName") && CheckBox){
			CheckBox.ToggleState();
			// StateNum 1 after the toggle is treated as selected; any other state frees the seat
			// below.
			if(CheckBox.StateNum == 1){
				Menu.EnableReadyBtn();
				// A seat holding 0 counts as free, which is also what GetInt returns for a key
				// never set. For example, if seats 1 and 2 hold 3 and 7, selecting slot 5 writes
				// Player3On = 5.
				if(PlayerPrefs.GetInt("Player1On") == 0){
					PlayerPrefs.SetInt("Player1On", ID);
					Menu.Player1 = CheckBox;
					Debug.Log("SelectForGameID "+ ID +" "+ "Player1On");
				}else if(PlayerPrefs.GetInt("Player2On") == 0){
					PlayerPrefs.SetInt("Player2On", ID);
					Menu.Player2 = CheckBox;
					Debug.Log("SelectForGameID "+ ID +" "+ "Player2On");
				}else if(PlayerPrefs.GetInt("Player3On") == 0){
					PlayerPrefs.SetInt("Player3On", ID);
					Menu.Player3 = CheckBox;
					Debug.Log("SelectForGameID "+ ID +" "+ "Player3On");
				}else if(PlayerPrefs.GetInt("Player4On") == 0){
					PlayerPrefs.SetInt("Player4On", ID);
					Menu.Player4 = CheckBox;
					Debug.Log("SelectForGameID "+ ID +" "+ "Player4On");
					// Only filling the fourth seat reports a full game to the menu.
					Menu.FullGame();
				}else{
					// All four seats are taken, so the toggle is put back to 0 and the slot stays
					// unselected.
					CheckBox.SetToggleState(0);
				}
			}else{
				DeSelectFromGame(ID);
			}
		}
	}
	
	public virtual void  Update (){
		// The else belongs to the inner if. The score and name renderers follow this object's
		// renderer whether or not a check box is set.
		if(CheckBox)
			if(PlayerID == 0)
				CheckBox.gameObject.renderer.enabled = false;
			else
				CheckBox.gameObject.renderer.enabled = gameObject.renderer.enabled;
		Score.gameObject.renderer.enabled = gameObject.renderer.enabled;
		Name.gameObject.renderer.enabled = gameObject.renderer.enabled;
	}
	
	/// <summary>
	/// Returns true only when the slot's ID has a stored user name.
	/// </summary>
	public virtual bool  Init (){
		bool Success = false;
		if(this.gameObject.name == "Name_Selection1")
			Success = InitForID(1);
		else if(this.gameObject.name == "Name_Selection2")
			Success = InitForID(2);
		else if(this.gameObject.name == "Name_Selection3")
			Success = InitForID(3);
		else if(this.gameObject.name == "Name_Selection4")
			Success = InitForID(4);
		else if(this.gameObject.name == "Name_Selection5")
			Success = InitForID(5);
		else if(this.gameObject.name == "Name_Selection6")
			Success = InitForID(6);
		else if(this.gameObject.name == "Name_Selection7")
			Success = InitForID(7);
		else if(this.gameObject.name == "Name_Selection8")
			Success = InitForID(8);
		else if(this.gameObject.name == "Name_Selection9")
			Success = InitForID(9);
		else if(this.gameObject.name == "Name_Selection10")
			Success = InitForID(10);	
		return Success;
	}
	
	public virtual void ShowStats(){
		if(this.gameObject.name == "Name_Selection1")
			CreateID(1);
		else if(this.gameObject.name == "Name_Selection2")
			CreateID(2);
		else if(this.gameObject.name == "Name_Selection3")
			CreateID(3);
		else if(this.gameObject.name == "Name_Selection4")
			CreateID(4);
		else if(this.gameObject.name == "Name_Selection5")
			CreateID(5);
		else if(this.gameObject.name == "Name_Selection6")
			CreateID(6);
		else if(this.gameObject.name == "Name_Selection7")
			CreateID(7);
		else if(this.gameObject.name == "Name_Selection8")
			CreateID(8);
		else if(this.gameObject.name == "Name_Selection9")
			CreateID(9);
		else if(this.gameObject.name == "Name_Selection10")
			CreateID(10);
	}
	
	private bool InitForID(int ID){
		bool Success = false;
		// A user exists once the name key exists, even if it holds the empty string written by
		// CreateUser.
		if(PlayerPrefs.HasKey("User_"+ ID +"stName")){
			PlayerID = ID;
			Name.Text = PlayerPrefs.GetString("User_"+ ID +"stName");
			Score.Text = PlayerPrefs.GetInt("User_"+ ID +"stScoreAverage") + " Avg.";
			collider.enabled = true;
			renderer.material.color = new Color(125, 125, 125, 255);
			if(CheckBox){
				CheckBox.gameObject.renderer.enabled = gameObject.renderer.enabled;
				// A set fourth seat means the game is full. Only checked slots stay clickable,
				// while unchecked ones lose their colliders and turn light grey. With a free seat,
				// every stored slot is clickable.
				if(PlayerPrefs.GetInt("Player4On") != 0){
					if(CheckBox.StateNum == 1){
						gameObject.collider.enabled = true;
						CheckBox.gameObject.collider.enabled = true;
						CheckBox.renderer.material.color = gameObject.renderer.material.color;
					}else{
						gameObject.collider.enabled = false;
						CheckBox.gameObject.collider.enabled = false;
						CheckBox.gameObject.renderer.material.color = new Color(0.75f, 0.75f, 0.75f, 1);
					}
				}else{
					CheckBox.gameObject.collider.enabled = true;
					gameObject.collider.enabled = true;
					CheckBox.renderer.material.color = gameObject.renderer.material.color;
				}
			}
			Success = true;
		}else{
			// An empty slot reads "ADD PLAYER"; clicking it creates a user through SelectForGame
			// or ShowStats.
			PlayerID = 0;
			Name.Text = "ADD PLAYER";
			Score.Text = string.Empty;
			collider.enabled = true;
			renderer.material.color = new Color(125, 125, 125, 255);
			Success = false;
		}
		return Success;
	}
	
	/// <summary>
	/// An existing user becomes CurrentPlayer and the stats view opens if it is not already open;
	/// an empty slot gets a new user instead.
	/// </summary>
	private void CreateID(int ID){
		if(PlayerPrefs.HasKey("User_"+ ID +"stName")){
			Debug.Log("Show Stats for : "+ ID);
			PlayerPrefs.SetInt("CurrentPlayer", ID);
			if(!Menu.StatsOpen)
				Menu.OpenStats();
		}else{
			CreateUser(ID);
		}
	}
	
	/// <summary>
	/// Overwrites any existing record for ID with zero stats and an empty name. It also makes ID
	/// the CurrentPlayer and sets FOLLOW and REPLAY on and STEER off.
	/// </summary>
	public virtual void CreateUser(int ID){
		Debug.Log("Create User : "+ ID);
		PlayerPrefs.SetInt("CurrentPlayer", ID);
		PlayerPrefs.SetString("User_"+ ID +"stName", string.Empty);
		PlayerPrefs.SetInt("User_"+ ID +"stScoreAverage", 0);
		PlayerPrefs.SetInt("User_"+ ID +"stGPAverage", 0);
		PlayerPrefs.SetInt("User_"+ ID +"stHighScore", 0);
		PlayerPrefs.SetInt("User_"+ ID +"stGPHigh", 0);
		PlayerPrefs.SetInt("User_"+ ID +"stStrikesTotal", 0);
		PlayerPrefs.SetInt("User_"+ ID +"stSparesTotal", 0);
		PlayerPrefs.SetInt("User_"+ ID +"stTotalGamesPlayed", 0);
		PlayerPrefs.SetInt("User_"+ ID +"stSplitTotal", 0);
		PlayerPrefs.SetInt("User_"+ ID +"stSplitPicksTotal", 0);
		PlayerPrefs.SetInt("User_"+ ID +"stGutterballs", 0);
		PlayerPrefs.SetInt("User_"+ ID +"stPowerUpsUsed", 0);
		PlayerPrefs.SetFloat("User_"+ ID +"stSpinTotal", 0.0f);
		PlayerPrefs.SetInt("User_"+ ID +"stTotalThrows", 0);
		PlayerPrefs.SetInt("FOLLOW_"+ ID, 1);
		PlayerPrefs.SetInt("REPLAY_"+ ID, 1);
		PlayerPrefs.SetInt("STEER_"+ ID, 0);
		PlayerPrefs.SetInt("User_"+ ID +"stScoreTotal", 0);
		PlayerPrefs.SetInt("User_"+ ID +"skPinsEarned", 0);
		// The starting ball cycles by ID: 1, 5 and 9 get _17; 2, 6 and 10 get _3; 3 and 7 get _19;
		// every other ID, such as 4 and 8, gets _23.
		if(ID == 1 || ID == 5 || ID == 9)
			PlayerPrefs.SetString("User_"+ ID +"stLastBall", "BowlingBall_17");
		else if(ID == 2 || ID == 6 || ID == 10)
			PlayerPrefs.SetString("User_"+ ID +"stLastBall", "BowlingBall_3");
		else if(ID == 3 || ID == 7)
			PlayerPrefs.SetString("User_"+ ID +"stLastBall", "BowlingBall_19");
		else
			PlayerPrefs.SetString("User_"+ ID +"stLastBall", "BowlingBall_23");
		// Refreshes this slot from the new record before the menu rebuilds the selection list and
		// starts name entry.
		InitForID(ID);
		Menu.InitPlayerSelection();
		Menu.StartNameEntry();
	}
	
	public virtual void  Main (){
	}
}
