/*
 * Persistent singleton that checks connectivity after each scene load and starts the online
 * services that scene needs. On the splash scene (index 0) it waits until four static flags (ads,
 * purchasing, game account, PlayFab) are all true and then asks Controller to load the menu.
 * Without a connection it sets all four at once, so the splash does not block. The menu scene
 * re-initializes only purchasing, and the gameplay scene only ads.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using UnityEngine.Advertisements;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;

public class Connections : MonoBehaviour {

	public static Connections check = null;
	
	public bool internetConnection;

	public static bool adsCheck = false;
	public static bool purchasingCheck = false;
	public static bool gameAccountCheck = false;
	public static bool playfabCheck = false;


	// Use this for initialization
	void Awake () {
	
		if(check == null) {

			DontDestroyOnLoad (gameObject);
			check = this;

		} else if(check != this) {

			Destroy (gameObject);

		}


        // Only the surviving instance subscribes, so a destroyed duplicate never handles scene
        // loads.
        if(check == this) {
            SceneManager.sceneLoaded += OnLevelFinishedLoading;
        }

	}


    void OnLevelFinishedLoading(Scene scene, LoadSceneMode loadscenemode) {

        // Splash screen
        if (scene.buildIndex == 0) {

            print("----Loading Scene----");

            StartCoroutine(WaitOnLoadingScene()); // call to wait for condition

            // The wait loop and the connection check start in the same frame and run side by side,
            // and the loop ends only when the check's results have set the flags.
            CheckLoadingScene(); // call to communicate with methoods

            if (Controller.control.music == false) {
                MusicController.mc.FadeToMute(); // Music
            }

        }


        // Menu Scene
        if (scene.buildIndex == 1) {

            print("----Menu Scene----");

            CheckMenuScene();

        }


        if(scene.buildIndex == 2) {

            print("----Gameplay Scene----");

            CheckGameplayScene();

        }

    }


	/// <summary>
	/// Reports through the callback whether a request to an external page finished without an
	/// error; the answer comes one or more frames later, once the download ends.
	/// </summary>
	IEnumerator checkInternetConnection(System.Action<bool> action) {

		WWW www = new WWW ("http://google.com");
		yield return www;
		if (www.error != null) {
			action (false);
		} else {
			action (true);
		}

	}

    IEnumerator WaitOnLoadingScene() {

        // Polls once per frame. This class only ever sets these static flags to true, so on a
        // later return to scene 0 the wait can end at once.
        while(adsCheck == false || purchasingCheck == false || gameAccountCheck == false || playfabCheck == false) {
            yield return null;
        }

        // Load main menu
        print("Everything Checked");
        Controller.control.LoadMenu();
    }


    public void CheckLoadingScene() {

        StartCoroutine(checkInternetConnection((isConnected) => {
            if (isConnected) {
                // handle connection status
                internetConnection = true;

                // Of these four, only InitializeAds sets its flag in this class; the game-account
                // flag is set in Controller's sign-in callback.
                InitializeAds(); // ads
                InitializePurchasing(); // IAP
                ConnectGameAccounts(); // Google Play or Game Centre
                LoginPlayFabAccounts(); // PlayFab


            } else {
                // handle disconnection
                internetConnection = false;

                adsCheck = true;
                purchasingCheck = true;
                gameAccountCheck = true;
                playfabCheck = true;
            }
        }));
    }


    public void CheckMenuScene() {

        StartCoroutine(checkInternetConnection((isConnected) => {
            if (isConnected) {
                // handle connection status
                internetConnection = true;


                InitializePurchasing(); // IAP

            } else {
                // handle disconnection
                internetConnection = false;
            }
        }));
    }


    public void CheckGameplayScene() {
        StartCoroutine(checkInternetConnection((isConnected) => {
            if (isConnected) {
                // handle connection status
                internetConnection = true;

                InitializeAds(); // ads

            } else {
                // handle disconnection
                internetConnection = false;
            }
        }));
    }




	// ADS

	public void InitializeAds() {
        // The SDK is initialized once per app run; later calls only mark the ads step done.
        if(Advertisement.isInitialized == false) {
            Advertisement.Initialize("YOUR_UNITY_ADS_GAME_ID");
        }
        adsCheck = true;
    }



	// IAP
	public void InitializePurchasing() {
        // Initialization is requested only when the IAP manager reports that it is not yet
        // initialized.
        if(UnityIAPManager.manager.IsInitialized() == false) {
            UnityIAPManager.manager.InitializePurchasing();
        }

    }


	// PlayFab
	public void LoginPlayFabAccounts() {
		PlayFabManager.manager.LoginAndroidDeviceID ();
	}


	// GooglePlay & Game Center
	public void ConnectGameAccounts() {
		
		Controller.control.StartGooglePlayServices ();

	}




}
