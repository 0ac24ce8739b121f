/*
 * Shows a different loading tip every 2.3 real seconds, flipping the backing once per change.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class LoadingCanvas : MonoBehaviour {

    public RectTransform tipBacking;
    public Text tipText;
    /// <summary>
    /// r and temp both start at 0, so the first tip is never tip 0.
    /// </summary>
    int r;
    int temp;
    // Use this for initialization
    void Start () {
        StartCoroutine(CycleTips());
	}
	
	IEnumerator CycleTips()
    {
        while (true)
        {
            // Rerolls until the tip differs from the last one shown, so no tip repeats back to
            // back.
            while (r == temp)
            {
                // Range(0, 4) yields 0 to 3, so the default branch is never reached.
                r = Random.Range(0, 4);
            }

            temp = r;

            switch (r)
            {
                case 0:
                    DisplayTip("Use your headphones!");
                    break;
                case 1:
                    DisplayTip("Reach combo mode for an extra life!");
                    break;
                case 2:
                    DisplayTip("Hit the bouncers to buy some time!");
                    break;
                case 3:
                    DisplayTip("Keep calm and bounce");
                    break;
                default:
                    DisplayTip("Use your headphones!");
                    break;
            }
            yield return new WaitForSecondsRealtime(2.3f);
        }
        
    }

    public void DisplayTip(string text)
    {
        tipText.text = text;
        // A full 360° turn around x in half a second.
        tipBacking.DORotate(new Vector3(360f, 0f, 0f), 0.5f, RotateMode.FastBeyond360);
    }
}
