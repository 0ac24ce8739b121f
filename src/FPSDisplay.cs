/*
 * Shows frame time and FPS every 0.1 real seconds, from an average that moves 10% toward each
 * sampled frame.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class FPSDisplay : MonoBehaviour
{
    float deltaTime = 0.0f;

    Text t;

    void Start()
    {
        t = GetComponent<Text>();
        StartCoroutine(UpdateFPS());
    }

    public IEnumerator UpdateFPS()
    {
        while (this != null)
        {
            // Example: an average of 0.016 s and a 0.026 s frame give 0.017 s, shown as 17.0 ms
            // (59 fps).
            deltaTime += (Time.deltaTime - deltaTime) * 0.1f;
            float msec = deltaTime * 1000.0f;
            float fps = 1.0f / deltaTime;
            t.text = string.Format("{0:0.0} ms ({1:0.} fps)", msec, fps);
            yield return new WaitForSecondsRealtime(0.1f);
        }
    }
}
