/*
 * Holds the handlers that UI buttons call: Facebook login or invite, the Everyplay share screen,
 * scene changes by build index, opening external pages, and the Google Play achievements and
 * leaderboard screens. The static cc is set in Start with no duplicate check, so it points at
 * whichever instance started last.
 */
using UnityEngine;

using UnityEngine.Advertisements;
using UnityEngine.SocialPlatforms;
using UnityEngine.SceneManagement;

using GooglePlayGames;
using Facebook.Unity;


public class CanvasController : MonoBehaviour {

	public static CanvasController cc;

	// Use this for initialization
	void Start () {

		cc = this;

	}



	/******* Facebook ********/

	public void ConnectFacebook() {

		// A logged-in user gets the invite dialog; otherwise the press starts login, and a second
		// press is needed to invite.
		if(FB.IsLoggedIn == true) {
			FacebookManager.manager.AddFBFriend ();
		} else {
			FacebookManager.manager.FacebookLogin ();
		}

	}


	/******* Everyplay ********/

	public void ShowShareScreen() {

		Everyplay.ShowSharingModal ();

	}


    // MENU



    public void LoadLevel(int i) {

        SceneManager.LoadScene(i);

    }




	public void OpenVexentoTwitter() {

		Application.OpenURL ("https://twitter.com/Vexento");

	}

	public void OpenVexentoYoutube() {

		Application.OpenURL ("https://www.youtube.com/channel/UCYZ9rknEmE4R1J_HBJ2yBlQ");

	}


	public void OpenIxvaRenTwitter() {

		Application.OpenURL ("https://www.twitter.com/ExampleStudio");

	}


	public void OpenAppStore() {

		Application.OpenURL ("https://play.google.com/store/apps/details?id=com.example.game");

	}


	/******* Social Connect ********/

	public void OpenAchievements() {

		// When the user is not signed in, a successful sign-in is only logged; the achievements
		// screen opens on the next press.
		if (PlayGamesPlatform.Instance.localUser.authenticated) {

			// Show achievements UI
			Social.ShowAchievementsUI ();

		} else {

			PlayGamesPlatform.Instance.localUser.Authenticate ((bool success) => {
				if (success) {
					Debug.Log ("Sign in Successful");

			} else {
				Debug.Log("failed to sign in");
			}
		});

		}

	}

	public void OpenLeaderboards() {

		// Same pattern as achievements: signing in here does not open the leaderboard afterwards.
		if (PlayGamesPlatform.Instance.localUser.authenticated) {

			// Show leaderboards UI
			Social.ShowLeaderboardUI ();

		} else {

			PlayGamesPlatform.Instance.localUser.Authenticate ((bool success) => {
				if (success) {
					Debug.Log ("Sign in Successful");

				} else {
					Debug.Log("failed to sign in");
				}
			});


		}

	}



}
