/*
 * Counts strikes and spares in PlayerPrefs and turns game events into achievement ids with a
 * percent done. It reports those ids to Game Center on iPhone and records completed ones locally.
 * Completed ids are queued and shown one at a time as a sliding badge, whose text comes from the
 * lang_ strings that ParseLanguage stores. Awake builds one Badge per line of the AchievementNames
 * resource, five to a page, and each badge's PlayerPrefs flag decides whether it looks earned.
 * LateUpdate, the page buttons and UpdateSelectedPage scroll that window between pages.
 */
using UnityEngine;

using Object = UnityEngine.Object;

[System.Serializable]
public class Achievements : MonoBehaviour {


public string tTag;

public GameObject Badge;

public SpriteText BadgeText;

public GameObject BadgeIcon;

/// <summary>
/// Ids waiting to be shown; NextAchievement takes them only while BadgeReady is true, so badges
/// appear one after another.
/// </summary>
public UnityScript.Lang.Array BadgeQueue = new UnityScript.Lang.Array();

/// <summary>
/// Cleared by NextAchievement while a badge is on screen, and set again by BadgeReadyToMove once it
/// has slid away.
/// </summary>
public bool BadgeReady = true;

public GameObject AchievementWindow;

public GameObject PrevButton;
public GameObject NextButton;

public UIPanelManager GUIParent;

/// <summary>
/// Window x for page p is DefaultPagePosition + PageSpacing * p, e.g. page 2 sits at 125 + 1200 =
/// 1325. Badges on page p are placed at x = -PageSpacing * p to match.
/// </summary>
private int DefaultPagePosition = 125;
private int PageSpacing = 600;
private int CurrentPage = 0;
/// <summary>
/// Set only by ParseAchievementNames; page buttons and swipes keep CurrentPage within
/// 0..PageCount-1.
/// </summary>
private int PageCount = 0;

/// <summary>
/// Press position and time of the current drag, used by LateUpdate for the drag offset and the
/// release speed.
/// </summary>
private Vector2 LastMousePosition = new Vector2();
private bool isMouseDown = false;
private float MouseTimeInput;

/// <summary>
/// Indexed by line number of the names file, so lines that are not key:value pairs leave null
/// entries.
/// </summary>
private Badge[] Slots;

public Camera GUI_Cam;

public void Awake () {

ParseAchievementNames();
ParseLanguage();
}

// Use this for initialization
public void Start () {

	// Suffix appended to every id reported to Game Center.
	tTag = PlayerPrefs.GetString("gameTag");
	Debug.Log("ACHIEVEMENT: tTag "+tTag);
}


public void LaunchAchievements () {
	
	// Falls back to the in-game panel when Game Center cannot be used, snapping the window to the
	// current page without animation.
	if (GameCenterBinding.isGameCenterAvailable() && GameCenterBinding.isPlayerAuthenticated()) {
		GameCenterBinding.showAchievements();
	}
	else {
		GUIParent.BringInImmediate("Achievements_Panel");
		UpdateSelectedPageImmediate();
	}
	
	Debug.Log("Launching Achievements");
}

public void StrikeAchievement(int streak) {

	// The career strike count persists across sessions, and each progress achievement gets its
	// share in percent. For example, the 5th strike reports gb_10_strikes at 50 and gb_100_strikes
	// at 5. Past 100 strikes nothing more is reported.
	int newVal = PlayerPrefs.GetInt("stStrikesTotal") + 1;
	PlayerPrefs.SetInt("stStrikesTotal",newVal);
	
	Debug.Log(" ACHIEVEMENT (stStrikesTotal): " + PlayerPrefs.GetInt("stStrikesTotal"));
	
	if (newVal == 1) {
		AwardAchievement("gb_strike_1",100);
		AwardAchievement("gb_10_strikes",(newVal/10f)*100);
		AwardAchievement("gb_100_strikes",(newVal/100f)*100);		
	}
	else if (newVal <= 10) {
		AwardAchievement("gb_10_strikes",(newVal/10f)*100);
		AwardAchievement("gb_100_strikes",(newVal/100f)*100);
	}
	else if (newVal <= 100) {
		AwardAchievement("gb_100_strikes",(newVal/100f)*100);
	}
	
	// Streak length picks exactly one streak achievement; streaks above five award none.
	if (streak == 2) {
		Debug.Log("ACH: Double");
		AwardAchievement("gb_double_1",100);
	}
	else if (streak == 3) {
		Debug.Log("ACH: Turkey");
		AwardAchievement("gb_turkey_1",100);
	}
	else if (streak == 4) {
		Debug.Log("ACH: Four Bagger");
		AwardAchievement("game_4X_a_row",100);
	}
	else if (streak == 5) {
		Debug.Log("ACH: Five Bagger");
		AwardAchievement("game_5X_a_row",100);
	}
}

public void SpareAchievement() {

	int newVal = PlayerPrefs.GetInt("stSparesTotal") + 1;
	PlayerPrefs.SetInt("stSparesTotal",newVal);
	
	Debug.Log(" ACHIEVEMENT (stSparesTotal): " + PlayerPrefs.GetInt("stSparesTotal"));
	
	// Spare 20 reports career_20_spares at exactly 100, which completes it; past 200 nothing is
	// reported.
	if (newVal <= 20) {
		AwardAchievement("career_20_spares",(newVal/20f)*100);
		AwardAchievement("career_200_spares",(newVal/200f)*100);
	}
	else if (newVal <= 200) {
		AwardAchievement("career_200_spares",(newVal/200f)*100);
	}
}

public void GameScoreAchievement(int gamescore) {

	Debug.Log("ACH: Game Score "+ gamescore);
		
	// Tiers are tested from the top, so only the highest one reached is awarded, e.g. 260 gives
	// game_score_250 but not game_score_200.
	if (gamescore == 300) {
		Debug.Log("ACH: Perfect Game");
		AwardAchievement("game_score_300",100);
	}
	else if (gamescore >= 250) {
		Debug.Log("ACH: 250 Game");
		AwardAchievement("game_score_250",100);
	}
	else if (gamescore >= 200) {
		Debug.Log("ACH: 200 Game");
		AwardAchievement("game_score_200",100);
	}
	else if (gamescore >= 150) {
		Debug.Log("ACH: 150 Game");
		AwardAchievement("game_score_150",100);
	}
	else if (gamescore >= 100) {
		Debug.Log("ACH: 100 Game");
		AwardAchievement("game_score_100",100);
	}		
}

public void GoldPinsAchievement(int gamepins) {

	Debug.Log("ACH: Golden Pins "+ gamepins);

	// Same highest-tier rule: 700 pins awards earn_gp_2 only, and below 100 nothing is awarded.
	if (gamepins >= 1000) {
		Debug.Log("ACH: 1000 Pins");
		AwardAchievement("earn_gp_5",100);
	}
	else if (gamepins >= 500) {
		Debug.Log("ACH: 500 Pins");
		AwardAchievement("earn_gp_2",100);
	}
	else if (gamepins >= 100) {
		Debug.Log("ACH: 100 Pins");
		AwardAchievement("earn_gp_1",100);
	}
}

public void SplitAchievement(string splitname) {

	Debug.Log("Split Achievement: "+ splitname);
	// Names must match exactly; an unknown name awards nothing.
	if (splitname == "7-10 Split") {
		AwardAchievement("split_goalpost",100);
	}
	else if (splitname == "Cincinnati") {
		AwardAchievement("split_2",100);
	}
	else if (splitname == "Woolworth") {
		AwardAchievement("split_3",100);
	}
	else if (splitname == "Dime Store") {
		AwardAchievement("split_4",100);
	}
	else if (splitname == "Sour Apple") {
		AwardAchievement("split_5",100);
	}
	else if (splitname == "Golden Gate") {
		AwardAchievement("split_6",100);
	}
	else if (splitname == "Christmas Tree") {
		AwardAchievement("split_7",100);
	}
	else if (splitname == "Baby Split") {
		AwardAchievement("split_8",100);
	}
	else if (splitname == "The Big Five") {
		AwardAchievement("split_9",100);
	}
	else if (splitname == "The Big Six") {
		AwardAchievement("split_10",100);
	}
	else if (splitname == "The Greek Church") {
		AwardAchievement("split_11",100);
	}
	else if (splitname == "Clothesline") {
		AwardAchievement("split_12",100);
	}
	else if (splitname == "6-7 Split") {
		AwardAchievement("split_13",100);
	}
	else if (splitname == "3-7 Split") {
		AwardAchievement("split_13",100);
	}
}

public void AwardAchievement(string achievementid, float percentdone) {

	// Game Center gets every report, partial or complete, with tTag appended to the id.
	if (Application.platform == RuntimePlatform.IPhonePlayer) {
		GameCenterBinding.reportAchievement(achievementid+tTag,percentdone);
	}
	
	// Locally, flag 1 means completed; once it is set, later awards skip the display, so each
	// badge pops up once.
	if (PlayerPrefs.GetInt(achievementid) != 1) {
		if (percentdone == 100) {
			PlayerPrefs.SetInt(achievementid,1);
		}
		DisplayAchievement(achievementid,percentdone);
	}
	
	Debug.Log("Achievement Awarded: " + achievementid+", "+percentdone);
}

public void DisplayAchievement(string achievementid, float percentdone) {

    	// Only exactly 100 queues a badge, so partial progress shows nothing; NextAchievement
    	// waits if a badge is already showing.
    	if (percentdone == 100) {
    		
       		// Display Achievement
       		BadgeQueue.Add(achievementid);
       		
        	Debug.Log("Display Achievement "+ achievementid +" "+BadgeQueue.length);
        	NextAchievement();
    	}      	
}

public void SlideBadgeOut() {
	
	// Runs 5 seconds after NextAchievement and slides the badge to y 150 over one second. On
	// completion, BadgeReadyToMove frees the slot and shows the next queued id.
	iTween.MoveTo(Badge, iTween.Hash("y",150,"time",1,"easetype","linear","ignoretimescale", true, "oncomplete", "BadgeReadyToMove", "oncompletetarget",gameObject));
}

public void BadgeReadyToMove() {
	
	BadgeReady = true;
	NextAchievement();
}


private void ParseLanguage() {

	var txt = Resources.Load("AppData", typeof(TextAsset)) as TextAsset;
	// Each line must be key:value with exactly one colon; other lines, including values that
	// contain a colon, are skipped. Values are stored under lang_ plus the key.
	var lines  = txt.text.Split('\n');
	
	Debug.Log("Language strings:");
	
	for (int y=0; y<lines.Length; y++) {
		var pair = lines[y].Split(':');
		
		if (pair != null && pair.Length == 2) {
			string key = pair[0];
			string data = pair[1];
			
			PlayerPrefs.SetString("lang_"+key,data);
		}
	}
}


public void NextAchievement() {
	
	if (BadgeReady && BadgeQueue.length > 0) {
	
		BadgeReady = false;
		
		// Pop removes the last element of the queue; adding "" turns it into a string.
		string bID = BadgeQueue.Pop() + "";
		
		BadgeText.Text = PlayerPrefs.GetString("lang_"+bID)+"";
		BadgeIcon.renderer.material.mainTexture = Resources.Load("Textures/"+bID, typeof(Texture2D)) as Texture2D;
	
		iTween.MoveTo(Badge, iTween.Hash("y",100,"time",.25f,"easetype","spring","ignoretimescale", true));
		Invoke("SlideBadgeOut",5);
	}
}


public void CheckAchievementsEarned() {

	// SetBadge restores the earned look first and unearned badges are then grayed out, so this
	// refreshes slots after flags change.
	for (int i=0; i<Slots.Length; i++) {
	
		if (Slots[i] == null) continue;
	
		Slots[i].SetBadge();
	
		if (PlayerPrefs.GetInt(Slots[i].name) != 0) {
			Slots[i].Desc.Text = Slots[i].EarnedInfo;
		}
		else {
			Slots[i].Desc.Text = Slots[i].NonEarnedInfo;
			Slots[i].GrayOut();
		}
	}
}

public void ParseAchievementNames() {

	Debug.Log("Building Achievements:");
	
	var txt = Resources.Load("AchievementNames", typeof(TextAsset)) as TextAsset;
	var earnedText = Resources.Load("AchievementEarned", typeof(TextAsset)) as TextAsset;
	var notEarnedText = Resources.Load("AchievementNotEarned", typeof(TextAsset)) as TextAsset;
	
	// All three resources are read by the same line index. The earned and not-earned files must
	// therefore list achievements in the same order and have at least as many lines as the names
	// file.
	var lines  = txt.text.Split('\n');
	var earnedLines  = earnedText.text.Split('\n');
	var notEarnedLines  = notEarnedText.text.Split('\n');
	
	int x = 0;
	int page = 0; 
	int count = 0;

	Slots = new Badge[lines.Length];
	
	// Parse Achievement Names
	
	for (x=0; x<lines.Length; x++) {
		var pair = lines[x].Split(':');
		var earnedPair = earnedLines[x].Split(':');
		var notEarnedPair = notEarnedLines[x].Split(':');
		
		if (pair != null && pair.Length == 2) {
			string key = pair[0];
			string data = pair[1];
			
			GameObject Achievement = Instantiate(Resources.Load("Prefabs/Badge", typeof(GameObject))) as GameObject;
			Achievement.name = key;
			
			Badge B = Achievement.GetComponent("Badge") as Badge;
			B.SetBadge();
			
			Slots[x] = B;
			
			B.Title.Text = data;
			B.name = key;
			
			B.EarnedInfo = earnedPair[1]+"";
			B.NonEarnedInfo = notEarnedPair[1]+"";
			
			B.Desc.renderCamera = GUI_Cam;
			
			if (PlayerPrefs.GetInt(key) != 0) {
				B.Desc.Text = B.EarnedInfo;
			}
			else {
				B.Desc.Text = B.NonEarnedInfo;
				B.GrayOut();
			}
			
			
			Achievement.transform.parent = AchievementWindow.transform;
			Vector3 tempPosition = Achievement.transform.position;
			// Five badges per page, 60 units apart downward from the window's y. Each page is
			// shifted left by PageSpacing, and all are placed at z 400.
			tempPosition.y = AchievementWindow.transform.position.y + (count * - 60);
			Achievement.transform.position = tempPosition;
			tempPosition = Achievement.transform.position;
			tempPosition.x = 0 - (PageSpacing * page);
			Achievement.transform.position = tempPosition;
			tempPosition = Achievement.transform.position;
			tempPosition.z = 400;
			Achievement.transform.position = tempPosition;
			
			count++;
			
			// Example: 12 valid lines fill pages 0 and 1 (PageCount 2) and leave 2 badges on page
			// 2, which the check below counts, giving 3.
			if (count == 5) {
				PageCount++;
				page++;
				count = 0;
			}
		}
	}
	
	//the last page may be part full
	if (count > 0)
		PageCount++;
	
	UpdateSelectedPage();
	
}

public void LateUpdate () {
	if (AchievementWindow == null || !AchievementWindow.active) return;

	if (Input.GetMouseButton(0)) {
		// Drags that start in the leftmost 17% of the screen are ignored.
		if (Input.mousePosition.x >= (Camera.main.pixelWidth * .17f)) {
			if (!isMouseDown) {
				isMouseDown = true;
				LastMousePosition = Input.mousePosition;
				MouseTimeInput = Time.time;
			}
			else {
				// While the button is held, delta is the drag as a fraction of screen width,
				// scaled by 500. For example, dragging left half a screen moves the window to x +
				// 250.
				float delta = ((Input.mousePosition.x - LastMousePosition.x)/Camera.main.pixelWidth);
				
				float newPos = ((DefaultPagePosition+(PageSpacing*CurrentPage))-(delta*500));
				Vector3 t = AchievementWindow.transform.position;
				t.x = newPos;
				AchievementWindow.transform.position = t;
			}
			// Returning here keeps the release logic below from running until the button is up.
			return;
		}
	}
	
	if (isMouseDown) {
		// A slow release (under 500 px/s) moves by the dragged distance rounded to whole pages:
		// 400 px gives (340 + 300) / 600 = 1 page. A fast one moves speed / 4000 * 5 pages, so
		// 2000 px/s gives 2. Leftward swipes advance, rightward ones go back.
		float mouseSpeed = (Input.mousePosition.x - LastMousePosition.x) / (Time.time-MouseTimeInput);
		float mouseSpeedClamped = Mathf.Clamp(Mathf.Abs(mouseSpeed), 0, 4000);
		int newPage = CurrentPage;
		
		if (mouseSpeedClamped < 500) {
			newPage = (int)((Mathf.Abs((Input.mousePosition.x)-LastMousePosition.x)*.85f+PageSpacing*.5f)/PageSpacing);
		} else {
			newPage = (int)((mouseSpeedClamped/4000f)*5);
		}
		
		if (mouseSpeed < 0) {
			newPage = CurrentPage+newPage;
		} else {
			newPage = CurrentPage-newPage;
		}
		
		CurrentPage = Mathf.Clamp(newPage, 0, PageCount-1);
		UpdateSelectedPage();
		isMouseDown = false;
	}
}

/// <summary>
/// Snaps to the current page, while UpdateSelectedPage tweens there over half a second. Both hide
/// Prev on the first page and Next on the last, so a single page hides both.
/// </summary>
public void UpdateSelectedPageImmediate() {
	int newPos = DefaultPagePosition+(PageSpacing*CurrentPage);
	
	Vector3 t = AchievementWindow.transform.position;
	t.x = newPos;
	AchievementWindow.transform.position = t;
	
	if (CurrentPage == 0) {
		PrevButton.active = false;
	} else {
		PrevButton.active = true;
	}
	
	if (CurrentPage == (PageCount-1)) {
		NextButton.active = false;
	} else {
		NextButton.active = true;
	}
}

public void UpdateSelectedPage() {
	var newPos = DefaultPagePosition+(PageSpacing*CurrentPage);
	
	iTween.MoveTo(AchievementWindow, iTween.Hash("x",newPos, "time", .5f, "easetype", "spring", "ignoretimescale", true ));
	
	if (CurrentPage == 0) {
		PrevButton.active = false;
	} else {
		PrevButton.active = true;
	}
	
	if (CurrentPage == (PageCount-1)) {
		NextButton.active = false;
	} else {
		NextButton.active = true;
	}
}

public void NextPage() {
	if (CurrentPage < (PageCount-1)) {
		CurrentPage++;
		UpdateSelectedPage();
	}
}

public void PrevPage()
{
	if (CurrentPage > 0) {
		CurrentPage--;
		UpdateSelectedPage();
	}
}

public void StopPanelMovement() {
	// Stops any running page tween and snaps to the current page before setting Mode back to Menu.
	iTween.Stop(AchievementWindow);
	Vector3 t = AchievementWindow.transform.position;
	t.x = DefaultPagePosition+(PageSpacing*CurrentPage);
	AchievementWindow.transform.position = t;
	Vector3 l = AchievementWindow.transform.localPosition;
	l.z = 160;
	AchievementWindow.transform.localPosition = l;
	
	PlayerPrefs.SetString("Mode","Menu");
}
}
