using UnityEngine;
using System;


[Serializable]
public class game : MonoBehaviour {

	//maintain restart and nextLevel to prevent motions when moving between scenes
	bool restartLevel;
	bool nextLevel;

	//if true, time will start counting
	bool setTimer;

	float timer;
	public float timerDelay;

	//flag to run the timer
	bool runTimer = true;

	//config variable: time left to be set per scene
	[HideInInspector]
	public float timeLeft;

	//config variable: time left to be set per scene, decided on IAP state
	public float timeLeftIAP;

	//config variable: time to be matched to obtain a 3 star rating
	public float timeFor3Star;

	//config variable: time to be matched to obtain a 2 star rating
	public float timeFor2Star;

	//variable holding the star rating finally
	int starRating;

	//flag used to make sure only 1 type of save happends per scene playthrough
	bool isSaved;

	//to be deprecated start\\
	int min;
	int sec;
	//to be deprecated end  \\

	//maintain copy of GUI skins that can be shared across game
	public GUISkin skin;

	//when true, game will stop and display the end screen
	bool outOfTime;

	//when true, game will stop and display the end screen
	bool crashed;

	//when true, game will stop and display the end screen
	bool cargoLost;

	// GameObject of either trailer or car
	GameObject trailerObject;
	GameObject carObject;


	//is the car parked
	[HideInInspector]
	public bool carParked;

	//is the trailer parked
	[HideInInspector]
	public bool trailerParked;

	//car script for running pauses and and destory its components
	Car2 carScript;

	//to decipher whether to check for the trailer to be parked as well
	[HideInInspector]
	public bool parkTrailerAsWell;

	//is this scene is trailer or not
	[HideInInspector]
	public bool isTrailer;

	//connection status: useful for mock up harvester
	[HideInInspector]
	public bool connected;

	//texture maintainers that display objective
	public Texture2D objTrailer;

	//decides which texture to view
	int currObj;

	//object rect
	public Rect objRect;

	//help texture
	public Texture2D helpTexture;


	//end screen for act1 scenes

		//crashRect maintainer
		public Rect crashRect;
		private Rect crashRectCorrected;

		//cluster of code maintaining the 3 screen graphics

		//accounting for implace background under all 3 end screens
		public Texture2D endScreenBG;
		public Rect endScreenRect;
		private Rect endScreenRectCorrected;

		//restart button texture and rect setup
		public Texture2D restartTexture;
		public Rect restartRect;
		private Rect restartRectCorrected;

		//home button texture and rect setup
		public Texture2D homeTexture;
		public Rect homeRect;
		private Rect homeRectCorrected;

		//level select button texture and rect setup
		public Texture2D levelTexture;
		public Rect levelRect;
		private Rect levelRectCorrected;

		//nextLevel button texture and rect setup
		public Texture2D nextLevelTexture;
		public Rect nextLevelRect;
		private Rect nextLevelRectCorrected;

		//star BG for rating for clear config
		public Rect starBGRect;
		private Rect starBGRectCorrected;

		//star rating rect for clear config
		public Rect starRect;
		private Rect starRectCorrected;


	//timer BG maintainer
	public Texture2D timerBG;
	public Rect timerBGRect;


	//pause button texture and rect setup
	public Texture2D pauseTextureOn;
	public Texture2D pauseTextureOff;
	private Texture2D pauseTexture;



	//free game button texture and rect setup
	public Texture2D freegame;
	public Rect freeRect;
	public Rect freeClearRect;

	private Rect freeRectCorrected;

	//audio button texture and rect setup
	public Texture2D audioOn;
	public Texture2D audioOff;
	private Texture2D audioTexture;

	//screen resolution oritentation checks
	public float originalWidth = 640;
	public float originalHeight = 400;

	Vector3 scale;

	//are we showing the help
	bool help;

	//used to make sure the unity ads are shown only once
	bool  isAdShown;

	//Screen setup and resolution info
	float sWidth;
	float sHeight;
	float sScale;

	public Rect timeLabelRect;

	//Aspect ratio maintainers
	float aspectRatio;
	public float offsetValue = 500;
	public float centreOffsetValue = 500;


	//sound maintainers
	AudioSource crashSound;
	AudioSource clickSound;

	public virtual void Awake () {

		// Scenes need objects tagged "car" (with Car2) and "click" (with an AudioSource).
		// FindGameObjectWithTag returns null otherwise and the GetComponent call throws.
		carScript = GameObject.FindGameObjectWithTag("car").GetComponent<Car2>();
		crashSound = GetComponent<AudioSource>();

		currObj = 0;

		// Sound defaults to on for a first run. The stored int (0 or 1) is used directly as the
		// listener volume.
		if(!PlayerPrefs.HasKey("GameSound"))
			PlayerPrefs.SetInt("GameSound",1);

		AudioListener.volume = PlayerPrefs.GetInt("GameSound");

		if(AudioListener.volume == 1)
			audioTexture = audioOn;
		else
			audioTexture = audioOff;

		clickSound = GameObject.FindGameObjectWithTag("click").GetComponent<AudioSource>();
	}

	public virtual void  Start (){
		GameObject trailer = GameObject.FindGameObjectWithTag("trailer");

		// Either purchase replaces the scene's time with timeLeftIAP. This runs in Start, after
		// every Awake.
		if(Globals.IAP.IAP_EXTRA_TIME || Globals.IAP.IAP_UNLOCK_ALL)
			timeLeft = timeLeftIAP;

		// Only a "trailer"-tagged object marks a trailer scene. Trailer parking is required only
		// if an active "parkspot" also exists.
		if(trailer)
		{
			isTrailer = true;
			GameObject parkSpot = GameObject.FindGameObjectWithTag("parkspot");
			if(parkSpot && parkSpot.active == true)
				parkTrailerAsWell = true;
		}

		pauseTexture = pauseTextureOn;
	}

	public virtual void Update () {

		// min and sec come from timeLeft before this frame's decrement, and FormatTime reads them.
		// For example, 125.7 gives min 2 and sec 5, shown as "02:05".
		min = (int) (timeLeft / 60);
		sec = (int) (timeLeft % 60);


		if (runTimer == true)
		{
		if (timeLeft <= 0)
		{
			timeLeft = 0;
			// OutOfTime clears runTimer, so this branch fires only once and timeLeft stays clamped
			// at 0.
			OutOfTime();
		}
		else
		{
			// Time.deltaTime is 0 while the pause button holds Time.timeScale at 0, and runTimer
			// is also cleared then.
			timeLeft -= Time.deltaTime;
		}
		}


		// Objective 1 (objTrailer) is shown only while a trailer scene's trailer is unhooked.
		if(isTrailer && connected == false)
			currObj = 1;
		else
			currObj = 0;

		if(isTrailer)
		{
			
			// In a trailer scene, parking counts only once the trailer is connected. With an
			// active "parkspot" the trailer must be parked too.
			if(connected)
			{
			if(parkTrailerAsWell)
			{
					if(carParked && trailerParked)
						NextLevel();
			}
			else
			{
					if(carParked)
						NextLevel();
			}
			}
		}
		else
		{
			if(carParked)
				NextLevel();
		}
	}

	public virtual void Pause(){

		carScript.Pauses();

	}

	public virtual void OutOfTime(){
		outOfTime = true;
		setTimer = true;
		currObj = 0;
		runTimer = false;
		carScript.OutOfTime();
		if(!isAdShown)
			isAdShown = true;
	}

	public virtual void CargoLost(){
		cargoLost = true;
		setTimer = true;
		currObj = 0;
		runTimer = false;
		if(!isAdShown)
			isAdShown = true;
	}

	public virtual void Crashed(){
		crashed = true;
		setTimer = true;
		currObj = 0;
		runTimer = false;
		crashSound.Play();
		if(!isAdShown)
			isAdShown = true;
	}

	public virtual void NextLevel() {

		handleSaving();

		nextLevel = true;
		setTimer = true;
		runTimer = false;
		currObj = 0;
		carScript.Clear();

		if(!isAdShown)
			isAdShown = true;

	}
	
	public virtual void handleSaving() {

		// While the car stays parked, NextLevel runs every frame; this guard keeps the rating and
		// save to the first call.
		if(isSaved)
			return;

		starRating = 1;

		// Thresholds are inclusive and assume timeFor3Star >= timeFor2Star. With 60 and 30,
		// finishing at 45 seconds left gives 2 stars, at 60 gives 3, and at 29.9 gives 1.
		if(timeLeft >= timeFor3Star ){ //3star check
			starRating = 3;
		}
		else if ( timeLeft >= timeFor2Star ){ //2star check
			starRating = 2;
		}
		else
		{ //1 star rating already set
		}

		SaveHelper saveHelper = GetComponent<SaveHelper>();
		// Build scenes 0 and 1 are the home and level-select screens (see the buttons below), so
		// scene 2 is saved as level 0. A SaveHelper must sit on this same GameObject, or the
		// lookup gives null.
		saveHelper.OnLevelComplete(Application.loadedLevel - 2, starRating);
		isSaved = true;
	}

	public virtual void  RestartLevel (){
		// A restart from the pause screen must not carry the paused time scale into the new scene.
		Time.timeScale = 1f;
		Application.LoadLevel(Application.loadedLevel);
		
	}

	public virtual void LoadNewLevel () {

		int number = Application.levelCount;
		int level = Application.loadedLevel;
	
		// number becomes the last build index. From the last scene play wraps to the level select:
		// with 10 scenes, index 9 loads scene 1.
		number = number - 1;
		
		if(level < number)
		{
			Application.LoadLevel(level + 1);
		}
		else
		{
			Application.LoadLevel(1);
		} 
	}

	public virtual void OnGUI () {

		aspectRatio = (1.0f * Screen.width)/Screen.height;

		// At aspect 1.25 there is no shift. At 16:9 with offsetValue 500, (1.25 - 1.778) * 500 is
		// about -264, and subtracting it pushes the right-side buttons 264 virtual units right.
		// centreOffset does the same for centred items using centreOffsetValue.
		float offset = (1.25f - aspectRatio) * offsetValue;

		float centreOffset = (1.25f - aspectRatio) * centreOffsetValue;
		//Apply Scale Factor

		scale.y = Screen.height / originalHeight;
		// Uniform scale taken from height only. A 800-pixel-tall screen gives 2, so the virtual
		// width grows with the aspect ratio.
		scale.x = scale.y;
		scale.z = 1;

		sWidth = Screen.width;
		sHeight = Screen.height;

		// Saved and restored at the end so the scale matrix does not leak into other OnGUI
		// drawing.
		Matrix4x4 svMat = GUI.matrix;
		GUI.matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, scale);

		GUI.skin = skin;

		//=============================Timer BG
		Rect correctedTimerBGRect = timerBGRect;
		correctedTimerBGRect.x -= centreOffset;
		GUI.DrawTexture(correctedTimerBGRect, timerBG);
		
		//=============================Timer
		string timeString = FormatTime();
		GUI.Label(new Rect(-260 - centreOffset,13,0,0),timeString, "time");
		//=============================end of Timer

		if(GUI.Button( new Rect(20,20,100,100),pauseTexture, "pause"))
		{
			clickSound.Play();

			// Pausing is ignored once the car has crashed, parked, lost its cargo or run out of time.
			if(!crashed && !carParked && !outOfTime && !cargoLost)
			{

			if(help == true)
			{
				help = false;
				setTimer = true;
				runTimer = true;
				Time.timeScale = 1f;
				pauseTexture = pauseTextureOn;
			}
			else
			{
				help = true;
				setTimer = false;
				runTimer = false;
				// timeScale 0 freezes physics and deltaTime until the button is pressed again.
				Time.timeScale = 0;
				pauseTexture = pauseTextureOff;
			}

			}


		}

		// Hidden on these end screens, which draw their own restart button.
		if(!crashed && !outOfTime )
		{
			if(GUI.Button( new Rect(140,30,400,100),restartTexture, "Restart"))
			{
				clickSound.Play();
				RestartLevel();
			}

		}

		//=============================Sounds
		if(GUI.Button( new Rect(1020 - offset,20,100,100),audioTexture, "Audio"))
		{
			clickSound.Play();

			// The setting is stored as 0 or 1 under "GameSound" and read back in Awake.
			if(AudioListener.volume != 0)
			{
				AudioListener.volume = 0;
				PlayerPrefs.SetInt("GameSound",0);
				audioTexture = audioOff;
			}
			else
			{
				AudioListener.volume = 1;
				PlayerPrefs.SetInt("GameSound",1);
				audioTexture = audioOn;
			}
		}
		//=============================End Sounds


		//===============================Car Parked Status
		if(!carParked)
		{
			GUI.Label(new Rect(1050 - offset,300,150,78), string.Empty, "cnpark");
		
				
		}
		else
		{
			GUI.Label(new Rect(1050 - offset,300,150,78), string.Empty, "cpark");
		}

		if(parkTrailerAsWell)
		{
			if(connected)
			{
				if(!trailerParked)
				{
					GUI.Label(new Rect(1010 - offset,440,217,30), string.Empty, "tnpark");
				}
				else
				{
					GUI.Label(new Rect(1010 - offset,440,217,30), string.Empty, "tpark");
				}
			}
			else
			{
				if(!trailerParked)
				{
					GUI.Label(new Rect(1010 - offset,440,217,30), string.Empty, "tnpark");
				}
				else
				{
					GUI.Label(new Rect(1010 - offset,440,217,30), string.Empty, "tpark");
				}

			}

		}

		//=============================End Status

		//=============================objective
		Texture2D currObjectiveTexture = null;

		if(currObj == 1)
			currObjectiveTexture = objTrailer;

		if(currObjectiveTexture != null)
			GUI.DrawTexture(objRect,currObjectiveTexture);
		//=============================end of objective



		//=============================end screens
		if(crashed == true)
		{
			//=============================Crashed

			endScreenRectCorrected = endScreenRect;
			endScreenRectCorrected.x -=centreOffset;
			
			GUI.DrawTexture(endScreenRectCorrected,endScreenBG);
			
			crashRectCorrected = crashRect;
			crashRectCorrected.x -=centreOffset;
			GUI.Label(crashRectCorrected,string.Empty,"crashed");
			
			restartRectCorrected = restartRect;
			restartRectCorrected.x -=centreOffset;
			if(GUI.Button( restartRectCorrected,restartTexture, "Restart"))
			{
				clickSound.Play();
				RestartLevel();
			}
			
			homeRectCorrected = homeRect;
			homeRectCorrected.x -=centreOffset;
			if(GUI.Button( homeRectCorrected,homeTexture, "home"))
			{
				clickSound.Play();
				Application.LoadLevel(0);

			}


			levelRectCorrected = levelRect;
			levelRectCorrected.x -=centreOffset;
			if(GUI.Button( levelRectCorrected,levelTexture))
			{
				clickSound.Play();
				Application.LoadLevel(1);
			}
			
			if(Globals.IAP_SUPPORTED_ANDROID)
			{
			}

			freeRectCorrected = freeRect;
			freeRectCorrected.x -=centreOffset;
			if(GUI.Button( freeRectCorrected,freegame, "free game"))
			{
				clickSound.Play();
				GameObject.Find("HarvesterCam").SendMessage("ShowFreeGames");
			}

			//=============================End of Crashed
		}
		else if (outOfTime == true){
			//=============================Out of Time

			endScreenRectCorrected = endScreenRect;
			endScreenRectCorrected.x -=centreOffset;
			
			GUI.DrawTexture(endScreenRectCorrected,endScreenBG);
			
			crashRectCorrected = crashRect;
			crashRectCorrected.x -=centreOffset;
			GUI.Label(crashRectCorrected,string.Empty,"outoftime");
			
			restartRectCorrected = restartRect;
			restartRectCorrected.x -=centreOffset;
			if(GUI.Button( restartRectCorrected,restartTexture, "Restart"))
			{
				clickSound.Play();				RestartLevel();
			}
			
			homeRectCorrected = homeRect;
			homeRectCorrected.x -=centreOffset;
			if(GUI.Button( homeRectCorrected,homeTexture, "home"))
			{
				clickSound.Play();
				Application.LoadLevel(0);
			}
			
			
			levelRectCorrected = levelRect;
			levelRectCorrected.x -=centreOffset;
			if(GUI.Button( levelRectCorrected,levelTexture))
			{
				clickSound.Play();
				Application.LoadLevel(1);
			}

			if(Globals.IAP_SUPPORTED_ANDROID)
			{
			}

			freeRectCorrected = freeRect;
			freeRectCorrected.x -=centreOffset;
			if(GUI.Button( freeRectCorrected,freegame, "free game"))
			{
				clickSound.Play();
				GameObject.Find("HarvesterCam").SendMessage("ShowFreeGames");
			}

			
			//=============================End of Out of Time

		}else if(cargoLost == true){
			//=============================Cargo Lost


			endScreenRectCorrected = endScreenRect;
			endScreenRectCorrected.x -=centreOffset;
			
			GUI.DrawTexture(endScreenRectCorrected,endScreenBG);
			
			crashRectCorrected = crashRect;
			crashRectCorrected.x -=centreOffset;
			GUI.Label(crashRectCorrected,string.Empty,"cargolost");
			
			restartRectCorrected = restartRect;
			restartRectCorrected.x -=centreOffset;
			if(GUI.Button( restartRectCorrected,restartTexture, "Restart"))
			{
				clickSound.Play();				RestartLevel();
			}
			
			homeRectCorrected = homeRect;
			homeRectCorrected.x -=centreOffset;
			if(GUI.Button( homeRectCorrected,homeTexture, "home"))
			{
				clickSound.Play();
				Application.LoadLevel(0);
			}
			
			
			levelRectCorrected = levelRect;
			levelRectCorrected.x -=centreOffset;
			if(GUI.Button( levelRectCorrected,levelTexture))
			{
				clickSound.Play();
				Application.LoadLevel(1);
			}

			if(Globals.IAP_SUPPORTED_ANDROID)
			{
			}

			freeRectCorrected = freeRect;
			freeRectCorrected.x -=centreOffset;
			if(GUI.Button( freeRectCorrected,freegame, "free game"))
			{
				clickSound.Play();
				GameObject.Find("HarvesterCam").SendMessage("ShowFreeGames");
			}
			
			
			//=============================End of Cargo Lost

		}
		if(nextLevel == true){
			//=============================Level Complete

			endScreenRectCorrected = endScreenRect;
			endScreenRectCorrected.x -=centreOffset;
			// Taller background on the clear screen so it also covers the stars and next-level
			// button.
			endScreenRectCorrected.height = 640;
			GUI.DrawTexture(endScreenRectCorrected,endScreenBG);
			
			crashRectCorrected = crashRect;
			crashRectCorrected.x -=centreOffset;
			GUI.Label(crashRectCorrected,string.Empty,"clear");
			
			starBGRectCorrected = starBGRect;
			starBGRectCorrected.x -=centreOffset;
			GUI.Label(starBGRectCorrected,string.Empty,"starBG");
			
			string starStyle = string.Empty;
			
			// Any rating other than 1 or 2 shows three stars.
			if(starRating == 1)
				starStyle = "1star";
			else if (starRating == 2)
				starStyle = "2star";
			else
				starStyle = "3star";
			
			starRectCorrected = starRect;
			starRectCorrected.x -=centreOffset;
			GUI.Label(starRectCorrected,string.Empty,starStyle);
			
			restartRectCorrected = restartRect;
			restartRectCorrected.x -=centreOffset;
			if(GUI.Button( restartRectCorrected,restartTexture, "Restart"))
			{
				clickSound.Play();				RestartLevel();
			}
			
			homeRectCorrected = homeRect;
			homeRectCorrected.x -=centreOffset;
			if(GUI.Button( homeRectCorrected,homeTexture, "home"))
			{
				clickSound.Play();
				Application.LoadLevel(0);
			}
			
			
			levelRectCorrected = levelRect;
			levelRectCorrected.x -=centreOffset;
			if(GUI.Button( levelRectCorrected,levelTexture))
			{
				clickSound.Play();
				Application.LoadLevel(1);
			}

			if(Globals.IAP_SUPPORTED_ANDROID)
			{
			}

			nextLevelRectCorrected = nextLevelRect;
			nextLevelRectCorrected.x -=centreOffset;
			if(GUI.Button( nextLevelRectCorrected,nextLevelTexture, "free game"))
			{
				clickSound.Play();
				LoadNewLevel();
			}

			freeRectCorrected = freeClearRect;
			freeRectCorrected.x -=centreOffset;
			if(GUI.Button( freeRectCorrected,freegame, "free game"))
			{
				clickSound.Play();
				GameObject.Find("HarvesterCam").SendMessage("ShowFreeGames");
			}
			
			//=============================End of Next Level
		}
		//=============================End of End Screens


		if(help == true)
		{
			//=============================help
			GUI.Label(new Rect(384 - centreOffset,200,512,512),helpTexture,"help");
			//=============================End of Help	
		}

		GUI.matrix = svMat;
	}

	public virtual void PurchaseNoAds(){
	}

	public virtual string FormatTime(){

		string cstr = null;

		// Zero-pads to two digits: min 5 and sec 7 give "05:07". Minutes of 100 or more print in
		// full.
		if(min < 10)
			cstr = "0" + min.ToString() + ":";
		else
			cstr = min.ToString() + ":";
		
		if(sec < 10)
			cstr = cstr + "0" + sec.ToString();
		else
			cstr = cstr + sec.ToString();

		return cstr;
	}
}
