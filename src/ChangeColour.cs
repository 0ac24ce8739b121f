/*
 * Drives the colour of a sprite material: a fixed colour normally, a repeating lerp to palette
 * colours in combo mode, and a brief shader pulse on special hits. In tutorials it disables its
 * child objects.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ChangeColour : MonoBehaviour
{
    public Color regularColor;
    public Color comboColor;
    public float changeTime;

    public Color[] ColourList = new Color[5];
    public Material spriteColour;
    public bool sr = false;

    public int setColour = 0;

    void Start()
    {
        spriteColour.color = regularColor;
        if (Controller.control.TUTORIAL)
        {
            TurnOffAudioFX();
        }
    }

    void TurnOffAudioFX()
    {
        foreach(Transform child in transform)
        {
            child.gameObject.SetActive(false);
        }
    }

    public void StartComboModeColours()
    {
        sr = false;
        // Calls ColourChange at once and then every changeTime seconds until cancelled.
        InvokeRepeating("ColourChange", 0, changeTime);
    }

    public void SetRegular()
    {
        CancelInvoke("ColourChange");
        spriteColour.color = regularColor;
        // Tells a lerp still running to snap back to regularColor when it finishes.
        sr = true;
    }

    public void SetWhite()
    {
        CancelInvoke("ColourChange");
        StopCoroutine("LerpColor");
        spriteColour.color = comboColor;
    }

    void ColourChange()
    {
        int i;

        i = UnityEngine.Random.Range(0, ColourList.Length);

        // setColour defaults to 0, so the palette's first colour is used unless setColour is set
        // to -1 for a random pick.
        if (setColour != -1)
        {
            i = setColour;
        }

        // Started by name so SetWhite can stop it with StopCoroutine("LerpColor").
        StartCoroutine("LerpColor", ColourList[i]);
    }

    public IEnumerator LerpColor(Color targetCol)
    {
        while (spriteColour.color != targetCol)
        {
            spriteColour.color = Color.Lerp(spriteColour.color, targetCol, 10f * Time.deltaTime);
            yield return null;
        }
        spriteColour.color = targetCol;

        if (sr)
        {
            spriteColour.color = regularColor;
            sr = false;
        }
    }

    public void SpecialHit()
    {
        StartCoroutine(SpecialHitCo());
    }

    public IEnumerator SpecialHitCo()
    {
        spriteColour.SetFloat("_Tween", 0.006f);
        yield return new WaitForSecondsRealtime(0.2f);
        spriteColour.SetFloat("_Tween", 0.001f);
    }
}
