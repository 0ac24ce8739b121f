/*
 * Runs the continue offer shown when a run is about to end. An 8-second countdown on unscaled time
 * ends the run unless the player starts a rewarded video. Starting the video cancels the
 * countdown. The ad result then resumes the run through LevelController, leaves the panel waiting,
 * or shows a failure note before ending the run. Real-time clocks keep it working while the game
 * is paused.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using GameAnalyticsSDK;

public class AdPanel : MonoBehaviour {

    public static AdPanel ap;
    public Text msg;
    public Image timer;
    public bool isFinished = false;
    private float timeLeft = 0;
    public bool cancelTimer = false;
    /// <summary>
    /// Countdown length in seconds. Update drains the timer image by 1/timeLength per unscaled
    /// second, so a full image empties in 8 seconds.
    /// </summary>
    private float timeLength = 8f;
	// Use this for initialization
	void OnEnable () {
        ap = this;
        timeLeft = timeLength;
        ShowAdPanel();
	}
	
	// Update is called once per frame
	void Update () {
        timer.fillAmount -= 1.0f / timeLength * Time.unscaledDeltaTime;
        timeLeft -= Time.unscaledDeltaTime;
        // Fires once: isFinished blocks repeats, and cancelTimer stops it while an ad is playing.
        if (timeLeft <= 0 && !isFinished && !cancelTimer)
        {
            // Restores normal speed, with fixedDeltaTime set to 0.02 × 1, before the run is ended.
            Time.timeScale = 1;
            Time.fixedDeltaTime = 0.02F * Time.timeScale;
            isFinished = true;
            HideAdPanel();
        }
    }

    public void WatchAd()
    {
        LevelController.lc.PauseGame();
        // Stops the countdown so it cannot end the run while the video plays.
        cancelTimer = true;
        var options = new ShowOptions { resultCallback = HandleShowResult };
        Advertisement.Show("rewardedVideo", options);
    }

    private void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                GameAnalytics.NewDesignEvent("Gameplay:Rewarded:true");
                Everyplay.ResumeRecording();
                LevelController.lc.HAS_CONTINUED = true;
                LevelController.lc.RUN_PAUSED = false;
                LevelController.lc.SetRegularSpeed();
                gameObject.SetActive(false);
                LevelController.lc.RETRY_AVAILABLE = false;
                ScoreController.sc.AdjustHeart();
                LevelController.lc.SpecialExplosion();
                MusicController.mc.GameplaySnapshot();
                MainCamera.mc.ToggleTV(false);
                GameAnalytics.NewDesignEvent("WatchAd:Rewarded:Finished");
                break;
            // A skipped video only logs the event; the countdown stays cancelled and the panel
            // stays open.
            case ShowResult.Skipped:
                GameAnalytics.NewDesignEvent("WatchAd:Rewarded:Skipped");
                break;
            case ShowResult.Failed:
                StartCoroutine(ShowAdFailed());
                GameAnalytics.NewDesignEvent("WatchAd:Continue:Failed");
                break;
        }
    }

    public void ShowAdPanel()
    {
        gameObject.SetActive(true);
        MainCamera.mc.ToggleTV(true);
    }

    public void HideAdPanel()
    {
        GameAnalytics.NewDesignEvent("Gameplay:Continue:false");
        cancelTimer = true;
        isFinished = true;
        LevelController.lc.RETRY_AVAILABLE = false;
        LevelController.lc.EndRun();
        gameObject.SetActive(false);
    }

    public IEnumerator ShowAdFailed()
    {
        msg.text = "AD failed";
        yield return new WaitForSecondsRealtime(3f);
        HideAdPanel();
    }
}
