// Stands in for Prime31's GameCenterBinding (iOS Game Center), which this machine has not: never available, logs what it would send.
using UnityEngine;

public enum GameCenterLeaderboardTimeScope { Today, Week, AllTime }

public static class GameCenterBinding
{
	/// <summary>
	/// Returns a fixed false, while Prime31's binding asks the iOS device whether Game Center is
	/// there.
	/// </summary>
	public static bool isGameCenterAvailable() { return false; }
	public static bool isPlayerAuthenticated() { return false; }
	public static void authenticateLocalPlayer() { Debug.Log("Game Center not available: cannot authenticate the local player"); }
	public static void reportScore(long score, string leaderboardId) { Debug.Log("Game Center not available: score " + score + " for board " + leaderboardId + " not sent"); }
	public static void reportAchievement(string achievementId, float percentComplete) { Debug.Log("Game Center not available: achievement " + achievementId + " at " + percentComplete + "% not sent"); }
	public static void showAchievements() { Debug.Log("Game Center not available: achievements not shown"); }
	public static void showLeaderboardWithTimeScope(GameCenterLeaderboardTimeScope timeScope) { Debug.Log("Game Center not available: leaderboards (" + timeScope + ") not shown"); }
	public static void showLeaderboardWithTimeScopeAndCategory(GameCenterLeaderboardTimeScope timeScope, string category) { Debug.Log("Game Center not available: board " + category + " (" + timeScope + ") not shown"); }
}
