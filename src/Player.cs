/*
 * The bouncing player. After an intro spin it waits for the first touch, then falls onto colour
 * blocks, which snap it to their x, recolour it and bounce it up. A box hit depends on the mode: a
 * special box gives a hover, mega mode smashes through, tutorial only explodes, and otherwise
 * every box explodes and the run ends. Height is capped at 1.6 each frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class Player : MonoBehaviour {

    public static Player p;

    public float smashForce;
    GameObject ps;
    Rigidbody rb;
    SkinnedMeshRenderer mr;
    Mesh m;

    // Use this for initialization
    void Start () {
        p = this;
        rb = GetComponent<Rigidbody>();
        mr = GetComponentInChildren<SkinnedMeshRenderer>();
        // Uses the mesh of the character chosen in Controller.
        m = Controller.control.chars[Controller.control.currentCharacter].mesh;
        mr.sharedMesh = m;
        transform.DOScale(0.5f, 2f);
        // After the 2-second spin, PlayerStart runs and the player idles until the first touch.
        transform.DORotate(new Vector3(720f, 630f, 0f), 2f, RotateMode.FastBeyond360).OnComplete(PlayerStart);       
    }

    void Update()
    {
        // Bounces may overshoot, but each frame pulls the player back down to 1.6.
        if (transform.position.y > 1.6f)
        {
            transform.position = new Vector3(transform.position.x, 1.6f, transform.position.z);
        }
    }

    public AudioClip hitSpecialSFX;
    public AudioClip hitMegaSFX;

    AnimationClip ac;

    public void PlayerStart()
    {
        StartCoroutine(WaitForStart());
    }

    IEnumerator WaitForStart()
    {
        // Spins in place until Controls reports the first touch; physics stays kinematic until
        // then.
        while (!GetComponent<Controls>().INITIAL_TOUCH)
        {
            transform.Rotate(new Vector3(1f, 1f, 0f), 135f * Time.deltaTime);
            yield return null;
        }
        rb.isKinematic = false;
        SmashDown();
    }

    public void SmashDown()
    {
        transform.localRotation = Quaternion.identity;
        // Dividing by timeScale keeps the push steady in slow motion: at timeScale 0.5 the force
        // doubles.
        rb.AddForce(new Vector3(0f, smashForce * (1f / Time.timeScale), 0f));
    }

    public void ReturnAll()
    {

    }

    private void OnCollisionStay(Collision other)
    {
        if(!LevelController.lc.RUNENDED && !LevelController.lc.RUN_PAUSED && other.gameObject.GetComponent<ColorBlock>())
        {
            // Same bounce as OnCollisionEnter but without the timeScale scaling, so resting on a
            // block still launches the player.
            transform.position = new Vector3(other.transform.position.x, transform.position.y, transform.position.z);
            rb.velocity = new Vector3(0f, 0f, 0f);
            mr.material = other.gameObject.GetComponent<MeshRenderer>().material;
            transform.DOKill();
            transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
            transform.DOPunchScale(new Vector3(0.1f, 0.1f, 0.1f), 0.4f, 5, 1f);
            rb.AddForce(new Vector3(0, 300f, 0));
        }
    }

    public void ReturnToHeight()
    {
        rb.velocity = new Vector3(0f, 0f, 0f);
        // Tweens back to 1.6 over half a second after motion is cleared.
        transform.DOMoveY(1.6f, 0.5f);
    }

    public void StartTimedHover(float t)
    {
        StartCoroutine(TimedHover(t));
    }

    public IEnumerator TimedHover(float t)
    {
        // Keeps vertical speed but removes sideways and forward motion, then turns gravity off for
        // t real seconds.
        rb.velocity = new Vector3(0f, rb.velocity.y, 0f);
        rb.useGravity = false;
        yield return new WaitForSecondsRealtime(t);
        rb.useGravity = true;
    }

    private void OnCollisionEnter(Collision other)
    {
        if(!LevelController.lc.RUNENDED && !LevelController.lc.RUN_PAUSED)
        {
            if (other.gameObject.GetComponent<ColorBlock>())
            {
                transform.position = new Vector3(other.transform.position.x, transform.position.y, transform.position.z);
                rb.velocity = new Vector3(0f, 0f, 0f);
                mr.material = other.gameObject.GetComponent<MeshRenderer>().material;
                transform.DOKill();
                transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
                transform.DOPunchScale(new Vector3(0.1f, 0.1f, 0.1f), 0.4f, 5, 1f);
                rb.AddForce(new Vector3(0, 300f, 0) * (1f/Time.timeScale));
            } 
            if (other.gameObject.GetComponent<Box>())
            {
                Box b = other.gameObject.GetComponent<Box>();

                // Special is checked first; a special box lifts the player to 1.6 and hovers for
                // 2.5 s.
                if (b.special)
                {
                    FindObjectOfType<ChangeColour>().SpecialHit();
                    ScoreController.sc.specialBoxesHit++;
                    ReturnToHeight();
                    StartCoroutine(TimedHover(2.5f));
                    AudioController.ac.PlaySFX(hitSpecialSFX);
                    LevelController.lc.SpecialExplosion();
                }

                else if (LevelController.lc.MEGA_MODE)
                {
                    FindObjectOfType<ChangeColour>().SpecialHit();
                    b.Return();
                    p.SmashDown();
                    AudioController.ac.PlaySFX(hitMegaSFX);
                    ScoreController.sc.MegaBoxHitScore();
                    MainCamera.mc.StartCameraShakeNoSlowMo();
                }

                else if (LevelController.lc.TUTORIAL)
                {
                    LevelController.lc.SpecialExplosion();
                }

                else
                {
                    // Any other box ends the run, scattering every box in the scene.
                    Box[] boxes = FindObjectsOfType<Box>();
                    for (int i = 0; i < boxes.Length; i++)
                    {
                        boxes[i].ExplosiveReturn();
                    }
                    LevelController.lc.EndRun();
                }

            }
        }
    }
}
