/*
 * Drives the remove-ads label from the store and purchase state. With no store connection, or once
 * purchased, it shows fixed text and removes the PressButtonEffect component. Otherwise it loops a
 * typewriter caption that alternates with the localized price.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class RemoveAdsButton : MonoBehaviour {

    public Text t;
    public string message = "Remove Ads";
    public float letterPause = 0.1f;

    private void Start()
    {
        AdjustPurchaseButton();
    }

    public void AdjustPurchaseButton()
    {
        // Stops any running Effect first so a repeat call can't start a second loop; a coroutine
        // started by name must be stopped by name.
        StopCoroutine("Effect");
		if (!UnityIAPManager.manager.IsInitialized())
		{
			t.text = "No Connection";
			Destroy(GetComponent<PressButtonEffect>());
			return;
		}
        if (!Controller.control.removeAds)
        {
            StartCoroutine("Effect");
        }
        else
        {
            t.text = "Purchased";
			Destroy(GetComponent<PressButtonEffect>());
        }
    }

    IEnumerator Effect()
    {
        while (true)
        {

            t.text = string.Empty;
            foreach (char letter in message.ToCharArray())
            {
                t.text += letter;
                yield return 0;
                // Each letter waits one frame plus letterPause of scaled time, so the 10-letter
                // default takes about 1 s at 0.1 s per letter.
                yield return new WaitForSeconds(letterPause);
            }
            
            yield return new WaitForSecondsRealtime(3);
            // Display price
            if (UnityIAPManager.manager.IsInitialized())
            {
                t.text = UnityIAPManager.m_StoreController.products .WithID ("remove_ads_product_id").metadata.localizedPriceString;
            }
            else
            {
                t.text = string.Empty;
                foreach (char letter in message.ToCharArray())
                {
                    t.text += letter;
                    yield return 0;
                    yield return new WaitForSeconds(letterPause);
                }
            }
            yield return new WaitForSecondsRealtime(3);
        }
    }
    //Fade button in
    private void ScaleUp()
    {
        t.DOFade(1, 1);
    }


}
