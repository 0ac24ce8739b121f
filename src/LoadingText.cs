/*
 * Steps the loading label through four messages two real seconds apart, flipping it once around x
 * for each, then leaves the last message up.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class LoadingText : MonoBehaviour {

    public Text loadingText;

	// Use this for initialization
	void Start () {
        StartCoroutine(ChangeText());
	}
	
	IEnumerator ChangeText()
    {
        loadingText.text = "Creating Menu...";

        loadingText.transform.DORotate(new Vector3(360f, 0f, 0f), 0.5f, RotateMode.FastBeyond360);

        // Real-time waits keep the sequence going even when timeScale is zero.
        yield return new WaitForSecondsRealtime(2f);

        loadingText.text = "Generating Cubes...";
        loadingText.transform.DORotate(new Vector3(360f, 0f, 0f), 0.5f, RotateMode.FastBeyond360);

        yield return new WaitForSecondsRealtime(2f);

        loadingText.text = "Loading Music...";
        loadingText.transform.DORotate(new Vector3(360f, 0f, 0f), 0.5f, RotateMode.FastBeyond360);

        yield return new WaitForSecondsRealtime(2f);

        loadingText.text = "Loading Leaderboards...";
        loadingText.transform.DORotate(new Vector3(360f, 0f, 0f), 0.5f, RotateMode.FastBeyond360);

        // This last wait only delays the coroutine's end; nothing follows it.
        yield return new WaitForSecondsRealtime(2f);

    }
}
