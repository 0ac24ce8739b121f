/*
 * Holds camera-side effects that other code triggers through the static mc reference: background
 * color swaps, a brief white flash, toggling two image effects, and two short shake sequences.
 * Start must run before any caller uses mc, tv or vig. The shake with slow motion also drops the
 * global time scale to 0.2 for one real second.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class MainCamera : MonoBehaviour {

	/// <summary>
	/// Set in Start to the instance that started last; null until then.
	/// </summary>
	public static MainCamera mc;
	CC_AnalogTV tv;
	CC_FastVignette vig;
	public Color blue;
	public Color black;
	public Color white;
	public float x;
	// Use this for initialization
	void Start () {
		mc = this;
		tv = GetComponent<CC_AnalogTV>();
		vig = GetComponent<CC_FastVignette>();

		print(Camera.main.aspect);
    }

    public void CameraFlash()
    {
        StartCoroutine(Flash());
    }

    public IEnumerator Flash()
    {
        // Saves the current background so the flash restores whatever color was showing, blue or
        // black.
        var orig = Camera.main.backgroundColor;

        Camera.main.backgroundColor = white;
        // A real-time wait keeps the flash at 0.1 s even in slow motion or while paused.
        yield return new WaitForSecondsRealtime(.1f);
        Camera.main.backgroundColor = orig;
    }

	public void ToggleTV(bool set)
	{
		tv.enabled = set;
	}

	public void ToggleVig(bool set)
	{
		vig.enabled = set;
	}

	public void ChangeToBlue()
	{
		Camera.main.backgroundColor = blue;
	}

	public void ChangeToBlack()
	{
		Camera.main.backgroundColor = black;
	}

	public void StartCameraShake()
	{
		StartCoroutine(CameraShake());
	}

	public IEnumerator CameraShake()
	{
		// Offsets are taken from the position at call time, but the last step snaps to the fixed
		// point (0,1,-10) rather than back to pos.
		var pos = transform.position;

		transform.position = new Vector3(pos.x + .05f,pos.y,pos.z);
		yield return new WaitForSeconds(.01f);
		transform.position = new Vector3(pos.x - .05f,pos.y,pos.z);
		yield return new WaitForSeconds(.01f);
		transform.position = new Vector3(pos.x ,pos.y + .05f,pos.z);
		yield return new WaitForSeconds(.01f);
		transform.position = new Vector3(pos.x ,pos.y - .05f,pos.z);
		yield return new WaitForSeconds(.01f);
		transform.position = new Vector3(0,1,-10);
        Time.timeScale = .2f;
        // The physics step scales with the time scale: 0.02 × 0.2 = 0.004 s, so physics stays
        // smooth in slow motion.
        Time.fixedDeltaTime = 0.02f * Time.timeScale;
        // Real-time wait, so slow motion lasts 1 s. A scaled wait would last 5 s. A pause or the
        // retry's slow motion begun meanwhile keeps its own time scale.
        yield return new WaitForSecondsRealtime(1);
        if (Time.timeScale == .2f)
        {
            Time.timeScale = 1f;
            Time.fixedDeltaTime = 0.02f * Time.timeScale;
        }
    }

	public void StartCameraShakeNoSlowMo()
	{
		StartCoroutine(CameraShakeNoSloMo());
	}

	public IEnumerator CameraShakeNoSloMo()
	{
		var pos = transform.position;

		transform.position = new Vector3(pos.x + .1f,pos.y,pos.z);
		yield return new WaitForSeconds(.01f);
		transform.position = new Vector3(pos.x - .1f,pos.y,pos.z);
		yield return new WaitForSeconds(.01f);
		transform.position = new Vector3(pos.x ,pos.y + .1f,pos.z);
		yield return new WaitForSeconds(.01f);
		transform.position = new Vector3(pos.x ,pos.y - .1f,pos.z);
		yield return new WaitForSeconds(.01f);
		transform.position = new Vector3(0,1,-10);
	}
}
