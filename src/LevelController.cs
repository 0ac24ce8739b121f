/*
 * Runs one play session as a scene-wide singleton reached through lc. Awake copies the ad
 * frequency and tutorial flag from Controller.control, then after a one-second delay starts either
 * the tutorial or normal spawning through PoolController. During play, EnterMegaMode and
 * ExitMegaMode flip MEGA_MODE and restyle the active Boxes, Pulses and ColorStrips plus the
 * assigned ColorBlocks, and SpecialExplosion runs a similar sweep without changing mode. EndRun is
 * the single way out: while RETRY_AVAILABLE is set it offers a continue in slow motion, and
 * otherwise it finalises the run, saves, and shows either an interstitial ad or the end panel.
 * Time-scale changes all go through PauseGame, EnterSlowMotion and SetRegularSpeed.
 */
using System.Collections;
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Advertisements;

public class LevelController : MonoBehaviour {
    /// <summary>
    /// Assigned in Awake with no duplicate check, so the most recently awoken instance is the one
    /// every caller reaches.
    /// </summary>
    public static LevelController lc;
    public EndPanel endPanel;
    public AdPanel adPanel;
    public FreePanel freePanel;
    public bool RUNENDED; //Has the run ended
    public bool RUN_PAUSED; //Is the player playing
    /// <summary>
    /// Only EnterMegaMode sets this, and only for a player who has not continued; EndRun clears it
    /// when it uses it, so each grant yields one continue offer.
    /// </summary>
    public bool RETRY_AVAILABLE; //Can the player retry
    /// <summary>
    /// Reported at the final EndRun as the ComboMode true or false analytics event.
    /// </summary>
    public bool BOLT_COLLECTED; //Was bolt collected
    /// <summary>
    /// This class only reads it: it blocks retry grants, the bolt pick-up on leaving mega mode and
    /// the end-of-run ad.
    /// </summary>
    public bool HAS_CONTINUED; //Did the player continue
    /// <summary>
    /// Replaced in Awake by Controller.control.adFrequency, so the inspector value only matters if
    /// that assignment is removed.
    /// </summary>
    public int adFrequency = 5;
    public bool MEGA_MODE;
    public ChangeColour changeColour;
    public AudioClip EnterMMSFX;
    public AudioClip ExitMMSFX;
    public Material MM_Color_Strip;
    public Material MM_Color_Block;
    public bool TUTORIAL;
    public ParticleSystem fallingStarsPS;
    public Material R_Color_Strip;
    /// <summary>
    /// Assigned in the inspector, unlike boxes, pulses and strips, which are looked up in the scene
    /// each time they are restyled.
    /// </summary>
    public ColorBlock[] colorBlocks;

    void Awake() {
        lc = this;
        adFrequency = Controller.control.adFrequency;
        TUTORIAL = Controller.control.TUTORIAL;
       

        // The tutorial waits in real time and starts even if timeScale is 0, while a normal run
        // waits one scaled second.
        if (TUTORIAL) {
            StartCoroutine(StartTutorial());
        }
        else {
            StartCoroutine(StartRun());
        }

        //Everyplay Stuff
        if (Everyplay.IsSupported()) {
            Everyplay.SetMaxRecordingMinutesLength(5);
            Everyplay.StartRecording();
            print("started recording");
        }
    }

    private IEnumerator StartTutorial() {
        yield return new WaitForSecondsRealtime(1);
        PoolController.pc.StartTutorial();
    }
    private IEnumerator StartRun() {
        yield return new WaitForSeconds(1f);
        PoolController.pc.StartSpawning();
    }

    /// <summary>
    /// Clears boxes, shakes strips, speeds pulses and shakes the camera without touching materials
    /// or MEGA_MODE. Each pulse has canBreakCombo turned off before FastPulse runs.
    /// </summary>
    public void SpecialExplosion() {
        Box[] b = FindObjectsOfType<Box>();
        for (int i = 0; i < b.Length; i++) {
            b[i].ExplosiveReturn();
        }

        ColorStrip[] strips = FindObjectsOfType<ColorStrip>();
        for (int i = 0; i < strips.Length; i++) {
            strips[i].transform.DOShakeRotation(1, new Vector3(0, 0, 45), 8, 50);
        }


        Pulse[] pulses = FindObjectsOfType<Pulse>();
        for (int i = 0; i < pulses.Length; i++) {
            pulses[i].canBreakCombo = false;
            pulses[i].FastPulse();
        }

        MainCamera.mc.StartCameraShake();
    }

    /// <summary>
    /// Grants the retry and bolt only when HAS_CONTINUED is false, so a run that has already
    /// continued gets no second continue offer from mega mode.
    /// </summary>
    public void EnterMegaMode() {
        System.GC.Collect();
        changeColour.SetWhite();
        ScoreController.sc.timesEnteredComboMode++;
        Player.p.StartTimedHover(1.3f);
        if (!HAS_CONTINUED) {
            BOLT_COLLECTED = true;
            RETRY_AVAILABLE = true;
        }
        MEGA_MODE = true;
        fallingStarsPS.Emit(200);
        AudioController.ac.PlaySFX(EnterMMSFX);
        MainCamera.mc.ToggleVig(true);
        MainCamera.mc.ChangeToBlack();
        MainCamera.mc.CameraFlash();

        // Boxes already in the scene are cleared as the mode starts, so none keep their pre-mode
        // state.
        Box[] b = FindObjectsOfType<Box>();
        for (int i = 0; i < b.Length; i++) {
            b[i].ExplosiveReturn();
        }

        Pulse[] pulses = FindObjectsOfType<Pulse>();
        for (int i = 0; i < pulses.Length; i++) {
            pulses[i].canBreakCombo = false;
            pulses[i].FastPulse();
        }

        ColorStrip[] strips = FindObjectsOfType<ColorStrip>();
        for (int i = 0; i < strips.Length; i++) {
            strips[i].SetMaterial(MM_Color_Strip);
        }
        // ExitMegaMode later restores these through SetOriginalMaterial, while strips are given
        // R_Color_Strip explicitly.
        for (int i = 0; i < colorBlocks.Length; i++) {
            colorBlocks[i].SetMaterial(MM_Color_Block);
        }
    }

    /// <summary>
    /// Mirrors EnterMegaMode: it moves the next combo target on Controller.control first, then
    /// returns the player to height with a longer 2.5 s hover.
    /// </summary>
    public void ExitMegaMode() {
        Controller.control.UpdateMegaComboTarget();
        changeColour.SetRegular();
        Player.p.ReturnToHeight();
        Player.p.StartTimedHover(2.5f);
        MEGA_MODE = false;
        // Credits the bolt under the same HAS_CONTINUED condition that set BOLT_COLLECTED on
        // entry.
        if (!HAS_CONTINUED) {
            ScoreController.sc.BoltPickUp();
        }
        ScoreController.sc.CloseMegaModeComboBox();
        AudioController.ac.PlaySFX(ExitMMSFX);
        MainCamera.mc.ToggleVig(false);
        MainCamera.mc.ChangeToBlue();
        MainCamera.mc.CameraFlash();

        Box[] b = FindObjectsOfType<Box>();
        for (int i = 0; i < b.Length; i++) {
            b[i].ExplosiveReturn();
        }

        Pulse[] pulses = FindObjectsOfType<Pulse>();
        for (int i = 0; i < pulses.Length; i++) {
            pulses[i].canBreakCombo = false;
            pulses[i].FastPulse();
        }

        ColorStrip[] strips = FindObjectsOfType<ColorStrip>();
        for (int i = 0; i < strips.Length; i++) {
            strips[i].SetMaterial(R_Color_Strip);
        }
        for (int i = 0; i < colorBlocks.Length; i++) {
            colorBlocks[i].SetOriginalMaterial();
        }
    }

    public void PauseGame() {
        Time.timeScale = 0f;
        Time.fixedDeltaTime = 0.0f * Time.timeScale;
    }

    /// <summary>
    /// Physics steps scale with time: 0.01 × 0.1 gives 0.001 scaled seconds per step, one step
    /// every 0.01 real seconds, so slowed motion keeps running physics.
    /// </summary>
    public void EnterSlowMotion() {
        Time.timeScale = 0.1f;
        Time.fixedDeltaTime = 0.01f * Time.timeScale;
    }

    /// <summary>
    /// 0.02 × 1 restores a 0.02 s physics step at normal speed.
    /// </summary>
    public void SetRegularSpeed() {
        Time.timeScale = 1;
        Time.fixedDeltaTime = 0.02f * Time.timeScale;
    }

    /// <summary>
    /// Waits for end of frame so the thumbnail is taken from a fully rendered frame before
    /// recording pauses for the continue panel.
    /// </summary>
    IEnumerator TakeThumbnail() {
        yield return new WaitForEndOfFrame();
        Everyplay.TakeThumbnail();
        Everyplay.PauseRecording();
    }

    public void EndRun() {
        System.GC.Collect();

        // First stage: the run pauses in slow motion behind the ad or free continue panel, and
        // RETRY_AVAILABLE is cleared so the next EndRun call finalises.
        if (RETRY_AVAILABLE) {
            RUN_PAUSED = true;
            RETRY_AVAILABLE = false;
            StartCoroutine(TakeThumbnail());
            EnterSlowMotion();
            MusicController.mc.EndPanelSnapshot();
            if (!Controller.control.removeAds) {
                adPanel.ShowAdPanel();
            }
            else {
                freePanel.ShowFreePanel();
            }
        }
        else {
            // Final stage: the score is written into the recording metadata with thousands
            // separators, for example 12345 as "12,345" in a culture that uses commas.
            Everyplay.SetMetadata("Score", String.Format("{0:n0}", ScoreController.sc.score));
            Everyplay.StopRecording();
            print("stopped recording");
            if (BOLT_COLLECTED) {
                GameAnalyticsSDK.GameAnalytics.NewDesignEvent("Gameplay:ComboMode:true");
            }
            else
                GameAnalyticsSDK.GameAnalytics.NewDesignEvent("Gameplay:ComboMode:false");

            SetRegularSpeed();
            // Counted and saved on each final end before the ad decision below reads it.
            Controller.control.adCounter++;
            Controller.control.Save();
            RUNENDED = true;

            // Time.time is scaled seconds since the app started, so initialLearning ends with the
            // first run that finishes after 720 s (12 minutes) of play.
            if (Controller.control.initialLearning && Time.time > 720) {
                Controller.control.initialLearning = false;
            }

            // All five conditions must hold. With adFrequency 5 and adCounter 0, the fifth final
            // end reaches 5 and shows an ad, provided one is ready. Only a finished or skipped ad
            // resets the counter.
            if (Advertisement.IsReady() && Controller.control.adCounter >= adFrequency && !HAS_CONTINUED && !Controller.control.removeAds && !Controller.control.initialLearning) {
                WatchAd();
            }
            else {
                endPanel.ShowEndPanel();
                ScoreController.sc.EndRun();
                MusicController.mc.EndPanelSnapshot();

                // The rating prompt is only reachable on the no-ad path, for an unrated player
                // with at least five sessions.
                if (!Controller.control.hasRated && Controller.control.sessionCount >= 5) {
                    Controller.control.ShowRateGamePopup();
                }
            }
        }
    }

    void AchievementCallback() {

    }

    /// <summary>
    /// Freezes time while the video plays; HandleShowResult restores normal speed once the ad is
    /// finished or skipped.
    /// </summary>
    public void WatchAd() {
        lc.PauseGame();
        ShowOptions options = new ShowOptions();
        options.resultCallback = HandleShowResult;
        Advertisement.Show("video", options);

    }

    /// <summary>
    /// Finished and Skipped differ only in their analytics label: both show the end panel, restore
    /// speed, reset adCounter and save. Failed neither resets adCounter nor changes timeScale here
    /// and starts adPanel.ShowAdFailed instead.
    /// </summary>
    void HandleShowResult(ShowResult result) {
        switch (result) {
            case ShowResult.Finished:
                Debug.Log("Video completed. User can continue");
                endPanel.ShowEndPanel();
                ScoreController.sc.EndRun();
                MusicController.mc.EndPanelSnapshot();
                lc.SetRegularSpeed();
                Controller.control.adCounter = 0;
                Controller.control.Save();
                GameAnalyticsSDK.GameAnalytics.NewDesignEvent("WatchAd:Skippable:Finished");
                break;
            case ShowResult.Skipped:
                Debug.LogWarning("Video was skipped.");
                endPanel.ShowEndPanel();
                ScoreController.sc.EndRun();
                MusicController.mc.EndPanelSnapshot();
                lc.SetRegularSpeed();
                Controller.control.adCounter = 0;
                Controller.control.Save();
                GameAnalyticsSDK.GameAnalytics.NewDesignEvent("WatchAd:Skippable:Skipped");
                break;
            case ShowResult.Failed:
                StartCoroutine(adPanel.ShowAdFailed());
                Debug.LogError("Video failed to show.");
                GameAnalyticsSDK.GameAnalytics.NewDesignEvent("WatchAd:Skippable:Failed");
                break;
        }
    }

}
