/*
 * Plays short UI sound effects through one AudioSource that lives across scenes as a single shared
 * instance. Every play call first checks the sfx setting on the shared Controller, so nothing
 * plays while effects are off.
 */
using UnityEngine;

public class AudioController : MonoBehaviour {

	public static AudioController ac;

	public AudioSource audioSource;

	public AudioClip toggleSFX;
	public AudioClip buttonDownSFX;
	public AudioClip buttonUpSFX;

	// Use this for initialization
	void Awake () {
		// The first instance claims the static slot and survives scene loads; any later copy
		// destroys itself.
		if(ac == null) {
			DontDestroyOnLoad(gameObject);

			ac = this;
		} else if(ac != this) {
			Destroy (gameObject);
		}
	}

	// Use this for initialization
	void Start () {

		audioSource = GetComponent<AudioSource> ();
		
	}
	

	public void PlaySFX(AudioClip sfx) {

		if (Controller.control.sfx) {
			audioSource.PlayOneShot (sfx);
		}

	}


	public void PlayToggleSFX() {

		if (Controller.control.sfx) {
			audioSource.PlayOneShot (toggleSFX);
		}

	}

	public void PlayButtonDownSFX() {

		if (Controller.control.sfx) {
			audioSource.PlayOneShot (buttonDownSFX);
		}
	}

	public void PlayButtonUpSFX() {

		if (Controller.control.sfx) {
			audioSource.PlayOneShot (buttonUpSFX);
		}
	}

}
