/*
 * Handles UI button events. Press and exit each play a sound, slide the button's anchored y
 * position over 0.2 s and set over. The action methods run only while over is true, that is, after
 * PressButtonDown and before ExitButton. They then pass on to the canvas controller or load the
 * tutorial scene.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.SceneManagement;

public class PressButtonEffect : MonoBehaviour {

	public bool over;


	public void PressButtonDown(float ypos)
	{
		AudioController.ac.PlayButtonDownSFX();
		over = true;
		GetComponent<RectTransform>().DOAnchorPosY(ypos, .2f);
	}

	public void ExitButton(float ypos)
	{
		AudioController.ac.PlayButtonUpSFX();
		over = false;
		GetComponent<RectTransform>().DOAnchorPosY(ypos, .2f);
	}

	public void PurchaseIAP()
	{
		// Unlike the other actions, the purchase doesn't check over.
		UnityIAPManager.manager.BuyProductID("remove_ads_product_id");
	}

	public void PlayTutorial()
	{
		if(over)
		{
			Controller.control.TUTORIAL = true;
			// The tutorial flag is set before the scene at build index 2 is loaded.
			SceneManager.LoadScene(2);
		}
	}

    public void OpenLeaderboards()
    {
        if (over)
        {
            CanvasController.cc.OpenLeaderboards();
        }
    }

    public void OpenAchievements()
    {
        if (over)
        {
            CanvasController.cc.OpenAchievements();
        }
    }

	public void ConnectFacebook()
	{
		if (over)
		{
			CanvasController.cc.ConnectFacebook();
		}
	}

	public void OpenVexentoTwitter()
	{
		if (over)
		{
			CanvasController.cc.OpenVexentoTwitter();
		}
	}
		
	public void OpenVexentoYoutube()
	{
		if (over)
		{
			CanvasController.cc.OpenVexentoYoutube();
		}
	}


	public void OpenIxvaRenTwitter()
	{
		if (over)
		{
			CanvasController.cc.OpenIxvaRenTwitter();
		}
	}
}
