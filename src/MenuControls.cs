/*
 * Drives the main-menu cube. On Start it spins and scales in, then pulses between scales 6.1 and
 * 5.9 through the ScaleUp and ScaleDown callbacks. MoveLeft and MoveRight turn it a quarter-turn
 * about local y, tint the splat particles for the face that will show, and lock input with canMove
 * until RotCallback snaps the angle. StartBoyOhBoyWowee launches the cube with physics and loads
 * scene 2, and two helpers clear Unity IAP data and sign out of Google Play Games.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

using System.IO;

public class MenuControls : MonoBehaviour {
    public bool touchDown = false;
    public Vector3 startPos;
    public Vector3 currentPos;
    public Vector3 endPos;
    public AudioClip splatSFX;
    public Image leftArrow;
    public Image rightArrow;
    public ParticleSystem splatPS;
    public Rigidbody rb;
    public Text playfabIDText;
    public Text versionText;

    public Color green;
    public Color orange;
    public Color lightBlue;
    public Color purple;

    public Text restoreButtonText;

    /// <summary>
    /// Cleared at the start of each move and set again by RotCallback, so taps during the 0.5 s
    /// rotation are ignored.
    /// </summary>
    public bool canMove = true;

    void Start() {
        leftArrow.transform.DOScale(1, .3f);
        rightArrow.transform.DOScale(1, .3f);
        transform.DOScale(6f, 1f);
        transform.DORotate(new Vector3(360, 360, 0), 1, RotateMode.LocalAxisAdd).OnComplete(ScaleUp);
        rb = GetComponent<Rigidbody>();
        // The ID label is only filled once a login has stored a non-empty PlayFabId.
        if (PlayFabManager.manager.PlayFabId != string.Empty) {
            playfabIDText.text = PlayFabManager.manager.PlayFabId;
        }
    }

    void ScaleUp() {
        transform.DOScale(6.1f, 2f).OnComplete(ScaleDown);
    }

    public void ScaleDown() {
        transform.DOScale(5.9f, 2f).OnComplete(ScaleUp);
    }

    public void MoveLeft() {
        if (canMove) {
            canMove = false;
            // The target face is worked out from the current euler y before the rotation tween
            // starts.
            FindNextColour(transform.localEulerAngles.y + 90);
            AudioController.ac.PlaySFX(splatSFX);
            leftArrow.transform.DOPunchScale(new Vector3(-.6f, -.6f, -.6f), .3f, 8, 1);
            transform.DOPunchScale(new Vector3(-.6f, -.6f, -.6f), .3f, 8, 1);
            transform.DORotate(new Vector3(transform.localRotation.x, transform.localRotation.y + 90, transform.localRotation.z), .5F, RotateMode.LocalAxisAdd).OnComplete(RotCallback);
            splatPS.Play();
        }
    }
    public void MoveRight() {
        if (canMove) {
            canMove = false;
            FindNextColour(transform.localEulerAngles.y - 90);
            AudioController.ac.PlaySFX(splatSFX);
            rightArrow.transform.DOPunchScale(new Vector3(-.6f, -.6f, -.6f), .3f, 8, 1);
            transform.DOPunchScale(new Vector3(-.6f, -.6f, -.6f), .2f, 8, 1);
            transform.DORotate(new Vector3(transform.localRotation.x, transform.localRotation.y - 90, transform.localRotation.z), .5F, RotateMode.LocalAxisAdd).OnComplete(RotCallback);
            splatPS.Play();
        }
    }
    /// <summary>
    /// Rounds the angle to the nearest multiple of 90 and picks a colour; the ID and version texts
    /// show only on the 90 face. Because SnapRotation keeps y at 0, 90, 180 or 270, inputs run from
    /// -90 to 360. For example 270 + 90 = 360 gives green like 0, and 0 − 90 = −90 gives purple
    /// like 270.
    /// </summary>
    public void FindNextColour(float angle) {
        playfabIDText.enabled = false;
        versionText.enabled = false;
        float angleTo = angle / 90;
        int rot = Mathf.RoundToInt(angleTo) * 90;
        switch (rot) {
            case 0:
                splatPS.startColor = green;
                break;
            case 90:
                splatPS.startColor = lightBlue;
                playfabIDText.enabled = true;
                versionText.enabled = true;
                break;
            case 180:
                splatPS.startColor = orange;

                break;
            case 270:
                splatPS.startColor = purple;
                break;
            case -90:
                splatPS.startColor = purple;
                break;
            case 360:
                splatPS.startColor = green;
                break;
            default:
                print("none");
                break;
        }
    }

    public void RotCallback() {
        canMove = true;
        SnapRotation();
    }

    /// <summary>
    /// Removes tween drift: a y of 89.7 gives 89.7 / 90 ≈ 0.997, which rounds to 1, so y becomes
    /// 90.
    /// </summary>
    public void SnapRotation() {
        float angleTo = transform.localEulerAngles.y / 90;
        transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, Mathf.RoundToInt(angleTo) * 90, transform.localEulerAngles.z);

    }

    public void StartBoyOhBoyWowee() {
        StartCoroutine(BoyOhBoyWowee());
    }

    /// <summary>
    /// Turning off isKinematic lets the forces and torque act. The half-second wait is in real
    /// time, so the load still happens whatever timeScale is.
    /// </summary>
    public IEnumerator BoyOhBoyWowee() {
        leftArrow.transform.DOScale(0, .2f);
        rightArrow.transform.DOScale(0, .2f);
        rb.isKinematic = false;
        rb.AddForce(new Vector3(0, 1000, 8000));
        rb.AddTorque(new Vector3(800, 800, 800));
        MusicController.mc.FadeToMute();
        yield return new WaitForSecondsRealtime(.5f);
        SceneManager.LoadScene(2);
    }

    public void DeleteUnityIAP() {
        // Recursively removes persistentDataPath/Unity/UnityPurchasing; Directory.Delete throws if
        // that folder does not exist.
        Directory.Delete(Path.Combine(Path.Combine(Application.persistentDataPath, "Unity"), "UnityPurchasing"), true);
        print("Unity IAP data cleared");
    }

    public void SignOutGP() {
        GooglePlayGames.PlayGamesPlatform.Instance.SignOut();
    }
}
