/*
 * Moves the player between lanes and triggers slams from keyboard keys or touch, or drives itself
 * from a shared queue of target x positions. Left and right moves tween x by gap over 0.2 s with a
 * quarter roll. Past x ±2 the player first jumps to the far side and plays the teleporter
 * animation, so the lanes wrap around. Input is read only while the level runs unpaused, and every
 * slam goes through Player.p.SmashDown.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;




public class Controls : MonoBehaviour {

	public float gap;

	/// <summary>
	/// Each allows one action per touch; both are set back to true when that touch ends.
	/// </summary>
	public bool canMove = true;
	public bool canSlam = true;

	public bool moving;

	public bool ai;


	// touching
	public bool INITIAL_TOUCH = false;

	public bool touchDown;
	public Vector3 startPos;
	public Vector3 currentPos;
	public Vector3 endPos;

    public AudioClip movementSFX;

    public Transform leftTeleporter;
    public Transform rightTeleporter;

    Sequence leftSequence;
    Sequence rightSequence;
    Tween slide;

    /// <summary>
    /// Static queue of target x positions shared by all instances; the auto mover uses the front
    /// entry for each slam and then removes it.
    /// </summary>
    public static List<float> moves = new List<float>();

    // Use this for initialization
    void Start () {

        if (ai == true) {
            // Seeds a first target at x 0 so the auto mover has something to slam when it starts 2
            // s later.
            moves.Add(0f);
            Invoke("StartAutoMove", 2f);
        }
			
	}
	
	// Update is called once per frame
	void Update () {

		if(LevelController.lc.RUNENDED == false && LevelController.lc.RUN_PAUSED == false) {

			/* KEYBOARD */
			// Left
			if(Input.GetKeyDown("a")) {
				MoveLeft ();
			}

			// Right
			if(Input.GetKeyDown("d")) {
				MoveRight ();
			}

			// Slam
			if(Input.GetKeyDown("s")) {

                if (INITIAL_TOUCH == false) {
                    INITIAL_TOUCH = true;
                }



                Player.p.SmashDown ();
			}



			/* TOUCHING */

			if(Input.touchCount > 0) {

				// Only the most recently added touch is read each frame.
				Touch touch = Input.GetTouch (Input.touchCount - 1);
				switch (touch.phase) {
				case TouchPhase.Began: 
					touchDown = true;
					startPos = touch.position;
					currentPos = touch.position;

					// Slam
					if(canSlam == true && startPos.x > Screen.width / 2) {

                            if (INITIAL_TOUCH == false) {
                            INITIAL_TOUCH = true;

                        }

                            canSlam = false;
						CallSlam ();

					}


					break;
				case TouchPhase.Moved: 
					currentPos = touch.position;

					float cX = currentPos.x - startPos.x;
					float cY = currentPos.y - startPos.y;

					// Left
					if(cX < -4.0f && canMove == true && startPos.x < Screen.width / 2) {

						canMove = false;
						MoveLeft();

					} else if(cX > 4.0f && canMove == true && startPos.x < Screen.width / 2) { // Right

						canMove = false;
						MoveRight();

					}


					break;
				case TouchPhase.Ended:
					endPos = touch.position;
					touchDown = false;
					canMove = true;
					canSlam = true;

					break;
				}


			} // Touchcount




		} // Level Running








	}



	public void StartAutoMove() {

        INITIAL_TOUCH = true;

        // Starts the teleporting variant, which places the player at each target instead of
        // stepping there.
        StartCoroutine(AutoMoveCheat());

	}


	public IEnumerator AutoMove() {

        while (moves.Count == 0) {
            yield return null;
        }

        // Steps left every 0.2 s of real time until within 0.1 of the target, relying on the
        // teleporter wrap to reach targets on the right.
        while (Mathf.Abs(transform.position.x - moves[0]) > 0.1f) {
		    MoveLeft();
            yield return new WaitForSecondsRealtime(0.2f);
        }

        GetComponent<Rigidbody>().velocity = Vector3.zero;

        CallSlam();


        moves.RemoveAt(0);


        yield return new WaitForSecondsRealtime(0.2f);

		// Restarts through StartAutoMove, which launches a fresh coroutine for the next target.
		StartAutoMove();

	}

    public IEnumerator AutoMoveCheat() {
        while (moves.Count == 0) {
            yield return null;
        }
        // Places the player directly over the target at fixed y 2 and z -6.
        transform.position = new Vector3(moves[0], 2f, -6f);
        CallSlam();

        moves.RemoveAt(0);
        // Each pass starts the next, so the loop keeps waiting on the queue for the rest of the
        // scene.
        StartAutoMove();

    }






    /***** MOVEMENTS ******/


	public void MoveLeft() {

        // A slide still running ends in its lane first, so each step starts from a lane.
        if (slide != null) slide.Complete();

        // Teleporter
        if(transform.position.x < -2.0f) {

            // Example: at x -2.2 the player jumps to 4.2 and then slides left by gap, to 2.2 when
            // gap is 2.
            ScoreController.sc.teleports++;

            // Jump teleporter
            transform.position = new Vector3(4.2f, transform.position.y, transform.position.z);

            // Shake anim
            transform.DOShakeScale(0.2f, 1f, 7, 80f);

            // The entry teleporter pops to full size and shrinks, while the exit one grows over
            // 0.5 s and then closes through CloseRight.
            leftTeleporter.localScale = new Vector3(0.3f, 0.3f, 0.3f);
            rightTeleporter.localScale = new Vector3(0, 0, 0);

            leftTeleporter.DOScale(0f, 0.5f);
            rightTeleporter.DOScale(0.3f, 0.5f).OnComplete(CloseRight);

            AudioController.ac.PlaySFX(movementSFX);

        }

            // The target comes from the current x, which is already the wrapped position after a
            // teleport.
            slide = transform.DOMoveX ((transform.position.x - gap), 0.2f, false);
            transform.DORotate(new Vector3(0, 0, 90),
                0.2f, RotateMode.LocalAxisAdd);


	}

	public void MoveRight() {   

        if (slide != null) slide.Complete();

        // Mirror of MoveLeft: past x 2 the player reappears at -4.2 before sliding right.
        if (transform.position.x > 2.0f) {

            ScoreController.sc.teleports++;

            // Jump teleporter
            transform.position = new Vector3(-4.2f, transform.position.y, transform.position.z);

            // Shake anim
            transform.DOShakeScale(0.2f, 1f, 7, 80f);

            rightTeleporter.localScale = new Vector3(0.3f, 0.3f, 0.3f);
            leftTeleporter.localScale = new Vector3(0, 0, 0);

            rightTeleporter.DOScale(0f, 0.5f);
            leftTeleporter.DOScale(0.3f, 0.5f).OnComplete(CloseLeft);

            AudioController.ac.PlaySFX(movementSFX);


        }

            slide = transform.DOMoveX((transform.position.x + gap), 0.2f, false);
            transform.DORotate(new Vector3(0, 0, -90),
                0.2f, RotateMode.LocalAxisAdd);

	}



    public void CloseRight() {
        rightTeleporter.DOScale(0f, 0.3f);
    }
    public void CloseLeft() {
        leftTeleporter.DOScale(0f, 0.3f);
    }


    public void CallSlam() {
        Player.p.SmashDown ();
    }
}
