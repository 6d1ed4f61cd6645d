/*
 * Wraps GameCenterBinding calls for optional authentication at Start, score reporting, leaderboard
 * display and achievements. Score submission and the specific leaderboard both append the
 * "gameTag" player pref to a base ID, so both refer to the same tagged leaderboard.
 */
using UnityEngine;

public class High_Scores : MonoBehaviour {
	
	public bool	AuthenticatePlayerOnStart = false;
	
	public bool LaunchSpecificLeaderboard = false;
	public bool LaunchCombinedLeaderboard = true;
	
	string GameCenterID;
	
	// START
	public virtual void Start() {
			
		if(AuthenticatePlayerOnStart) {
			GameCenterBinding.authenticateLocalPlayer();
			Debug.Log("Authenticating Player...");
		}
	}
	
	// Submit Score
	public virtual void SubmitScore(int Score, string LeaderboardsID) {
		Debug.Log("Is game free? "+PlayerPrefs.GetInt("gameFree"));
		Debug.Log("Game tag: "+PlayerPrefs.GetString("gameTag"));
		
		// The tag is appended as is: base ID "A" with gameTag "B" reports to "AB".
		string LBinstance = LeaderboardsID + PlayerPrefs.GetString("gameTag");
		
		GameCenterBinding.reportScore(Score, LBinstance);
		Debug.Log("Submitting Score: " + LBinstance);
	}
	
	public virtual void LaunchLeaderboards() {
		Debug.Log("LaunchLeaderboards");
			
		// The specific flag wins over the combined one, and with both off nothing is shown; the
		// scene must contain an object named LevelSettings.
		if(LaunchSpecificLeaderboard) {
			LevelSettings Settings = (LevelSettings)GameObject.Find("LevelSettings").GetComponent("LevelSettings");			
			GameCenterID = Settings.GameCenterID + PlayerPrefs.GetString("gameTag");
			GameCenterBinding.showLeaderboardWithTimeScopeAndCategory(GameCenterLeaderboardTimeScope.Today, GameCenterID);
		
			Debug.Log("Launching LeaderBoards for GameCenter ID " + GameCenterID);
		}
		else if(LaunchCombinedLeaderboard) {
			GameCenterBinding.showLeaderboardWithTimeScope(GameCenterLeaderboardTimeScope.Week);
			Debug.Log("Launching LeaderBoards for All ");
		}
			
	}
	
	public virtual void LaunchAchievements() {
		GameCenterBinding.showAchievements();
		Debug.Log("Launching Achievements ");
	}
}
