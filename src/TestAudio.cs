/*
 * Scales this object's height to the music's loudness. WaitForMC polls each frame until the music
 * controller's source exists. After that, Update reads 1024 output samples, takes their RMS and
 * eases localScale.y toward volume × rms × multiplier, capped at max when hasMax is set.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TestAudio : MonoBehaviour {

	float rmsValue;
	float dbValue;
	public float max;
	public bool hasMax;
	AudioSource audio;
	
	int qSamples = 1024;  // array size
	float refValue = 0.1f; // RMS value for 0 dB 
	float volume =2f;

	public float multiplier;
	private float[] samples; // audio samples
	// Use this for initialization
	void Start () {
		StartCoroutine(WaitForMC());
		samples = new float[qSamples]; // audio samples
	}

	IEnumerator WaitForMC()
	{
		while(MusicController.mc.audioSource == null)
		{
			yield return null;
		}
		audio = MusicController.mc.audioSource;
	}
	void GetVolume()
	{
		audio.GetOutputData(samples, 0);// fill array with samples

		int i;
		float sum=0;
		for (i=0; i < qSamples; i++)
		{
			sum +=samples[i]*samples[i];//sum square of  samples
		}
		// RMS example: if every sample is ±0.1 the RMS is 0.1, so with multiplier 5 the target
		// height is 2 × 0.1 × 5 = 1.
		rmsValue=Mathf.Sqrt(sum/qSamples);
		dbValue=20*Mathf.Log10(rmsValue/refValue);
		if (dbValue< -160)
		dbValue=-160;
	}

	// Update is called once per frame
	void Update () {
		
		if (audio)
		{
			GetVolume();
		}

		if (hasMax)
		{
			if (volume*rmsValue *multiplier > max)
			{
				// A lerp factor of deltaTime × 3 closes about 5% of the gap per frame at 60 fps.
				transform.localScale = Vector3.Lerp(transform.localScale, new Vector3(transform.localScale.x,max,transform.localScale.z),Time.deltaTime * 3);
			}
			else{
				transform.localScale = Vector3.Lerp(transform.localScale, new Vector3(transform.localScale.x,volume*rmsValue *multiplier,transform.localScale.z),Time.deltaTime * 3);
			}
		}
		else{
			transform.localScale = Vector3.Lerp(transform.localScale, new Vector3(transform.localScale.x,volume*rmsValue *multiplier,transform.localScale.z),Time.deltaTime * 3);
		}
	}
}
