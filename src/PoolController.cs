/*
 * Spawns colored boxes into five lanes from a pre-built pool, paces normal and mega-mode spawns
 * with difficulty curves, and scripts a tutorial and practice run. Start registers the singleton,
 * adds keys to both curves from Controller.control settings, then instantiates 300 boxes and 100
 * pulses. StartSpawning launches SpawnBox, which checks the LevelController.lc flags on each cycle
 * to choose between normal spawning, mega spawning or stopping, and restarts itself through
 * StartSpawning. StartTutorial chains Tutorial into Practice and then ContinuedPractice, which
 * drive ScoreController.sc prompts and wait on Player.p's position. Every spawn deploys the last
 * element of boxes.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using GameAnalyticsSDK;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.SocialPlatforms;
/// <summary>
/// Each color matches one lane: Green at x 2.8, Blue 1.4, Purple 0, Orange -1.4, Red -2.8, always
/// spawned at height 20 and depth 9.
/// </summary>
public enum BoxColor {Green, Blue, Purple, Orange, Red};

public class PoolController : MonoBehaviour
{
    /// <summary>
    /// Assigned in Start, so other scripts can only use it after this object's Start has run.
    /// </summary>
    public static PoolController pc;

    // Spawning
    public int spawnNumber;
    /// <summary>
    /// Counts spawns in the current mega phase and is the input to megaDifficulty; SpawnBox sets it
    /// back to 0 when mega mode ends.
    /// </summary>
    public int megaSpawnNumber;
    /// <summary>
    /// Once set, StopPractice no longer restarts the practice run, and ContinuedPractice keeps
    /// looping while it stays true.
    /// </summary>
    public bool continuedPractice = false;
    public bool reset;
    public int attempt;
    /// <summary>
    /// Maps a spawn count to the seconds to wait before the next spawn; CreateCurves adds its keys.
    /// </summary>
    public AnimationCurve difficulty;
    public AnimationCurve megaDifficulty;
    public List<Box> boxes = new List<Box>();
    public List<Pulse> pulses = new List<Pulse>();
    public Box box;
    public Pulse pulse;
    /// <summary>
    /// Shared by both spawn loops and overwritten on every pick.
    /// </summary>
    BoxColor chosenColor;

    public Material greenMat;
    public Material blueMat;
    public Material purpleMat;
    public Material orangeMat;
    public Material redMat;
    public Material special;

    public Color greenCol;
    public Color blueCol;
    public Color purpleCol;
    public Color orangeCol;
    public Color redCol;

    /// <summary>
    /// Curves are built before the pools, and Controller.control must already be set, because
    /// CreateCurves reads it.
    /// </summary>
    void Start ()
    {
        pc = this;
        CreateCurves ();

        CreateBoxes ();
        CreatePulses ();
    }

    /// <summary>
    /// Each curve gets a key at count 0 with a 1 second wait and a key at the configured box count
    /// with the configured final wait, so the gap between spawns moves from 1 second toward that
    /// final value as the count grows.
    /// </summary>
    void CreateCurves ()
    {
        difficulty.AddKey (0, 1);
        difficulty.AddKey (Controller.control.r_increase_over_boxes, Controller.control.r_final_time_between_boxes);

        megaDifficulty.AddKey (0, 1);
        megaDifficulty.AddKey (Controller.control.cm_increase_over_boxes, Controller.control.cm_final_time_between_boxes);
    }

    /// <summary>
    /// All 300 boxes start at the same parked position, (-10, -10, 0).
    /// </summary>
    void CreateBoxes ()
    {
        for (int x = 0 ; x < 300 ; x++)
        {
            Box newBox = Instantiate (box, new Vector3 (-10, -10, 0), Quaternion.identity);
            boxes.Add (newBox);
        }
    }

    void CreatePulses ()
    {
        for (int x = 0 ; x < 100 ; x++)
        {
            Pulse newPulse = Instantiate (pulse, new Vector3(-20,-10,0), Quaternion.identity);
            pulses.Add (newPulse);
        }
    }

    /// <summary>
    /// Does nothing once the run has ended, which is what finally stops the SpawnBox restart cycle.
    /// </summary>
    public void StartSpawning ()
    {
        if (!LevelController.lc.RUNENDED)
            StartCoroutine (SpawnBox ());
    }
    /// <summary>
    /// Spawns normal boxes while the run is neither paused, ended nor in mega mode, then mega boxes
    /// while mega mode lasts, then restarts through StartSpawning.
    /// </summary>
    IEnumerator SpawnBox ()
    {
        // Real-time wait, so it runs even if Time.timeScale is 0; the waits between spawns use
        // scaled time.
        yield return new WaitForSecondsRealtime (0.2f);
        while (!LevelController.lc.RUN_PAUSED && !LevelController.lc.RUNENDED && !LevelController.lc.MEGA_MODE)
        {
            // Random.Range with int bounds excludes the upper bound, so 0 to 4 covers all five
            // colors.
            chosenColor = (BoxColor)Random.Range (0, 5);
            switch (chosenColor)
            {
                case BoxColor.Green:
                    boxes [boxes.Count - 1].Deploy (greenMat, greenCol, new Vector3 (2.8f, 20, 9));
                    spawnNumber++;
                    // The count rises before the curve is read, so the first wait uses
                    // difficulty.Evaluate(1).
                    yield return new WaitForSeconds (difficulty.Evaluate (spawnNumber));
                    break;

                case BoxColor.Blue:
                    boxes [boxes.Count - 1].Deploy (blueMat, blueCol, new Vector3 (1.4f, 20, 9));
                    spawnNumber++;
                    yield return new WaitForSeconds (difficulty.Evaluate (spawnNumber));
                    break;

                case BoxColor.Purple:
                    boxes [boxes.Count - 1].Deploy (purpleMat, purpleCol, new Vector3 (0, 20, 9));
                    spawnNumber++;
                    yield return new WaitForSeconds (difficulty.Evaluate (spawnNumber));
                    break;

                case BoxColor.Orange:
                    boxes [boxes.Count - 1].Deploy (orangeMat, orangeCol, new Vector3 (-1.4f, 20, 9));
                    spawnNumber++;
                    yield return new WaitForSeconds (difficulty.Evaluate (spawnNumber));
                    break;

                case BoxColor.Red:
                    boxes [boxes.Count - 1].Deploy (redMat, redCol, new Vector3 (-2.8f, 20, 9));
                    spawnNumber++;
                    yield return new WaitForSeconds (difficulty.Evaluate (spawnNumber));
                    break;

                default:
                    spawnNumber++;
                    yield return new WaitForSeconds (difficulty.Evaluate (spawnNumber));
                    break;
            }
		}
        // Start Mega Mode Boxes
        while (LevelController.lc.MEGA_MODE)
        {
            // The mega counter rises before each deploy, so the first mega wait reads
            // megaDifficulty at 1.
            chosenColor = (BoxColor)Random.Range (0, 4);
            switch (chosenColor)
            {
                case BoxColor.Green:
                    megaSpawnNumber++;
                    boxes [boxes.Count - 1].Deploy (greenMat, greenCol, new Vector3 (2.8f, 20, 9));
                    yield return new WaitForSeconds (megaDifficulty.Evaluate (megaSpawnNumber));
                    break;

                case BoxColor.Blue:
                    megaSpawnNumber++;
                    boxes [boxes.Count - 1].Deploy (blueMat, blueCol, new Vector3 (1.4f, 20, 9));
                    yield return new WaitForSeconds (megaDifficulty.Evaluate (megaSpawnNumber));
                    break;

                case BoxColor.Purple:
                    megaSpawnNumber++;
                    boxes [boxes.Count - 1].Deploy (purpleMat, purpleCol, new Vector3 (0, 20, 9));
                    yield return new WaitForSeconds (megaDifficulty.Evaluate (megaSpawnNumber));
                    break;

                case BoxColor.Orange:
                    megaSpawnNumber++;
                    boxes [boxes.Count - 1].Deploy (orangeMat, orangeCol, new Vector3 (-1.4f, 20, 9));
                    yield return new WaitForSeconds (megaDifficulty.Evaluate (megaSpawnNumber));
                    break;

                case BoxColor.Red:
                    megaSpawnNumber++;
                    boxes [boxes.Count - 1].Deploy (redMat, redCol, new Vector3 (-2.8f, 20, 9));
                    yield return new WaitForSeconds (megaDifficulty.Evaluate (megaSpawnNumber));
                    break;

                default:
                    yield return new WaitForSeconds (megaDifficulty.Evaluate (megaSpawnNumber));
                    break;
            }
        }
        // Resets the mega count so the next mega phase starts from the slow end of its curve;
        // spawnNumber keeps counting across phases.
        megaSpawnNumber = 0;
        // While the run is paused, neither loop runs, so this restarts at once and rechecks the
        // flags every 0.2 real seconds until play resumes or the run ends.
        StartSpawning ();
    }

    public void StartTutorial ()
    {
        StartCoroutine (Tutorial ());
    }
    /// <summary>
    /// All waits here are real time, so the script runs regardless of timeScale.
    /// </summary>
    IEnumerator Tutorial ()
    {
        Box tutBox = boxes[boxes.Count-1];
        yield return new WaitForSecondsRealtime (1f);
        tutBox.Deploy (redMat, redCol, new Vector3 (-2.8f, 20, 9));
        yield return new WaitForSecondsRealtime (1.2f);
        // Holds the red box still while the player is shown how to move and bounce.
        tutBox.rb.isKinematic = true;
        ScoreController.sc.HighlightBox (Camera.main.WorldToScreenPoint (tutBox.transform.position));
        ScoreController.sc.ToggleMovementSection (true);
        yield return new WaitForSecondsRealtime (1f);
        ScoreController.sc.TutorialTextEnter ("Move to red!");
        ScoreController.sc.CircleSwipeEffect ();
        // Waits until the player has moved to x -2 or less, which is toward the red lane at -2.8.
        while (Player.p.transform.localPosition.x > -2)
        {
            yield return null;
        }
        ScoreController.sc.ToggleSlamSection (true);
        ScoreController.sc.StopCircleEffect ();
        ScoreController.sc.TutorialTextEnter ("Bouncing sends a pulse down that column!");
        ScoreController.sc.CirclePressEffect ();
        // Waits for the player to drop to y 0.5 or lower, that is, to bounce.
        while (Player.p.transform.localPosition.y > 0.5f)
        {
            yield return null;
        }
        ScoreController.sc.StopCircleEffect ();
        // Releases the box so the pulse from the bounce can knock it away.
        tutBox.rb.isKinematic = false;
        yield return new WaitForSecondsRealtime (4f);
        StartPractice ();
    }

    public void StartPractice ()
    {
        // Started by name so StopPractice can stop it with StopCoroutine("Practice").
        StartCoroutine ("Practice");
    }

    public void StopPractice ()
    {
        // After practice has passed 1000 points, or once it has moved into continued practice, a
        // restart would wipe progress, so it returns.
        if (continuedPractice || ScoreController.sc.score > 1000)
            return;
        // Stops the running practice, clears score, combo and multiplier, then starts the practice
        // script again from its first prompt.
        StopCoroutine ("Practice");
        ScoreController.sc.ResetScore ();
        ScoreController.sc.combo = 0;
        ScoreController.sc.resettableCombo = 0;
        ScoreController.sc.multiplier = 1;
        StartCoroutine ("Practice");
    }

    IEnumerator Practice ()
    {
        ScoreController.sc.TutorialTextEnter ("Pulses will knock off the falling boxes!");
        yield return new WaitForSecondsRealtime (4f);
        ScoreController.sc.TutorialTextEnter ("Don't let any boxes past!");
        
        // The score is only checked after a full cycle of five boxes, 10 real seconds, so it can
        // pass 1000 partway through a cycle.
        while (ScoreController.sc.score < 1000)
        {
            boxes[boxes.Count-1].Deploy (redMat, redCol, new Vector3 (-2.8f, 20, 9));
            yield return new WaitForSecondsRealtime (2f);
            boxes[boxes.Count-1].Deploy (orangeMat, orangeCol, new Vector3 (-1.4f, 20, 9));
            yield return new WaitForSecondsRealtime (2f);
            boxes[boxes.Count-1].Deploy (purpleMat, purpleCol, new Vector3 (0, 20, 9));
            yield return new WaitForSecondsRealtime (2f);
            boxes[boxes.Count-1].Deploy (blueMat, blueCol, new Vector3 (1.4f, 20, 9));
            yield return new WaitForSecondsRealtime (2f);
            boxes[boxes.Count-1].Deploy (greenMat, greenCol, new Vector3 (2.8f, 20, 9));
            yield return new WaitForSecondsRealtime (2f);
        }
        ScoreController.sc.TutorialTextEnter ("Well done! Tap here when you're ready to play!");
        GameAnalytics.NewDesignEvent ("Tutorial:Complete:true");
        // Reports the achievement at 100 percent; the callback only logs the result.
        Social.ReportProgress ("ACHIEVEMENT_ID_PLACEHOLDER", 100, (bool success) => {
            if (success)
            {
                Debug.Log("Unlocked Complete tutorial");
            }
            else
                Debug.Log("Failed to report Ach");
        });
        ScoreController.sc.AddOnClick ();
        // Practice is finished at this point, so further boxes come from ContinuedPractice.
        StartCoroutine (ContinuedPractice ());
    }

    /// <summary>
    /// Hides both tutorial sections and then deploys the same red-to-green cycle.
    /// </summary>
    IEnumerator ContinuedPractice ()
    {
        ScoreController.sc.ToggleSlamSection (false);
        ScoreController.sc.ToggleMovementSection (false);
        continuedPractice = true;
        // Combo values are cleared at the start of every cycle, so no combo carries over between
        // cycles here.
        while (continuedPractice)
        {
            ScoreController.sc.combo = 0;
            ScoreController.sc.resettableCombo = 0;
            boxes[boxes.Count-1].Deploy (redMat, redCol, new Vector3 (-2.8f, 20, 9));
            yield return new WaitForSecondsRealtime (2f);
            boxes[boxes.Count-1].Deploy (orangeMat, orangeCol, new Vector3 (-1.4f, 20, 9));
            yield return new WaitForSecondsRealtime (2f);
            boxes[boxes.Count-1].Deploy (purpleMat, purpleCol, new Vector3 (0, 20, 9));
            yield return new WaitForSecondsRealtime (2f);
            boxes[boxes.Count-1].Deploy (blueMat, blueCol, new Vector3 (1.4f, 20, 9));
            yield return new WaitForSecondsRealtime (2f);
            boxes[boxes.Count-1].Deploy (greenMat, greenCol, new Vector3 (2.8f, 20, 9));
            yield return new WaitForSecondsRealtime (2f);
        }
    }
}
