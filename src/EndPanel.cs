/*
 * Animates the end-of-run panel in and out. ShowEndPanel activates it, turns on two camera effects
 * and slides the header and buttons in one after another. HideEndPanel slides them out in reverse
 * order together with the score texts, then loads the scene whose build index it was given. Waits
 * use real time, so both sequences still run when the game's time scale is zero.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

using DG.Tweening;

public class EndPanel : MonoBehaviour {

	public static EndPanel ep;

	public GameObject header;

	public GameObject retryButton;
	public GameObject menuButton;
	public GameObject LBButton;

	public GameObject retryShadow;
	public GameObject menuShadow;
	public GameObject LBShadow;

	public Text scoreLabel;
	public Text scoreText;

	public Text comboLabel;
	public Text comboText;

	public Text megaComboLabel;
	public Text megaComboText;

    public Image SSThumb;



    // Use this for initialization
    void Start () {
		
		ep = this;

	}

	public void ShowEndPanel() {

		gameObject.SetActive (true);

		MainCamera.mc.ToggleTV (true);
		MainCamera.mc.ToggleVig (true);

		StartCoroutine (EndPanelSequence ());
		

	}

	public IEnumerator EndPanelSequence() {

		header.GetComponent<RectTransform> ().DOAnchorPosY (-35, 0.2f);

		// Each element starts 0.1 s after the one before, so the 0.2 s tweens overlap into a
		// cascade.
		yield return new WaitForSecondsRealtime (0.1f);
		menuButton.GetComponent<RectTransform> ().DOAnchorPosX (200, 0.2f);
		// Each shadow starts its tween in the same frame as its button so the two stay paired.
		menuShadow.GetComponent<RectTransform> ().DOAnchorPosX (-223.5f, 0.2f);

		yield return new WaitForSecondsRealtime (0.1f);
		LBButton.GetComponent<RectTransform> ().DOAnchorPosY (0, 0.2f);
		LBShadow.GetComponent<RectTransform> ().DOAnchorPosY (-170, 0.2f);

		yield return new WaitForSecondsRealtime (0.1f);
		retryButton.GetComponent<RectTransform> ().DOAnchorPosX (0, 0.2f);
		retryShadow.GetComponent<RectTransform> ().DOAnchorPosX (223.5f, 0.2f);

	}


	public void HideEndPanel(int nextScene) {

		StartCoroutine (EndPanelExitSequence (nextScene));

	}

	public IEnumerator EndPanelExitSequence(int ns) {

		// The exit runs in the reverse order of the entry: retry first, header last.
		retryButton.GetComponent<RectTransform> ().DOAnchorPosX (400, 0.2f);
		retryShadow.GetComponent<RectTransform> ().DOAnchorPosX (1015f, 0.2f);

		yield return new WaitForSecondsRealtime (0.1f);
		LBButton.GetComponent<RectTransform> ().DOAnchorPosY (-300, 0.2f);
		LBShadow.GetComponent<RectTransform> ().DOAnchorPosY (-923.9f, 0.2f);

		yield return new WaitForSecondsRealtime (0.1f);
		menuButton.GetComponent<RectTransform> ().DOAnchorPosX (-200, 0.2f);
		menuShadow.GetComponent<RectTransform> ().DOAnchorPosX (-958f, 0.2f);

		yield return new WaitForSecondsRealtime (0.1f);
		header.GetComponent<RectTransform> ().DOAnchorPosY (300, 0.2f);


        yield return new WaitForSecondsRealtime(0.1f);
        scoreLabel.GetComponent<RectTransform>().DOAnchorPosY(-300, 0.2f);
        scoreText.GetComponent<RectTransform>().DOAnchorPosY(-300, 0.2f);

        comboLabel.GetComponent<RectTransform>().DOAnchorPosY(-300, 0.2f);
        comboText.GetComponent<RectTransform>().DOAnchorPosY(-300, 0.2f);

        megaComboLabel.GetComponent<RectTransform>().DOAnchorPosY(-300, 0.2f);
        megaComboText.GetComponent<RectTransform>().DOAnchorPosY(-300, 0.2f);


        // The last tweens get 0.8 s to finish; the whole exit takes about 1.2 s before the scene
        // loads.
        yield return new WaitForSecondsRealtime (0.8f);

		SceneManager.LoadScene (ns);


	}

}
