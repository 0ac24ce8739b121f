/*
 * Tracks a run's score, combo and mega-combo counts and drives the score, combo, alert and
 * tutorial widgets through DOTween animations. The component exposes itself through the static sc
 * set in Start. BoxHitScore counts hits and calls LevelController.lc.EnterMegaMode once
 * resettableCombo reaches megaComboTarget, and CloseMegaModeComboBox later turns the mega-combo
 * count into a bonus. EndRun records best values, sends analytics events, reports achievements and
 * leaderboard scores through Social, and fills the end-panel texts. Many animations end in an
 * OnComplete callback that puts the element back in its starting pose so it can play again.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

using DG.Tweening;
using DG.Tweening.Plugins.Options;

using GameAnalyticsSDK;
using UnityEngine.SocialPlatforms.GameCenter;

public class ScoreController : MonoBehaviour
{
    /// <summary>
    /// Assigned in Start, so it stays null until this component's Start has run.
    /// </summary>
    public static ScoreController sc;
    public Text scoreText;
    public GameObject scoreBox;

    public Text comboText;
    public Image comboBox;
    public RectTransform comboBreakFXBox;
    public Text comboBreakText;

    public Text EPScoreText;
    public Text EPComboText;
    public Text EPMegaComboText;
    public Text ComboAlert;

    public RectTransform MMComboBox;
    public Text MMComboText;
    /// <summary>
    /// Start replaces the Inspector value with Controller.control.megaComboTarget; it must be above
    /// zero because BoxHitScore takes resettableCombo modulo it.
    /// </summary>
    public int megaComboTarget = 20;

    public Text TutorialText;
    public Text TutorialTipText;
    public RectTransform controlCircle;
    public RectTransform heartFX;
    public Transform heartPos;

    [HideInInspector]
    public int bestMegaCombo;
    [HideInInspector]
    public int megaCombo;
    [HideInInspector]
    public int bestCombo;
    [HideInInspector]
    public int combo;
    [HideInInspector]
    public float multiplier = 1;
    [HideInInspector]
    public float score;
    [HideInInspector]
    public int resettableCombo;
    [HideInInspector]
    public int specialBoxesHit;
    [HideInInspector]
    public int teleports;
    [HideInInspector]
    public int timesEnteredComboMode;

    [Header("Highlight Box")]
    public RectTransform circle;

    [Header("Section Highlight")]
    public Image movementSection;
    public Image slamSection;

    void Start()
    {
        sc = this;
        megaComboTarget = Controller.control.megaComboTarget;
        // Waits half a second before sliding the score and combo boxes into view.
        Invoke("SetUI",0.5f);
    }

    public void SetUI()
    {
        if (!LevelController.lc.TUTORIAL) { ComboBoxEnter();}
        ScoreBoxEnter();
    }
    public void BreakCombo()
    {
        // With no combo or during the tutorial nothing changes, so bestCombo and the break effect
        // are left alone.
        if (combo == 0 || LevelController.lc.TUTORIAL) { return; };
           
        multiplier = 1;

        if (combo > bestCombo) { bestCombo = combo; };
        resettableCombo = 0;
        // The broken streak is written to the effect text before combo is zeroed, so the effect
        // shows its length.
        comboBreakText.text = string.Format("{0}", combo);
        combo = 0;

        scoreText.text = string.Format("{0}", score);
        comboText.text = string.Format("{0}", combo);
        comboBreakFXBox.gameObject.SetActive(true);

        // Spins the effect box 180 degrees while it fades over one second; BreakComboCompleteFX
        // then undoes both.
        comboBreakFXBox.DORotate(new Vector3(0, 0, 180), 1f, RotateMode.LocalAxisAdd);
        comboBreakFXBox.GetComponent<Image>().DOFade(0, 1f).OnComplete(BreakComboCompleteFX);
    }
    public void BreakComboCompleteFX()
    {
        // Reverses the spin and restores opacity almost at once, then hides the box so the next
        // break starts from the same pose.
        comboBreakFXBox.DORotate(new Vector3(0, 0, -180), .01f, RotateMode.LocalAxisAdd);
        comboBreakFXBox.GetComponent<Image>().DOFade(1, .01f);
        comboBreakFXBox.gameObject.SetActive(false);
    }

    public void BoxHitScore()
    {
        // Each hit's value comes from the multiplier before it grows: 100, then 110, then 120 for
        // three hits in a row. Float steps of 0.1 can leave fractions, which the n0 format rounds
        // away on screen.
        score += 100 * multiplier;
        multiplier += 0.1f;
        combo += 1; resettableCombo +=1;
        
        scoreText.text = string.Format("{0:n0}",score);
        // Killing the running flip and resetting rotation lets rapid hits restart the 360-degree
        // flip from upright instead of stacking turns.
        scoreText.transform.localRotation = Quaternion.identity;
        scoreText.transform.DOKill();
        scoreText.transform.DORotate(new Vector3(360,0,0), .3f, RotateMode.LocalAxisAdd);

        comboText.text = string.Format("{0}", combo);
        comboBox.transform.DOKill();
        comboBox.transform.localScale = new Vector3(1, 1, 1);
        comboBox.transform.DOPunchScale(new Vector3(.2f, .2f, .2f), .3f, 1, 3);


        // With a target of 20, the 20th hit since the last reset starts mega mode. If mega mode is
        // already active, the count keeps running, so the next trigger is at 40.
        if (resettableCombo % megaComboTarget == 0 && !LevelController.lc.MEGA_MODE)
        {
            resettableCombo = 0;
            // Both heart visuals are hidden during mega mode; AdjustHeart shows one again when the
            // mode closes.
            heartFX.gameObject.SetActive(false);
            heartPos.gameObject.SetActive(false);

            // CloseMegaModeComboBox zeroes megaCombo, so this normally shows 0 at entry.
            MMComboText.text = string.Format("Mega Combo: {0}",megaCombo);
            // Flips the mega-combo box 90 degrees to show it; CloseMegaModeComboBox flips it back
            // by -90.
            MMComboBox.DORotate(new Vector3(90, 0, 0), 1f, RotateMode.LocalAxisAdd);
            LevelController.lc.EnterMegaMode();
            ComboAlert.text = "COMBO MODE!";
            // The alert rises to y 100 and fades over two seconds; ComboAlertComplete parks it
            // again.
            ComboAlert.GetComponent<RectTransform>().DOAnchorPosY(100, 0.5f);
            ComboAlert.DOFade(0, 2).OnComplete(ComboAlertComplete);
        }
        else
        {
            // Uses the whole streak, so milestone alerts appear at 10, 20, 30 hits.
            if(combo % 10 == 0)
            {
                ComboAlert.text = string.Format("{0} Combo!", combo);
                ComboAlert.GetComponent<RectTransform>().DOAnchorPosY(100, 0.5f);
                ComboAlert.DOFade(0, 2).OnComplete(ComboAlertComplete);
            }
        }
    }
    public void CloseMegaModeComboBox()
    {
        // Recorded before megaCombo is zeroed at the end of this method.
        if(megaCombo > bestMegaCombo) { bestMegaCombo = megaCombo; };

        MMComboBox.DORotate(new Vector3(-90, 0, 0), 1f, RotateMode.LocalAxisAdd);
        // Seven mega hits show "+7,000 Combo!" and add 7000, on top of the 1000 each already added
        // by MegaBoxHitScore, so each mega hit is worth 2000 in total.
        ComboAlert.text = string.Format("+{0:n0} Combo!", megaCombo*1000);
        ComboAlert.GetComponent<RectTransform>().DOAnchorPosY(100, 0.5f);
        ComboAlert.DOFade(0, 2).OnComplete(ComboAlertComplete);

        score += megaCombo * 1000;
        scoreText.text = string.Format("{0:n0}", score);
        scoreText.transform.localRotation = Quaternion.identity;
        scoreText.transform.DOKill();
        scoreText.transform.DORotate(new Vector3(360, 0, 0), .3f, RotateMode.FastBeyond360);

        AdjustHeart();
        megaCombo = 0;
    }
    public void MegaBoxHitScore()
    {
        // A flat 1000 that ignores the multiplier and leaves combo untouched.
        score += 1000;
        megaCombo++;

        MMComboText.text = string.Format("Mega Combo: {0}", megaCombo);
    }

    public void AdjustHeart()
    {
        // Exactly one heart visual is shown: the animated heartFX when a retry is available,
        // otherwise heartPos.
        if (LevelController.lc.RETRY_AVAILABLE)
        {
            heartFX.gameObject.SetActive(true);
            heartPos.gameObject.SetActive(false);
        }
        else
        {
            heartFX.gameObject.SetActive(false);
            heartPos.gameObject.SetActive(true);
        }
    }
    public void ComboAlertComplete()
    {
        // Snaps the alert back to y 388 and restores its opacity so the next alert can replay from
        // there.
        ComboAlert.GetComponent<RectTransform>().DOAnchorPosY(388, 0.01f);
        ComboAlert.DOFade(1, .1f);
    }
    public void EndRun()
    {
        comboBox.transform.DOScale(0, 0.5f);
        scoreBox.transform.DOScale(0, 0.5f);
        // BreakCombo only updates bestCombo on a break, so the streak still running at the end is
        // folded in here.
        if (combo > bestCombo){ bestCombo = combo; };

        GameAnalytics.NewDesignEvent("Gameplay:RegularMode:Score", score);
        // Analytics receives the current combo rather than bestCombo.
        GameAnalytics.NewDesignEvent("Gameplay:RegularMode:Combo", combo);

        // Both calls read bestCombo and bestMegaCombo, so they must come after the update above.
        CheckAchievements();
        ReportLeaderboardScores();

        EPScoreText.text = string.Format("{0:n0}",score);
        EPComboText.text = string.Format("{0:n0}",bestCombo);
        EPMegaComboText.text = string.Format("{0:n0}",bestMegaCombo);
      }
    public void CheckAchievements() {
        CheckDistanceAchievements ();
        CheckSpecialAchievements ();
    }
    private void ReportLeaderboardScores () {
       
        // The float score is rounded to an int for the leaderboard; all three results are ignored.
        Social.ReportScore (Mathf.RoundToInt (score), "LEADERBOARD_SCORE_ID", success => {});
        Social.ReportScore (bestCombo, "LEADERBOARD_COMBO_ID", success => {});
        Social.ReportScore (bestMegaCombo, "LEADERBOARD_MEGA_COMBO_ID", success => {});
    }

    private void CheckDistanceAchievements () {
       
        // The checks are independent, so a 60,000 run reports to the 10,000, 25,000 and 50,000
        // achievements, each with the rounded score as its progress value.
        if (score >= 10000) {
            Social.ReportProgress ("ACHIEVEMENT_SCORE_10000_ID", Mathf.RoundToInt (score), success => {});
        }
        if (score >= 25000) {
            Social.ReportProgress ("ACHIEVEMENT_SCORE_25000_ID", Mathf.RoundToInt (score), success => {});
        }
        if (score >= 50000) {
            Social.ReportProgress ("ACHIEVEMENT_SCORE_50000_ID", Mathf.RoundToInt (score), success => {});
        }
        if (score >= 100000) {
            Social.ReportProgress ("ACHIEVEMENT_SCORE_100000_ID", Mathf.RoundToInt (score), success => {});
        }
        if (score >= 250000) {
            Social.ReportProgress ("ACHIEVEMENT_SCORE_250000_ID", Mathf.RoundToInt (score), success => {});
        }
        if (score >= 500000) {
            Social.ReportProgress ("ACHIEVEMENT_SCORE_500000_ID", Mathf.RoundToInt (score), success => {});
        }
        if (score >= 1000000) {
            Social.ReportProgress ("ACHIEVEMENT_SCORE_1000000_ID", Mathf.RoundToInt (score), success => {});
        }
    }
    private void CheckSpecialAchievements () {
        if (timesEnteredComboMode >= 1) {
            // A progress value of 100.0 marks the achievement as complete.
            Social.ReportProgress ("ACHIEVEMENT_COMBO_MODE_1_ID", 100.0, success => {});
        }
        if (timesEnteredComboMode >= 5) {
            Social.ReportProgress ("ACHIEVEMENT_COMBO_MODE_5_ID", 100.0, success => {});
        }
        if(LevelController.lc.HAS_CONTINUED) {
            Social.ReportProgress ("ACHIEVEMENT_CONTINUED_ID", 100.0, success => {});
        }
        if(specialBoxesHit >= 3) {
            Social.ReportProgress ("ACHIEVEMENT_SPECIAL_BOXES_3_ID", 100.0, success => {});
        }
        if(specialBoxesHit >= 10) {
            Social.ReportProgress ("ACHIEVEMENT_SPECIAL_BOXES_10_ID", 100.0, success => {});
        }
        if(teleports >= 1) {
            Social.ReportProgress ("ACHIEVEMENT_TELEPORTS_1_ID", 100.0, success => {});
        }
        if(teleports >= 100) {
            Social.ReportProgress ("ACHIEVEMENT_TELEPORTS_100_ID", 100.0, success => {});
        }
    }
    public void ReportScoreCallback(bool success) {
    }

	public void BoltPickUp()
	{
        // Starts the heart at the screen centre, shakes it, and flies it to heartPos over 0.8
        // seconds; HeartPickUpShake then hides heartPos and shakes again.
        heartFX.transform.position = new Vector3(Screen.width/2,Screen.height/2,0);
        heartFX.gameObject.SetActive(true);
        heartFX.DOShakeScale(0.2f, 0.8f, 10, 90);
        heartFX.DOAnchorPos(heartPos.localPosition, 0.8f).OnComplete(HeartPickUpShake);
    }

    public void HeartPickUpShake()
    {
        heartPos.gameObject.SetActive(false);
        heartFX.DOShakeScale(0.2f, 0.8f, 10, 90);
    }

	public void ComboBoxEnter()
	{
        // Slides the combo box to x -115 over one second.
        comboBox.GetComponent<RectTransform>().DOAnchorPosX(-115, 1f);
	}

	#region TUTORIAL STUFF
	public void TutorialTextEnter(string msg)
	{
		// The text is hidden and transparent while a 0.01-second move parks it at x 515.
		// TutorialTextCallback then shows it, fades it in and slides it to -40. The message is set
		// before that callback runs.
		TutorialText.gameObject.SetActive(false);
		TutorialText.color = new Color32(255, 255, 255, 0);
		TutorialText.GetComponent<RectTransform>().DOAnchorPosX(515, 0.01f).OnComplete(TutorialTextCallback);
		TutorialText.text = string.Format("{0}", msg);
		
	}
    public void TutorialTipTextEnter(string msg)
    {
        TutorialTipText.gameObject.SetActive(false);
        TutorialTipText.color = new Color32(255, 255, 255, 0);
        // Works like TutorialTextEnter on the y axis: it parks at 0, then slides to -140.
        TutorialTipText.GetComponent<RectTransform>().DOAnchorPosY(0, 0.01f).OnComplete(TutorialTipTextCallback);
        TutorialTipText.text = string.Format("{0}", msg);
    }
    public void TutorialTipTextCallback()
    {
        TutorialTipText.gameObject.SetActive(true);
        TutorialTipText.DOFade(1, .1f);
        TutorialTipText.GetComponent<RectTransform>().DOAnchorPosY(-140, 1f);
    }
    public void TutorialTextCallback()
	{		
		TutorialText.gameObject.SetActive(true);
		TutorialText.DOFade(1,.1f);
		TutorialText.GetComponent<RectTransform>().DOAnchorPosX(-40, 1f);
	}
	public void AddOnClick()
	{
		// Makes the tutorial text tappable, and tapping it leaves the tutorial through
		// StartFromTutorial.
		TutorialText.gameObject.AddComponent<Button> ().onClick.AddListener (StartFromTutorial);	
	}


	public void StartFromTutorial()
	{
		// Clears the global tutorial flag before loading the scene at build index 2.
		Controller.control.TUTORIAL = false;
		SceneManager.LoadScene(2);
	}

	#endregion

	public void ScoreBoxEnter()
	{
        scoreBox.GetComponent<RectTransform>().DOAnchorPosX(116, 1f);
	}
	public void HighlightBox(Vector3 position)
	{
		circle.transform.position = position;
		circle.gameObject.SetActive (true);
		// Becomes fully opaque at once, scales to 1 over one second, then fades out over one
		// second.
		circle.GetComponent<Image> ().DOFade (1, 0);
		circle.DOScale (1.0f, 1.0f).OnComplete (RemoveHighlightBox);
	}
	public void RemoveHighlightBox()
	{
		circle.GetComponent<Image> ().DOFade (0, 1f);
	}

    public void StopCircleEffect()
    {
        // Killing the transform's tweens stops the endless swipe or shake loops; hiding the object
        // alone would not stop them.
        controlCircle.transform.DOKill();
        controlCircle.gameObject.SetActive(false);
    }

	public void CircleSwipeEffect()
	{
		controlCircle.gameObject.SetActive (true);
		// Repeats the move to x -300 over two seconds until StopCircleEffect kills it.
		controlCircle.DOAnchorPosX(-300,2f).OnComplete(CircleSwipeEffectEnd).SetLoops(-1);
	}

	public void CircleSwipeEffectEnd()
	{
		controlCircle.DOAnchorPosX(-111,.01f);
	}

	public void CirclePressEffect()
	{
		controlCircle.gameObject.SetActive (true);
		// Jumps to x 213, then CirclePressEffectEnd shakes the scale until StopCircleEffect kills
		// it.
		controlCircle.DOAnchorPosX (213,.01f).OnComplete(CirclePressEffectEnd);
	}

	public void CirclePressEffectEnd()
	{
		controlCircle.DOShakeScale (1, 0.2f, 5, 45).SetLoops(-1);
	}

    public void ToggleSlamSection (bool enabled )
    {
        slamSection.gameObject.SetActive(enabled);
    }
    public void ToggleMovementSection (bool enabled )
    {
        movementSection.gameObject.SetActive(enabled);
    }
    public void ResetScore() {
        // Only the score is cleared; combo, multiplier and the best values keep their values.
        score = 0;
        scoreText.text = string.Format("{0:n0}", score);
    }
}
