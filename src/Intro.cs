/*******************************************************************
 * Intro.cs
 * 
 * Implements the intro sequence for turning on the game.
 * Checks if its the first time we're playing the game
 * and if so defaults a few values in the player prefs.
 * 
 * Introduces and brings in the splash objects, images, logos etc.
 * Loads the splash screens if loaded dynamically.
 * Transitions to the menu
 * 
********************************************************************/

using UnityEngine;

/// <summary>
/// Awake writes first-start defaults; the first Update then either runs the splash slides or loads
/// the menu once any splash files are loaded.
/// </summary>
public class Intro : MonoBehaviour {
	
	//whether or not this is the latest version.
	bool IsLatest = true;
	
	//sets our player prefs values to defaults, ie, it's the first time the game has been played.
	//careful with setting it to true, you could throw all peoples preferences away.
	public bool	ResetStats = false;
	
	//how much money the player is provided with at the start of the game.
	public int StartMoney = 0;
	
	//how many power ups to give the player when he is first introduced to the game.
	public int StartPowerUpCount = 2;
	
	//the array of splash slides.
	public Texture2D[] Textures;
	
	//stores our position in the array.
	int SplashPos = 0;
	
	//the time between transitions of slides.
	float WaitTime = 3.0f;
	
	//the time taken to fade out and in the textures.
	public float TransitionTime = 1.0f;
	
	//stores a reference to the plane onto which we will apply the splash textures.
	public GameObject SplashObject;
	
	//stores the parent of the splash plane which we will need to rescale to fit.
	public GameObject ScaleObject;	
	
	//allows the player to skip on mouse or key
	public bool	AllowSkips = true;
	
	bool CheckForMouse = false;
	
	//splash loading.
	public bool LoadSplashTextures = false;
	public GameObject Loader;
	
	WWW[] WWWImageLoaders;
	
	bool CheckLoaders = false;
	
	bool LoadersFinished = false;
	
	// Use this for initialization
	public virtual void Awake () {		
		// Set on every launch, not only the first.
		PlayerPrefs.SetInt("PlayIntro",1);
		
		//having to set the color here because the interface designer
		//has no way of giving me a choice..
		if(SplashObject)
			SplashObject.renderer.material.color = Color.black;
		
		//do our start-up methods
		CheckFirstTime ();
		
		//fix some possible corruptions...
		DoubleCheckBalls();		
		
		//see if this is the latest version of the game
		IsLatestVersion();
		
		//now see if we want to load our splash screens
		if(LoadSplashTextures)
			LoadSplashScreens ();
	}
	
	// this either starts the splash processing
	// or simply transitions to the main menu, it depends if
	// there are any splash screens to process
	public virtual void DoSplash() {
		//process our splash slides
		Debug.Log("Start Splash");
		// Both a plane and at least one texture are needed; otherwise the menu loads at once.
		if((SplashObject) && (Textures.Length > 0)) {
			// Click-to-skip is armed only while slides are showing.
			CheckForMouse = true;			
			DisplaySplash();
		} else {
			//if there are no splashes to show, skip to the next level
			StartCoroutine(LoadMenu());
		}
	}
	
	public virtual void OnDestroy() {
	}
	
	//starts on the first splash texture and works through them.
	public virtual void LoadSplashScreens() {
		Debug.Log("LoadSplashScreens");
		
		//check how much splash files we got to work with...
		int splashNumber = 1;
		// Files are looked up as branding/splash1, splash2 and so on next to the data folder.
		// Counting stops at the first missing number, so splash1.png, splash2.jpg and splash4.png
		// give two slides.
		string strFilePNG = System.IO.Path.GetFullPath("" + Application.dataPath + "/../branding/splash" + splashNumber + ".png");
		string strFileJPG = System.IO.Path.GetFullPath("" + Application.dataPath + "/../branding/splash" + splashNumber + ".jpg");
		
 		while(System.IO.File.Exists(strFileJPG) || (System.IO.File.Exists(strFilePNG))) {
			Debug.Log("file exists " + strFileJPG + "   " + System.IO.File.Exists(strFileJPG));
			splashNumber++;
			strFilePNG = System.IO.Path.GetFullPath("" + Application.dataPath + "/../branding/splash" + splashNumber + ".png");
			strFileJPG = System.IO.Path.GetFullPath("" + Application.dataPath + "/../branding/splash" + splashNumber + ".jpg");
		}
		
		//remove our last try, because there will have been none left.
		splashNumber--;
		
		// With no files found, Textures keeps its inspector value and CheckLoaders stays false, so
		// Update goes straight to DoSplash.
		if(splashNumber > 0) {
			Debug.Log(splashNumber);
			 
			Textures = new Texture2D[splashNumber];
			WWWImageLoaders = new WWW[splashNumber];
		
			CheckLoaders = true;
			for(int i=0;i<Textures.Length;i++) {
				strFilePNG = System.IO.Path.GetFullPath("" + Application.dataPath + "/../branding/splash" + (i+1) + ".png");
				strFileJPG = System.IO.Path.GetFullPath("" + Application.dataPath + "/../branding/splash" + (i+1) + ".jpg");
				// A PNG takes precedence when both formats exist for one number.
				if(System.IO.File.Exists(strFilePNG))
					LoadTexture(i, "file://" + strFilePNG);
				else if(System.IO.File.Exists(strFileJPG))
					LoadTexture(i, "file://" + strFileJPG);
			}
		}
	}
	
	public virtual void LoadTexture(int index, string file) {
		Debug.Log("LoadTex " + index + " " + file);
		WWW www= new WWW(file);
		WWWImageLoaders[index] = www;
		// This texture is the target that LoadImageIntoTexture fills once every loader is done.
		Textures[index] = new Texture2D(www.texture.width, www.texture.height, www.texture.format, false);
	}
	
	//return to the main menu if the user clicks any buttons,
	//either mouse or keyboard
	public virtual void Update() {
		
		// Holding either mouse button starts the menu load; LoadMenu clears CheckForMouse right
		// away, so this fires once.
		if(CheckForMouse && AllowSkips) {
			if(Input.GetMouseButton(0) || Input.GetMouseButton(1)) {
				StartCoroutine(LoadMenu());
				return;
			}
		}
		
		//display the downloaded/packaged splash images as they're being loaded
		if((WWWImageLoaders!=null) && (CheckLoaders) && (!LoadersFinished) && (LoadSplashTextures)) {
			// No image is copied until every loader has finished.
			bool done = true;
			for(int i=0;i<WWWImageLoaders.Length;i++) {
				if(!WWWImageLoaders[i].isDone) {
					done = false;
					break;
				}
			}
			
			if(done) {
				// Set before DoSplash so this branch runs only once.
				LoadersFinished = true;
				//now the images are loaded, copy them into their textures
				for(int i=0;i<WWWImageLoaders.Length;i++)
					WWWImageLoaders[i].LoadImageIntoTexture(Textures[i]);
				DoSplash();
			}
		} else if((!LoadSplashTextures || !CheckLoaders) && (!LoadersFinished)) {
			// When no files are being loaded, the first frame starts the splash straight away.
			LoadersFinished = true;
			DoSplash();
		}
	}
	
	public virtual System.Collections.IEnumerator LoadMenu() {
		
		CheckForMouse = false;
		
		AsyncOperation async = Application.LoadLevelAsync("Main_Menu");
		yield return async;
	}
	
	//we display the splash texture here
	public virtual void DisplaySplash() {
		//let's make sure we dont advance past the end, otherwise load level menu
		if(SplashPos >= Textures.Length) {
			Destroy(ScaleObject);
			
			if(Loader)
				Loader.SetActiveRecursively(true);
			
			StartCoroutine(LoadMenu());
		} else {
			//scale our landscape
			if(ScaleObject) {
				float x = Textures[SplashPos].width;
				float y = Textures[SplashPos].height;				
				// Keeps the slide's aspect ratio on x only; a 1024x768 image gives x scale 1.333.
				float xy = (x/y);
				Vector3 scale = ScaleObject.transform.localScale;
				scale.x = xy;
				ScaleObject.transform.localScale = scale;
			}
			
			//our splash textures object is set to black by default using a material,
			//the material basically is just a colored plane with our splash texture on.
			SplashObject.renderer.material.SetTexture("_MainTex", Textures[SplashPos]);
			
			//do the fade in
			iTween.ColorTo(SplashObject, iTween.Hash("ignoretimescale", true, "color", Color.gray, "time", TransitionTime*0.5f, "oncomplete","BringNextSplash", "oncompletetarget",gameObject));
			
			SplashPos++;//next splash slide							
		}		
	}
	
	//bring in our next splash slide
	public virtual System.Collections.IEnumerator BringNextSplash() {
		// Each slide fades in over half of TransitionTime, holds for WaitTime, then fades out, so
		// with the defaults a slide lasts 0.5 + 3 + 0.5 = 4 seconds.
		yield return new WaitForSeconds(WaitTime);
		
		// Ignoring the time scale keeps the fades running even when time is paused.
		iTween.ColorTo(SplashObject, iTween.Hash("color", Color.black, "ignoretimescale", true, "time", TransitionTime*0.5f, "oncomplete","DisplaySplash", "oncompletetarget",gameObject));
	}
	
	//executes at the start of the game, before any buttons get pressed
	public virtual void CheckFirstTime() {
		
		Debug.Log ("Checking if first time starting");
			
		// Wiping everything also removes FirstStart, so the defaults below are written again.
		if(ResetStats)
			PlayerPrefs.DeleteAll();
		
		//check for the 'FirstStart' key, if it doesn't exist we know its the first time playing.
		//if its the first time, we insert the relative values to the player prefs and exit, then move on to load menu.
		if((!PlayerPrefs.HasKey ("FirstStart")))
		{		
			// These defaults are written only when FirstStart is missing.
			PlayerPrefs.SetInt("UserCount",1);			
			PlayerPrefs.SetString("DisplayBall","BowlingBall_17");
			PlayerPrefs.SetString("FirstStart","No");
			PlayerPrefs.SetInt("NumberPlayers",1);
			PlayerPrefs.SetInt("CurrentSelectedLevel",0);
			PlayerPrefs.SetInt("CurrentPlayer",1);
			
			// StartMoney is stored as the pins earned.
			PlayerPrefs.SetInt("skPinsEarned",StartMoney);
			PlayerPrefs.SetInt("skPinsSpent",0);
			PlayerPrefs.SetInt("skPinsPurchased",0);
			
			PlayerPrefs.SetString("SelectedPage","Page_0");
			
			//no power up and no players on to start
			PlayerPrefs.SetString("CurrentPowerUp", "");
			PlayerPrefs.SetInt("Player1On",0);
			PlayerPrefs.SetInt("Player2On",0);
			PlayerPrefs.SetInt("Player3On",0);
			PlayerPrefs.SetInt("Player4On",0);
	
			//music, voices etc are all on.
			PlayerPrefs.SetInt("MUSIC",1);
			PlayerPrefs.SetInt("COMM",1);
			PlayerPrefs.SetInt("SOUND",1);
			
			//delete follow and replay variables
			if(PlayerPrefs.GetInt("FOLLOW") != 0)
				PlayerPrefs.DeleteKey("FOLLOW");
			// GetInt returns 0 for a missing key, so these keys are deleted only when they hold a
			// nonzero value.
			if(PlayerPrefs.GetInt("REPLAY") != 0)
				PlayerPrefs.DeleteKey("REPLAY");
			
			//tutorial will play at start
			PlayerPrefs.SetInt("TUTORIAL",1);
			
			//setup the starting count of each power up
			PlayerPrefs.SetInt("PowerUpSteer",StartPowerUpCount);
			PlayerPrefs.SetInt("PowerUpBomb",StartPowerUpCount);
			PlayerPrefs.SetInt("PowerUpSplit",StartPowerUpCount);
			
			//check the version
			IsLatestVersion();
			
			//set the players name to 1-4 Up
			ResetNames();
			
			//now set stats to break even
			DefaultStats();
		}
	}
	
	/// <summary>
	/// Runs only on first start, after all other defaults are written.
	/// </summary>
	public virtual void DefaultStats() {
		PlayerPrefs.SetInt("stScoreAverage",0);
		PlayerPrefs.SetInt("stGPAverage",0);
		PlayerPrefs.SetInt("stHighScore",0);
		PlayerPrefs.SetInt("stGPHigh",0);
		PlayerPrefs.SetInt("stStrikesTotal",0);
		PlayerPrefs.SetInt("stSparesTotal",0);
		PlayerPrefs.SetInt("stTotalGamesPlayed",0);
		
		// split stats
		PlayerPrefs.SetInt("stSplitTotal",0);
		PlayerPrefs.SetInt("stSplitPicksTotal",0);	

		PlayerPrefs.SetString("stFavoriteBall","");	
	}
	
	/// <summary>
	/// Runs on every launch after CheckFirstTime; a stored ball name shorter than two characters is
	/// replaced by that player's default.
	/// </summary>
	public virtual void DoubleCheckBalls() {
		//fall back to know balls if things get messed up
		if(PlayerPrefs.GetString("Player1Ball").Length <= 1)
			PlayerPrefs.SetString("Player1Ball","BowlingBall_17");
		
		if(PlayerPrefs.GetString("Player2Ball").Length <= 1)
			PlayerPrefs.SetString("Player2Ball","BowlingBall_3");
		
		if(PlayerPrefs.GetString("Player3Ball").Length <= 1)
			PlayerPrefs.SetString("Player3Ball","BowlingBall_19");
		
		if(PlayerPrefs.GetString("Player4Ball").Length <= 1)
			PlayerPrefs.SetString("Player4Ball","BowlingBall_23");
	}
	
	public virtual void ResetNames() {
		PlayerPrefs.SetString("Player1Name","1UP");
		PlayerPrefs.SetString("Player2Name","2UP");
		PlayerPrefs.SetString("Player3Name","3UP");
		PlayerPrefs.SetString("Player4Name","4UP");
	}
	
	public virtual void IsLatestVersion() {
	}
	
	public virtual void Main() {
	}
}
