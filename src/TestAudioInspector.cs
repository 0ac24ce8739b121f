using UnityEngine;

public class TestAudioInspector : MonoBehaviour {

	float rmsValue;
	float dbValue;
	public float max;
	public bool hasMax;
	/// <summary>
	/// Set in the inspector. If unset, rmsValue stays 0 and the bar eases toward zero.
	/// </summary>
	public AudioSource audio;
    
    int qSamples = 1024;  // array size
	float refValue = 0.1f; // RMS value for 0 dB 
	float volume =2f;

	public float multiplier;
	private float[] samples; // audio samples
	// Use this for initialization
	void Start () {
		samples = new float[qSamples]; // audio samples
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
		// RMS over 1024 channel-0 samples. An RMS of 0.1 gives 0 dB, and silence is clamped to
		// -160 dB.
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
			// Height is 2 × rms × multiplier. For example, rms 0.05 with multiplier 10 gives 1,
			// capped at max if hasMax is set.
			if (volume*rmsValue *multiplier > max)
			{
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
