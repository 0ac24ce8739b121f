/*
 * Pooled projectile launched by a ColorBlock. It flies toward +z, and either clears the first
 * regular box it enters and scores, or reaches the End marker and may break the combo. Either way
 * it rejoins PoolController's pulse list.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class Pulse : MonoBehaviour
{

    MeshRenderer mr;
    Mesh m;
    public Rigidbody rb;
    public bool canBreakCombo = true;

    // Use this for initialization
    void Start()
    {
        mr = GetComponent<MeshRenderer>();
        m = GetComponent<MeshFilter>().mesh;
        rb = GetComponent<Rigidbody>();
        gameObject.SetActive(false);
    }

    public void Deploy(Material m, Vector3 startPos)
    {
        // Pulses in mega mode or tutorial never break the combo.
        if (LevelController.lc.MEGA_MODE || LevelController.lc.TUTORIAL)
        {
            canBreakCombo = false;
        }
        else
        {
            canBreakCombo = true;
        }
        gameObject.SetActive(true);
        PoolController.pc.pulses.Remove(this);
        transform.DOShakeScale(0.2f, new Vector3(0.2f, 0.2f, 0.2f), 9, 30f);
        SetMaterial(m);
        transform.position = startPos;
        // Force divided by timeScale so the launch keeps its strength in slow motion; at timeScale
        // 0.5 it is 400.
        rb.AddForce(new Vector3(0f, 0f, 200 * (1f/Time.timeScale)));
    }

    public void SetMaterial(Material m)
    {
        mr.material = m;
    }

    public void SetColor(Color c)
    {
        Color[] colors = new Color[m.vertices.Length];
        for (int i = 0; i < colors.Length; i++)
        {
            colors[i] = c;
        }
        m.colors = colors;
    }

    public void Return()
    {
        // Cleared first so a parked pulse does not break the combo.
        canBreakCombo = false;
        rb.velocity = Vector3.zero;
        // Parks the pulse out of view before returning it to the pool.
        transform.position = new Vector3(-20, -10, 0);
        PoolController.pc.pulses.Add(this);
        gameObject.SetActive(false);
    }
    public void FastPulse()
    {
        rb.AddForce(new Vector3(0, 0, 2000f));
    }

    private void OnTriggerEnter(Collider other)
    {
        if (!LevelController.lc.RUNENDED && !LevelController.lc.RUN_PAUSED)
        {
            if (other.gameObject.GetComponent<Box>())
            {
                Box b = other.GetComponent<Box>();
                // Special boxes, and any box in mega mode, let the pulse pass through untouched.
                if (b.special || LevelController.lc.MEGA_MODE)
                {
                    return;
                }
                else
                {
                    // Regular box: scores, and both box and pulse go back to their pools.
                    ScoreController.sc.BoxHitScore();
                    b.Return();
                    Return();
                }
            }
            if (other.gameObject.GetComponent<End>())
            {
                if (canBreakCombo)
                {
                    ScoreController.sc.BreakCombo();
                }
                Return();
            }
        }
    }
}
