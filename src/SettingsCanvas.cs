/*
 * Keeps the music and SFX toggles in step with saved flags and saves after each change. Start sets
 * the toggles from the saved state before adding listeners, so this setup doesn't call the
 * handlers, play sounds or save.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingsCanvas : MonoBehaviour {

	public Toggle musicToggle;
	public Toggle SFXToggle;
	public GameObject FacebookButton;

	// Use this for initialization
	void Start () {
		if (!Controller.control.music)
		{
			
			musicToggle.isOn = false;
		}
		if (!Controller.control.sfx)
		{
			SFXToggle.isOn = false;
		}

		musicToggle.onValueChanged.AddListener(ToggleMusic);
		SFXToggle.onValueChanged.AddListener(ToggleSFX);
	}


	public void RestorePurchases()
	{
		UnityIAPManager.manager.RestorePurchases();
	}

	public void ToggleMusic(bool val)
	{
		AudioController.ac.PlayToggleSFX();
		if (val)
		{
			Controller.control.music = true;
			MusicController.mc.TransitionToMenu();
		}
		else{
			// The music fades out before the flag is cleared; in both branches Save runs after the
			// change.
			MusicController.mc.FadeToMute();
			Controller.control.music = false;
		}
		Controller.control.Save();
	}

	public void ToggleSFX(bool val)
	{
		AudioController.ac.PlayToggleSFX();
		if (val)
		{
			AudioController.ac.audioSource.mute = false;
			Controller.control.sfx = true;
		}
		else{
			AudioController.ac.audioSource.mute = true;
			Controller.control.sfx = false;
		}
		Controller.control.Save();
	}



}
