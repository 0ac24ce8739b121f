/*
 * Free continue offer: a pulsing circle draws the eye, and FreeContinue resumes the run like a
 * finished rewarded ad but without adjusting hearts.
 */
using UnityEngine;
using DG.Tweening;

public class FreePanel : MonoBehaviour {

    public static FreePanel fp;
    public RectTransform circle;
    public Vector3 scaleAmount;

	// Use this for initialization
	void OnEnable () {
        // Registered on each enable so other code reaches the active panel through fp.
        fp = this;
	}
	
	void Start () {
        Invoke("Breathe", 0);
	}

    public void Breathe()
    {
        // Loops forever until FreeContinue kills it.
        circle.DOPunchScale(scaleAmount, 1f, 5).SetLoops(-1);
    }

    public void ShowFreePanel()
    {
        gameObject.SetActive(true);
        MainCamera.mc.ToggleTV(true);
    }

    public void FreeContinue()
    {
        // Stops the endless breathe tween before the panel is hidden.
        circle.DOKill();
        Everyplay.ResumeRecording();
        LevelController.lc.HAS_CONTINUED = true;
        LevelController.lc.RUN_PAUSED = false;
        LevelController.lc.SetRegularSpeed();
        gameObject.SetActive(false);
        LevelController.lc.RETRY_AVAILABLE = false;
        LevelController.lc.SpecialExplosion();
        MusicController.mc.GameplaySnapshot();
        MainCamera.mc.ToggleTV(false);
    }
}
