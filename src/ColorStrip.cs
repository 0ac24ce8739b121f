/*
 * Strip that sets every regular box touching it moving along z at a speed shared by all strips,
 * leaving special and mega boxes alone.
 */
using UnityEngine;

public class ColorStrip : MonoBehaviour {

    Mesh m;
    MeshRenderer mr;
    /// <summary>
    /// Static, so every strip uses the last value any Start read from Controller.
    /// </summary>
    public static float speed = -8f;

    // Use this for initialization
    void Start () {
        speed = Controller.control.stripSpeed;
        mr = GetComponent<MeshRenderer>();
        m = GetComponent<MeshFilter>().mesh;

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

    public void SetMaterial(Material m)
    {
        mr.material = m;
    }

    private void OnCollisionEnter(Collision other)
    {
        if (other.gameObject.GetComponent<Box>())
        {
            Box b = other.gameObject.GetComponent<Box>();
            if (b.special || b.mega)
            {

            }
            else
            {
                b.ps.Play();
                // Replaces the velocity; with speed -8 the box moves 8 units per second toward -z.
                b.rb.velocity = new Vector3(0, 0, speed);
            }
        }
    }
}
