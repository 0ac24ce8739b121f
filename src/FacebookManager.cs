/*
 * Persistent singleton that starts the Facebook SDK, logs the user in with profile, email and
 * friend permissions, and sends game invites. Initialization runs only for the first instance, and
 * if the SDK is already initialized it only records an app activation.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

using Facebook.Unity;



public class FacebookManager : MonoBehaviour {

	public static FacebookManager manager;

	// fetched user profile pic
	public Texture2D myProfilePic;

	// fetched user name
	public string myName;



	void Awake() {

		if(manager == null) {

			DontDestroyOnLoad (gameObject);
			manager = this;



			/************* FACEBOOK *********/
			if (!FB.IsInitialized) {

				FB.Init (InitCallback, OnHideUnity);

			} else {

				FB.ActivateApp ();

			}



		}  else if(manager != this) {

			Destroy (gameObject);

		}

	}




	/// <summary>
	/// Called when FB.Init finishes; activation is recorded only if initialization succeeded.
	/// </summary>
	private void InitCallback ()
	{
		if (FB.IsInitialized) {

			FB.ActivateApp ();

		} else {

			Debug.Log ("Failed to Initialize the Facebook SDK");

		}

	}

	public void FacebookLogin() {

		var perms = new List<string>(){"public_profile", "email", "user_friends"};
		FB.LogInWithReadPermissions (perms, AuthCallback);


	}


	private void AuthCallback (ILoginResult result) {

		if (FB.IsLoggedIn) {



			// AccessToken class will have session details
			var aToken = Facebook.Unity.AccessToken.CurrentAccessToken;

			// Log ouput
			Debug.Log(aToken.UserId);



		} else {
			Debug.Log ("User cancelled login");
		}

	}

	/// <summary>
	/// Pauses the game while a Facebook view hides it and resumes at normal speed when the game is
	/// shown again.
	/// </summary>
	private void OnHideUnity(bool isGameShown) {
		if (!isGameShown) {

			Time.timeScale = 0;

		} else {

			Time.timeScale = 1;
		}
	}


	public void AddFBFriend() {

		// Opens the invite dialog with a fixed message and title, leaving the other request
		// options null or empty.
		FB.AppRequest(
			"Can you beat my score?",
			null,
			null,
			null,
			null,
			string.Empty,
			"Invite your friends to join the fun!",
			null
		);


	}


}
