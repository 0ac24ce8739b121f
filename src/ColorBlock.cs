/*
 * Coloured block the player bounces on. Each player hit launches the last pooled Pulse with the
 * block's original material, squashes and punches its scale, and plays particles and a splat
 * sound. It also swaps mesh colours or materials on request.
 */
using UnityEngine;
using DG.Tweening;

public class ColorBlock : MonoBehaviour
{
    ParticleSystem ps;
    MeshRenderer mr;
    Mesh m;
    public AudioClip splatSFX;

    public Color originalColor;

    public Material originalMaterial;


    // Use this for initialization
    void Start()
    {
        ps = GetComponentInChildren<ParticleSystem>();
        mr = GetComponent<MeshRenderer>();
        m = GetComponent<MeshFilter>().mesh;
        // Keeps the starting mesh colours for SetOriginalColor.
        colors = m.colors;
    }
    Color[] colors;

    public void SetColor(Color c)
    {
        // A local array, so the saved start colours are not replaced.
        Color[] colors = new Color[m.vertices.Length];
        for (int i = 0; i < colors.Length; i++)
        {
            colors[i] = c;
        }
        m.colors = colors;
    }


    public void SetOriginalMaterial()
    {
        mr.material = originalMaterial;
    }

    public void SetMaterial(Material m)
    {
        mr.material = m;
    }

    /// <summary>
    /// Restores the mesh colours read at Start.
    /// </summary>
    public void SetOriginalColor()
    {
        m.colors = colors;
    }

    private void OnCollisionEnter(Collision other)
    {
        if (other.gameObject.GetComponent<Player>())
        {
            PoolController.pc.pulses[PoolController.pc.pulses.Count - 1].Deploy(originalMaterial, transform.position);
            // Kills any running tween so repeated hits restart the punch from a clean scale.
            transform.DOKill();
            transform.localScale = new Vector3(1.2f, 1f, 1f);
            transform.DOPunchScale(new Vector3(0.2f, 0f, 0.2f), 0.2f, 5, 1f);

            ps.Play();
            AudioController.ac.PlaySFX(splatSFX);
        }
    }

}
