/*
 * Drives the gameplay scene through the Play and Host helpers, which advance simulated time and
 * inject key presses, touches and taps, then checks the shared static instances PoolController.pc,
 * ScoreController.sc, LevelController.lc, Controller.control and Player.p. Each test begins with
 * Play.Gameplay; an optional setup callback sets Controller fields before the scene runs, so
 * values such as spawn chance, strip speed or combo target already apply to the first spawn. Side
 * effects on outside services are read back from recorders such as GameAnalytics.events,
 * Everyplay.asked, Play.log and Play.Saved.
 */
using System.Linq;
using GameAnalyticsSDK;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RunTests {

    /// <summary>
    /// Queries the scene again on every read instead of caching, so a count taken after Play.Run
    /// includes boxes spawned since and drops boxes that were deactivated.
    /// </summary>
    static Box[] Boxes { get { return Object.FindObjectsOfType<Box>(); } }

    /// <summary>
    /// Deploys the last pulse in the pool list in red at the given position, which lets a test fire
    /// a pulse without a player slam.
    /// </summary>
    static void Fire(Vector3 from) {
        PoolController.pc.pulses[PoolController.pc.pulses.Count - 1].Deploy(PoolController.pc.redMat, from);
    }

    [Fact]
    public void RunFillsThePoolsAndSpawnsBoxesInTheirColumnsAtTheCurvesPace() {
        Play.Gameplay();
        PoolController pool = PoolController.pc;
        // Both pools are full before any time passes.
        Assert.Equal(300, pool.boxes.Count);
        Assert.Equal(100, pool.pulses.Count);
        Play.Run(1.1f);
        // No box has spawned after 1.1 s.
        Assert.Empty(Boxes);
        Play.Run(3);
        Assert.Equal(3, pool.spawnNumber);
        // After 3 more seconds three boxes have spawned, and each spawn took one box from the
        // pool: 300 - 3 = 297.
        Assert.Equal(297, pool.boxes.Count);
        Material[] paints = { pool.redMat, pool.orangeMat, pool.purpleMat, pool.blueMat, pool.greenMat };
        foreach (Box box in Boxes) {
            // The column index comes from an exact match of x against Scenes.columns and selects
            // the expected paint, so column 0 must be red, column 1 orange, and so on.
            int column = System.Array.IndexOf(Scenes.columns, box.transform.position.x);
            Assert.Same(paints[column], box.GetComponent<MeshRenderer>().material);
            // The x of every spawned box must also be queued in Controls.moves, the list the
            // autoplay tests read targets from.
            Assert.Contains(box.transform.position.x, Controls.moves);
        }
    }

    [Theory]
    [InlineData(0, false)]
    [InlineData(100, true)]
    public void SpecialChanceIsAPercentOfTheBoxes(int chance, bool special) {
        // A chance of 0 makes no box special and a chance of 100 makes every box special.
        Play.Gameplay(setup: () => Controller.control.specialChance = chance);
        Play.Run(4.1f);
        // 4.1 s of play gives three boxes.
        Assert.Equal(3, Boxes.Length);
        Assert.All(Boxes, b => Assert.Equal(special, b.special));
    }

    [Fact]
    public void PlayerSpinsUntilTheFirstInputThenStepsAndBouncesOnThePads() {
        Play.Gameplay();
        Play.Run(2.1f);
        Rigidbody body = Player.p.GetComponent<Rigidbody>();
        // Before any input the player rotates in place while its body stays kinematic.
        Vector3 spin = Player.p.transform.eulerAngles;
        Play.Run(0.1f);
        Assert.NotEqual(spin, Player.p.transform.eulerAngles);
        Assert.True(body.isKinematic);
        // One press of d moves the player one 1.4 step to the right within 0.3 s.
        Host.Press("d");
        Play.Run(0.3f);
        Assert.Equal(1.4f, Player.p.transform.position.x, 3);
        // s starts a slam: within 0.04 s the body stops being kinematic, falls below y 0.5, and
        // the pad bounces it back above 1.5.
        Host.Press("s");
        Play.Run(0.04f);
        Assert.False(body.isKinematic);
        Assert.True(Play.Until(() => Player.p.transform.position.y < 0.5f, 1));
        Assert.True(Play.Until(() => Player.p.transform.position.y > 1.5f, 1));
        // The bounce deploys exactly one pulse, in the player's column and moving toward positive
        // z.
        Pulse pulse = Object.FindObjectsOfType<Pulse>().Single();
        Assert.Equal(1.4f, pulse.transform.position.x, 3);
        Assert.True(pulse.rb.velocity.z > 0);
    }

    [Fact]
    public void MovesWrapThroughTheTeleportersAtEachEdge() {
        Play.Gameplay();
        // Two presses of a take the player from 0 to -2.8, the left edge.
        Host.Press("a");
        Play.Run(0.1f);
        Host.Press("a");
        Play.Run(0.3f);
        Assert.Equal(-2.8f, Player.p.transform.position.x, 3);
        // Placing the player at the right edge with MoveTo does not count as a teleport.
        Play.MoveTo(2.8f);
        Assert.Equal(0, ScoreController.sc.teleports);
        // d from 2.8 wraps to -2.8 and a from -2.8 wraps back to 2.8; each wrap adds one teleport,
        // two in total.
        Host.Press("d");
        Play.Run(0.3f);
        Assert.Equal(-2.8f, Player.p.transform.position.x, 3);
        Host.Press("a");
        Play.Run(0.3f);
        Assert.Equal(2.8f, Player.p.transform.position.x, 3);
        Assert.Equal(2, ScoreController.sc.teleports);
    }

    [Fact]
    public void TouchesSlamOnTheRightHalfAndSwipeOnTheLeft() {
        Play.Gameplay();
        // A touch that begins at x 200 and drags left to x 150 is a swipe: the player steps to
        // -1.4 and INITIAL_TOUCH stays false.
        Host.Touch(TouchPhase.Began, new Vector2(200, 800));
        Play.Run(0.02f);
        Host.Touch(TouchPhase.Moved, new Vector2(180, 800));
        Play.Run(0.02f);
        Host.Touch(TouchPhase.Moved, new Vector2(150, 800));
        Play.Run(0.3f);
        Assert.Equal(-1.4f, Player.p.transform.position.x, 3);
        Assert.False(Player.p.GetComponent<Controls>().INITIAL_TOUCH);
        Host.Touch(TouchPhase.Ended, new Vector2(150, 800));
        Play.Run(0.02f);
        // A touch that begins at x 900 sets INITIAL_TOUCH.
        Host.Touch(TouchPhase.Began, new Vector2(900, 800));
        Play.Run(0.02f);
        Assert.True(Player.p.GetComponent<Controls>().INITIAL_TOUCH);
    }

    [Fact]
    public void SlamInTheBoxColumnFiresAPulseThatKnocksTheBoxAwayAndScores() {
        // The strip speed of -6 is expected back as the z velocity the box gets.
        Play.Gameplay(setup: () => Controller.control.stripSpeed = -6);
        // Waits for the first spawn to queue its x, then places the player in that column.
        Assert.True(Play.Until(() => Controls.moves.Count > 0, 2));
        Box box = Boxes.Single();
        Play.MoveTo(Controls.moves[0]);
        Host.Press("s");
        Assert.True(Play.Until(() => box.rb.velocity.z != 0, 3));
        Assert.Equal(-6, box.rb.velocity.z);
        // The first hit scores 100, raises the multiplier to 1.1 and the combo to 1, and turns off
        // the box collider.
        Assert.True(Play.Until(() => ScoreController.sc.score > 0, 3));
        Assert.Equal(100, ScoreController.sc.score);
        Assert.Equal(1.1f, ScoreController.sc.multiplier, 3);
        Assert.Equal(1, ScoreController.sc.combo);
        Assert.Equal("100", ScoreController.sc.scoreText.text);
        Assert.False(box.bc.enabled);
        Play.Run(0.02f);
        // 0.02 s after the score the box moves toward positive z, away from the player.
        Assert.True(box.rb.velocity.z > 0);
        // About 4.2 s later the box is deactivated and back in the pool.
        Play.Run(4.2f);
        Assert.False(box.gameObject.activeSelf);
        Assert.Contains(box, PoolController.pc.boxes);
    }

    [Fact]
    public void APulseAtTheEndBreaksTheComboButNotInMegaModeOrTheTutorial() {
        Play.Gameplay();
        Play.Run(0.1f);
        ScoreController sc = ScoreController.sc;
        // Ten direct BoxHitScore calls build a combo of 10 and set the alert text.
        for (int i = 0; i < 10; i++) sc.BoxHitScore();
        Assert.Equal("10 Combo!", sc.ComboAlert.text);
        // A pulse placed at z 13.2 breaks the combo to 0, and bestCombo keeps the 10 it had.
        Fire(new Vector3(0, 0, 13.2f));
        Play.Run(0.1f);
        Assert.Equal(0, sc.combo);
        Assert.Equal(10, sc.bestCombo);
        // After one more hit, pulses that reach the same point in MEGA_MODE and then in TUTORIAL
        // leave the combo at 1.
        sc.BoxHitScore();
        LevelController.lc.MEGA_MODE = true;
        Fire(new Vector3(0, 0, 13.2f));
        Play.Run(0.1f);
        LevelController.lc.MEGA_MODE = false;
        LevelController.lc.TUTORIAL = true;
        Fire(new Vector3(0, 0, 13.2f));
        Play.Run(0.1f);
        Assert.Equal(1, sc.combo);
        // The pulse pool count is back at 100 after the fired pulses are done.
        Assert.Equal(100, PoolController.pc.pulses.Count);
    }

    [Fact]
    public void MeetingASpecialBoxScattersTheBoxesSpeedsThePulsesAndSlowsTime() {
        Play.Gameplay(setup: () => Controller.control.specialChance = 100);
        Play.Run(2.1f);
        // A pulse in the 2.8 column is deployed first so its changes can be checked once the
        // special box meets the player.
        Fire(new Vector3(2.8f, -0.2f, -6));
        Pulse pulse = Object.FindObjectsOfType<Pulse>().Single();
        // With specialChance at 100, a pooled box deployed on the player's position counts as
        // meeting a special box.
        PoolController.pc.boxes[0].Deploy(PoolController.pc.redMat, PoolController.pc.redCol, Player.p.transform.position);
        Play.Run(0.1f);
        // The meeting turns off player gravity and every box collider, stops the pulse breaking
        // the combo, speeds it past z 40 and sets the time scale to 0.2.
        Assert.Equal(1, ScoreController.sc.specialBoxesHit);
        Assert.False(Player.p.GetComponent<Rigidbody>().useGravity);
        Assert.All(Boxes, b => Assert.False(b.bc.enabled));
        Assert.False(pulse.canBreakCombo);
        Assert.True(pulse.rb.velocity.z > 40);
        Assert.Equal(0.2f, Time.timeScale);
        // By 1.2 s time is back to 1, the camera is at (0, 1, -10) and the run has not ended.
        Play.Run(1.2f);
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(new Vector3(0, 1, -10), Camera.main.transform.position);
        Assert.False(LevelController.lc.RUNENDED);

        // A second meeting slows time to 0.2 again; when EndRun pauses for a retry during that
        // slow-down, the time scale ends at the retry pause value of 0.1, not 1.
        PoolController.pc.boxes[0].Deploy(PoolController.pc.redMat, PoolController.pc.redCol, Player.p.transform.position);
        Play.Run(0.1f);
        Assert.Equal(0.2f, Time.timeScale);
        LevelController.lc.RETRY_AVAILABLE = true;
        LevelController.lc.EndRun();
        Play.Run(1.2f);
        Assert.Equal(0.1f, Time.timeScale);
    }

    [Fact]
    public void SpecialBoxesPassPulsesAndTheStartLine() {
        Play.Gameplay(setup: () => Controller.control.specialChance = 100);
        Assert.True(Play.Until(() => Boxes.Length == 1, 2));
        Box box = Boxes.Single();
        // A pulse in the special box's column does not stop it; the box goes past z -7 without
        // scoring and without ending the run.
        Fire(new Vector3(box.transform.position.x, -0.2f, -6));
        Assert.True(Play.Until(() => box.transform.position.z < -7, 6));
        Assert.Equal(0, ScoreController.sc.score);
        Assert.False(LevelController.lc.RUNENDED);
    }

    [Fact]
    public void ComboTargetStartsMegaModeAndABoxAtTheStartLineEndsIt() {
        Play.Gameplay(setup: () => Controller.control.megaComboTarget = 3);
        Play.Run(2.1f);
        Host.Press("s");
        ScoreController sc = ScoreController.sc;
        LevelController lc = LevelController.lc;
        // Three hits reach the target of 3, which sets MEGA_MODE, RETRY_AVAILABLE and
        // BOLT_COLLECTED, turns on the vignette and makes the background white.
        for (int i = 0; i < 3; i++) sc.BoxHitScore();
        Assert.True(lc.MEGA_MODE && lc.RETRY_AVAILABLE && lc.BOLT_COLLECTED);
        Assert.True(Camera.main.GetComponent<CC_FastVignette>().enabled);
        Assert.Equal(Color.white, Camera.main.backgroundColor, new ColourMatch());
        // 0.2 s later the background is black and the first colour block uses the mega-mode
        // material.
        Play.Run(0.2f);
        Assert.Equal(Color.black, Camera.main.backgroundColor, new ColourMatch());
        Assert.Same(lc.MM_Color_Block, lc.colorBlocks[0].GetComponent<MeshRenderer>().material);

        Box first = null;
        // first is assigned inside the lambda, so after the wait it holds the first mega box that
        // still has its collider on.
        Assert.True(Play.Until(() => (first = Boxes.FirstOrDefault(b => b.mega && b.bc.enabled)) != null, 3));
        Assert.NotEqual(-2.8f, first.transform.position.x);
        Play.MoveTo(first.transform.position.x);
        // Slamming after the box passes z -4 counts one mega combo within 0.5 s and brings the
        // score to 1330.
        Assert.True(Play.Until(() => first.transform.position.z < -4, 5));
        Host.Press("s");
        Assert.True(Play.Until(() => sc.megaCombo == 1, 0.5f));
        Assert.Equal(1330, sc.score);
        int mega = 0;
        // Stores megaCombo on each poll while MEGA_MODE lasts, so mega holds the last count seen
        // before the mode ends.
        Assert.True(Play.Until(() => { if (lc.MEGA_MODE) mega = sc.megaCombo; return !lc.MEGA_MODE; }, 10));
        // Each mega combo is worth 2000 on top of 330, so a final mega of 1 gives 2330.
        Assert.Equal(330 + 2000 * mega, sc.score);
        // The next target is 13, ten more than the 3 set in setup.
        Assert.Equal(13, sc.megaComboTarget);
        Assert.True(sc.heartFX.gameObject.activeSelf);
        Assert.False(Camera.main.GetComponent<CC_FastVignette>().enabled);
    }

    [Fact]
    public void APlainBoxAtTheStartLineEndsTheRunOnTheEndPanel() {
        Play.Gameplay();
        // Signs in a Google Play user so the leaderboard posts at run end show up in the log.
        GooglePlayGames.PlayGamesPlatform.acceptedUser = "ann";
        Controller.control.StartGooglePlayServices();
        // Two hits give 100 + 110 at multiplier 1.1 = 210 and a combo of 2; the break then lets
        // the next plain box reach the start line.
        ScoreController.sc.BoxHitScore();
        ScoreController.sc.BoxHitScore();
        ScoreController.sc.BreakCombo();
        Assert.True(Play.Until(() => LevelController.lc.RUNENDED, 10));
        Assert.Contains("Google Play: score 210 to LEADERBOARD_SCORE_ID", Play.log.ToString());
        Assert.Contains("Google Play: score 2 to LEADERBOARD_COMBO_ID", Play.log.ToString());
        // The run end adds one to adCounter and saves it.
        Assert.Equal(1, Controller.control.adCounter);
        Assert.Equal(1, Play.Saved.adCounter);
        Assert.Equal("210", ScoreController.sc.EPScoreText.text);
        Assert.Contains("Gameplay:RegularMode:Score 210", GameAnalytics.events);
        Assert.Contains("Gameplay:ComboMode:false", GameAnalytics.events);
        // The end panel's audio snapshot becomes the mixer's current snapshot.
        Assert.Same(MusicController.mc.endPanelSnapshot, MusicController.mc.endPanelSnapshot.audioMixer.current);
        Assert.Contains("stop recording", Everyplay.asked);
        // Within 0.5 s the panel header slides to y -35.
        Play.Run(0.5f);
        Assert.Equal(-35, LevelController.lc.endPanel.header.GetComponent<RectTransform>().anchoredPosition.y, 3);
    }

    [Fact]
    public void WithARetryTheRunSlowsAndTheContinueOfferTimesOut() {
        Play.Gameplay();
        LevelController lc = LevelController.lc;
        // With a retry available, EndRun pauses instead of ending, slows time to 0.1, and shows
        // the ad panel with the analog TV effect.
        lc.RETRY_AVAILABLE = true;
        lc.EndRun();
        Assert.True(lc.RUN_PAUSED && !lc.RUNENDED);
        Assert.Equal(0.1f, Time.timeScale);
        Assert.True(lc.adPanel.gameObject.activeSelf && Camera.main.GetComponent<CC_AnalogTV>().enabled);
        // One frame later Everyplay is asked for a thumbnail and then to pause recording, in that
        // order.
        Play.Run(0.02f);
        Assert.Equal(new[] { "thumbnail", "pause recording" }, Everyplay.asked.Skip(Everyplay.asked.Count - 2));
        // The offer runs out between 7.92 and 8.12 s of Play.Run time, after which the run ends,
        // the panel hides and time returns to 1.
        Play.Run(7.9f);
        Assert.False(lc.RUNENDED);
        Play.Run(0.2f);
        Assert.True(lc.RUNENDED);
        Assert.False(lc.adPanel.gameObject.activeSelf);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void AFinishedRewardedAdContinuesTheRun() {
        Play.Gameplay();
        // Ads must be initialised for the watchAd tap to play the rewarded ad.
        Connections.check.InitializeAds();
        LevelController lc = LevelController.lc;
        lc.RETRY_AVAILABLE = true;
        lc.EndRun();
        Scenes.Tap(Scenes.watchAd);
        Assert.True(lc.HAS_CONTINUED && !lc.RUN_PAUSED);
        Assert.Equal(1, Time.timeScale);
        Assert.False(lc.adPanel.gameObject.activeSelf || Camera.main.GetComponent<CC_AnalogTV>().enabled);
        Assert.Contains("resume recording", Everyplay.asked);
        // 9 s is past the offer timeout, so the run not ending shows the continue cancelled it.
        Play.Run(9);
        Assert.False(lc.RUNENDED);
    }

    [Fact]
    public void WithAdsRemovedTheContinueIsFree() {
        // removeAds is set before the scene starts so EndRun offers the free panel instead of the
        // ad panel.
        Play.Gameplay(setup: () => Controller.control.removeAds = true);
        LevelController lc = LevelController.lc;
        lc.RETRY_AVAILABLE = true;
        lc.EndRun();
        Assert.False(lc.adPanel.gameObject.activeSelf);
        Assert.True(lc.freePanel.gameObject.activeSelf);
        Play.Run(0.1f);
        Scenes.Tap(Scenes.freeContinue);
        Assert.True(lc.HAS_CONTINUED && !lc.RUN_PAUSED);
        Assert.False(lc.freePanel.gameObject.activeSelf);
    }

    [Fact]
    public void AnInterstitialPlaysEveryAdFrequencyRunsAfterTheLearningTime() {
        Play.Gameplay(setup: () => Controller.control.adCounter = 4);
        Connections.check.InitializeAds();
        // Clearing initialLearning is what allows the interstitial; the next test leaves it set.
        Controller.control.initialLearning = false;
        LevelController.lc.EndRun();
        // The finished ad resets adCounter to 0 in the saved settings, and the end panel is shown.
        Assert.Contains("WatchAd:Skippable:Finished", GameAnalytics.events);
        Assert.Equal(0, Play.Saved.adCounter);
        Assert.True(LevelController.lc.endPanel.gameObject.activeSelf);
    }

    [Fact]
    public void WithinTheLearningTimeNoInterstitialPlays() {
        Play.Gameplay(setup: () => Controller.control.adCounter = 4);
        Connections.check.InitializeAds();
        LevelController.lc.EndRun();
        Assert.DoesNotContain(GameAnalytics.events, e => e.StartsWith("WatchAd"));
        // No ad plays and the counter is saved one higher: 4 + 1 = 5.
        Assert.Equal(5, Play.Saved.adCounter);
    }

    [Fact]
    public void AFailedInterstitialShowsTheFailureThenEndsTheRun() {
        Play.Gameplay(setup: () => Controller.control.adCounter = 4);
        Connections.check.InitializeAds();
        Controller.control.initialLearning = false;
        // Makes the next ad report Failed.
        UnityEngine.Advertisements.Advertisement.nextResult = UnityEngine.Advertisements.ShowResult.Failed;
        LevelController.lc.EndRun();
        // Time stops while the failure is handled; the message shows, and after 3 s the finish
        // event is logged and time returns to 1.
        Assert.Equal(0, Time.timeScale);
        Play.Run(0.1f);
        Assert.Equal("AD failed", LevelController.lc.adPanel.msg.text);
        Play.Run(3);
        Assert.Contains("WatchAd:Skippable:Finished", GameAnalytics.events);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void EndPanelSlidesOutToTheChosenScene() {
        Play.Gameplay();
        // The end panel stays hidden during a normal run.
        Play.Run(1);
        Assert.False(LevelController.lc.endPanel.gameObject.activeSelf);
        LevelController.lc.endPanel.ShowEndPanel();
        Assert.True(LevelController.lc.endPanel.gameObject.activeSelf);
        Assert.True(Camera.main.GetComponent<CC_AnalogTV>().enabled && Camera.main.GetComponent<CC_FastVignette>().enabled);
        Play.Run(0.5f);
        // After the menu tap the gameplay scene is still loaded at 1.1 s while the panel slides
        // out, and the menu scene has loaded by 1.3 s.
        Scenes.Tap(Scenes.menu);
        Play.Run(1.1f);
        Assert.Equal(Scenes.Gameplay, Play.Scene);
        Play.Run(0.2f);
        Assert.Equal(Scenes.Menu, Play.Scene);
    }

    [Theory]
    [InlineData(MNDialogResult.RATED, true, 5)]
    [InlineData(MNDialogResult.DECLINED, true, 5)]
    [InlineData(MNDialogResult.REMIND, false, 0)]
    public void FromTheFifthSessionARunEndWithoutAnAdAsksForARatingUntilAnswered(MNDialogResult answer, bool rated, int sessions) {
        Play.Gameplay(setup: () => Controller.control.sessionCount = 5);
        // With sessionCount at 5, an EndRun that plays no ad opens the rating dialog.
        LevelController.lc.EndRun();
        MobileNativeRateUs.open.Answer(answer);
        // Rated and declined both save hasRated with sessionCount left at 5; remind saves neither
        // and resets the count to 0.
        Assert.Equal(rated, Play.Saved.hasRated);
        Assert.Equal(sessions, Play.Saved.sessionCount);
        // After a reload a second EndRun opens no dialog, because of hasRated in the first two
        // cases and the reset count in the third.
        Host.Load(Scenes.Gameplay);
        Play.Run(0.02f);
        LevelController.lc.EndRun();
        Assert.Null(MobileNativeRateUs.open);
    }

    [Fact]
    public void TutorialTeachesMovingAndBouncingThenPracticeLeadsToARealRun() {
        Play.Gameplay(tutorial: true);
        Text text = ScoreController.sc.TutorialText;
        // The first tutorial box comes with the "Move to red!" prompt.
        Assert.True(Play.Until(() => text.text == "Move to red!", 5));
        Box red = Boxes.Single();
        // The red box is held still and the circle marker is shown until the player acts.
        Assert.True(red.rb.isKinematic && ScoreController.sc.circle.gameObject.activeSelf);
        // Reaching the box's column at -2.8 moves the text on to the bounce prompt.
        Play.MoveTo(-2.8f);
        Assert.Equal("Bouncing sends a pulse down that column!", text.text);
        // The slam releases the box from kinematic mode.
        Host.Press("s");
        Assert.True(Play.Until(() => !red.rb.isKinematic, 3));
        Assert.True(Play.Until(() => text.text == "Don't let any boxes past!", 10));
        Assert.True(Play.Until(() => ScoreController.sc.score >= 100, 10));
        // Setting the score to 1000 directly lets the practice finish without playing it out.
        ScoreController.sc.score = 1000;
        Assert.True(Play.Until(() => text.text.StartsWith("Well done!"), 12));
        Assert.Contains("Tutorial:Complete:true", GameAnalytics.events);
        Assert.True(PoolController.pc.continuedPractice);
        // Tapping the finished text leaves the tutorial and clears the TUTORIAL flag on both
        // controllers.
        Scenes.Tap(text.GetComponent<Button>());
        Play.Run(0.04f);
        Assert.False(LevelController.lc.TUTORIAL);
        Assert.False(Controller.control.TUTORIAL);
    }

    [Fact]
    public void PracticeRestartsUnder1000PointsButNotPastThem() {
        Play.Gameplay(tutorial: true);
        ScoreController sc = ScoreController.sc;
        PoolController.pc.StartPractice();
        Play.Run(4.1f);
        sc.score = 500;
        sc.multiplier = 2;
        // Below 1000 points, StopPractice resets score and multiplier and shows the practice text
        // again.
        PoolController.pc.StopPractice();
        Assert.Equal(0, sc.score);
        Assert.Equal(1, sc.multiplier);
        Assert.Equal("Pulses will knock off the falling boxes!", sc.TutorialText.text);
        // At 1500 points StopPractice leaves the score as it is.
        sc.score = 1500;
        PoolController.pc.StopPractice();
        Assert.Equal(1500, sc.score);
    }

    [Fact]
    public void AutoplayMovesUnderEachQueuedBoxAndSlams() {
        // Both values are set before the scene starts so the first box is already autoplayed and
        // mega mode starts after 3 hits.
        Play.Gameplay(setup: () => { Object.FindObjectOfType<Controls>().ai = true; Controller.control.megaComboTarget = 3; });
        Assert.True(Play.Until(() => ScoreController.sc.score > 0, 8));
        Assert.True(Play.Until(() => LevelController.lc.MEGA_MODE, 10));
        Assert.True(Play.Until(() => !LevelController.lc.MEGA_MODE, 15));
        // After mega mode the combo keeps rising over 6 s, while bestCombo stays 0 because it
        // changes only when a combo breaks.
        int combo = ScoreController.sc.combo;
        Play.Run(6);
        Assert.True(ScoreController.sc.combo > combo);
        Assert.Equal(0, ScoreController.sc.bestCombo);
        Assert.False(LevelController.lc.RUNENDED);
    }

    [Fact]
    public void AutoMoveStepsLeftUntilUnderTheTarget() {
        Play.Gameplay();
        Controls controls = Object.FindObjectOfType<Controls>();
        // From x 0, stepping left goes -1.4, -2.8, wraps to 2.8 and then reaches 1.4, so the move
        // takes one teleport and the target is removed from the queue.
        Controls.moves.Add(1.4f);
        controls.StartCoroutine(controls.AutoMove());
        Play.Run(1.2f);
        Assert.Equal(1.4f, controls.transform.position.x, 2);
        Assert.Equal(1, ScoreController.sc.teleports);
        Assert.Empty(Controls.moves);
    }

    /// <summary>
    /// Compares with Unity's Color equality operator; the constant hash puts every colour in one
    /// bucket, so Equals alone decides.
    /// </summary>
    class ColourMatch : System.Collections.Generic.IEqualityComparer<Color> {
        public bool Equals(Color a, Color b) { return a == b; }
        public int GetHashCode(Color c) { return 0; }
    }
}
