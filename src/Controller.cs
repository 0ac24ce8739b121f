/*
 * Persistent singleton that holds game settings, tuning values and saved player preferences. On
 * Start it loads the JSON save file, or sets first-run defaults, and writes it straight back, so
 * each launch counts one more session. Connections calls StartGooglePlayServices and LoadMenu
 * during the splash scene. The rating popup's result is saved as soon as the dialog closes.
 */
using System;
using System.IO;

using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.GameCenter;

using GooglePlayGames;
using GooglePlayGames.BasicApi;


public class Controller : MonoBehaviour {

	public static Controller control;

	// Flags
	public bool TUTORIAL;
	public bool internetConnection;

    // Settings
    public Character[] chars;
	public int currentCharacter;

	public bool music;
	public bool sfx;

	public int adCounter;
	public int adFrequency = 5;

	public bool removeAds;

	public bool hasRated;
	public bool initialLearning;
	public int sessionCount;


    // Settings
    public int megaComboTarget = 30;
    public int megaComboInterval = 10;

    public int stripSpeed = -8;

    public int specialChance = 2;


    // Increase time between rectangles

    public float r_final_time_between_boxes = 0.5f;
    public float r_increase_over_boxes = 200f;

    public float cm_final_time_between_boxes = 0.5f;
    public float cm_increase_over_boxes = 20f;



    // Use this for initialization
    void Awake () {

        // vSync is switched off so the 60 fps target applies instead of the display refresh rate.
        QualitySettings.vSyncCount = 0;
        Application.targetFrameRate = 60;

        if (control == null)
        {
            DontDestroyOnLoad(this.gameObject);

            control = this;
        }
        else if (control != this)
        {
            Destroy(this.gameObject);
        }
    }

	void OnEnable() {
		GameCenterPlatform.ShowDefaultAchievementCompletionBanner(true);
	}

	// Use this for initialization
	void Start () {

		Load ();
	
	}




	public void Save() {

		print ("-----SAVE TO LOCAL DATA-----");

		// Only these six fields are written; TUTORIAL, initialLearning and the tuning values are
		// not saved.
		SavedData data = new SavedData ();

		// Save variables
		data.music = music;
		data.sfx = sfx;
		data.adCounter = adCounter;
		data.removeAds = removeAds;
		data.hasRated = hasRated;
		data.sessionCount = sessionCount;

		File.WriteAllText (Application.persistentDataPath + "/sd.dat", JsonUtility.ToJson (data));


	}


	public void Load() {

		SavedData data = null;

		if (File.Exists (Application.persistentDataPath + "/sd.dat")) {

			print ("-----LOAD LOCAL DATA-----");

			try {
				data = JsonUtility.FromJson<SavedData> (File.ReadAllText (Application.persistentDataPath + "/sd.dat"));
			} catch (ArgumentException) {
				data = null;
			}

		}

		if (data != null) {

			// Load saved variables
			music = data.music;
			sfx = data.sfx;
			adCounter = data.adCounter;
			removeAds = data.removeAds;
			hasRated = data.hasRated;
			// Each load counts one session: a stored 3 becomes 4, which the Save below writes
			// back.
			sessionCount= data.sessionCount + 1;

		} else {

			print ("-----NO LOCAL DATA/FIRST TIME SETUP-----");

			// Set default variable values
			TUTORIAL = true;
			music = true;
			sfx = true;
			adCounter = 0;
			removeAds = false;
			hasRated = false;
			initialLearning = true;
			sessionCount = 0; // set to zero since save will increment it

		}


		// Saving on every load keeps the new session count and creates the file on the first run.
		Save ();

	}


	public void LoadMenu() {

		// Only the splash scene moves on to the menu; calls from any other scene do nothing.
		if(SceneManager.GetActiveScene().buildIndex == 0) {
			SceneManager.LoadScene (1);
		}

	}




    public void UpdateMegaComboTarget () {
        // Raises the score controller's target by the interval; with the default of 10, a target
        // of 30 becomes 40.
        ScoreController.sc.megaComboTarget += megaComboInterval;
    }



    public void StartGameCenter() {
        Social.localUser.Authenticate(ProcessAuthentication);
    }


	public void ShowRateGamePopup() {

		MobileNativeRateUs rate = new MobileNativeRateUs ("Like Beat Bash?", "Give us a rating for support!");

		rate.SetAppleId ("YOUR_APPLE_APP_ID");
		rate.SetAndroidAppUrl ("https://play.google.com/store/apps/details?id=com.example.game");
		rate.OnComplete += OnRatePopUpClose;

		rate.Start ();

	}




	private void OnRatePopUpClose(MNDialogResult result) {

		switch (result) {
		case MNDialogResult.RATED:

			hasRated = true;

			break;

		case MNDialogResult.REMIND:

			// Choosing to be reminded sets the session count back to zero, while rating and
			// declining both set hasRated.
			sessionCount = 0;


			break;

		case MNDialogResult.DECLINED:

			hasRated = true;

			break;


		}

		Save ();

	}



	void ProcessAuthentication(bool success) {

		// Only marks the game-account step done for Connections; the success value is ignored.
		Connections.gameAccountCheck = true;

	}



	public void StartGooglePlayServices() {

		print ("--------Atempting to start Google Play Services---------");

		PlayGamesClientConfiguration config = new PlayGamesClientConfiguration
			.Builder()
			.Build();

		// Activate Google Play Games
		PlayGamesPlatform.InitializeInstance(config);

		// enables debugging output
		PlayGamesPlatform.DebugLogEnabled = true;

		PlayGamesPlatform.Activate();


		// Authenticate
		print ("Authenticating...");
		PlayGamesPlatform.Instance.localUser.Authenticate ((bool success) => {
			if (success) {
				Debug.Log ("Sign in Successful");

			} else {
				Debug.Log("failed to sign in");
			}
			// Set after either outcome, so a failed sign-in still lets the splash scene move on.
			Connections.gameAccountCheck = true;

		});


	}




}
