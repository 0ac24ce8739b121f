/*
 * Pooled falling box. Start caches its parts and hides it, and Deploy takes it from
 * PoolController's list and makes it a mega, special or regular box. Return or ExplosiveReturn
 * fling it away, reset it after four seconds and put it back in the list. Regular boxes record
 * their x in Controls.moves, while special and mega boxes get a bouncy collider and a delayed push
 * toward -z.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Box : MonoBehaviour {

    MeshRenderer mr;
    MeshFilter mf;
    Mesh m;
    public Rigidbody rb;
    public BoxCollider bc;
    public SphereCollider sc;

    public Material specialMat;
    public Material megaMat;
    public Material vertexColorMat;

    public PhysicMaterial bouncyMat;
    public PhysicMaterial regularMat;

    public bool special;
    public bool mega;

	// Use this for initialization
	void Start () {
        mr = GetComponent<MeshRenderer>();
        mf = GetComponent<MeshFilter>();
        m = mf.mesh;
        rb = GetComponent<Rigidbody>();
        bc = GetComponent<BoxCollider>();

        stationary = new Vector3(0f, 0f, 0f);
        gameObject.SetActive(false);
	}
	
    public ParticleSystem ps;
    public TrailRenderer tr;

    public void Deploy(Material mat, Color col, Vector3 startPos)
    {
        gameObject.SetActive(true);
        PoolController.pc.boxes.Remove(this);
        transform.position = startPos;
        rb.velocity = stationary;
        rb.isKinematic = false;
        tr.enabled = true;
        // Roll from 1 to 100; with specialChance 10, rolls 1 to 10 give a special box, about 10%.
        int chance = Random.Range(1, 101);
        // Mega mode overrides the roll, so every box deployed in it is mega.
        if (LevelController.lc.MEGA_MODE)
        {
            special = false;
            mega = true;
            mr.material = megaMat;
            bc.material = bouncyMat;
            tr.material = megaMat;
            ps.startColor = Color.black;
            StartCoroutine(AddMegaBoost());
        }
        else if (chance <= Controller.control.specialChance && !LevelController.lc.MEGA_MODE && !LevelController.lc.TUTORIAL)
        {
            mega = false;
            special = true;
            mr.material = specialMat;
            bc.material = bouncyMat;
            tr.material = specialMat;
            ps.startColor = Color.white;
            StartCoroutine(AddSpecialBoost());
        }
        else
        {
            // Only regular boxes log their x position in Controls.moves.
            Controls.moves.Add(transform.position.x);
            mf.mesh = cubeModel;
            tr.material = mat;
            SetMaterial(mat);
            ps.startColor = col;
            special = false;
            mega = false;
        }
    }

    public void SetColor(Color c)
    {
        // Writes the same colour to each vertex; the array length must match the vertex count.
        Color[] colors = new Color[m.vertices.Length];
        for(int i = 0; i < colors.Length; i++)
        {
            colors[i] = c;
        }
        mf.mesh.colors = colors;
    }

    public void SetMaterial(Material m)
    {
        mr.material = m;
    }

    IEnumerator AddSpecialBoost()
    {
        // Waits in real time, then pushes the box toward -z and bursts 200 particles.
        yield return new WaitForSecondsRealtime(1.5f);
        rb.AddForce(new Vector3(0f, 0f, -600f));
        ps.Emit(200);
    }

    IEnumerator AddMegaBoost()
    {
        yield return new WaitForSecondsRealtime(1.5f);
        rb.AddForce(new Vector3(0f, 0f, Random.Range(-600, -1000)));
        ps.Emit(200);
    }
    public Mesh cubeModel;

    public void Return()
    {
        StartCoroutine(Returning());
    }
    public Vector3 stationary;
    IEnumerator Returning()
    {
        ps.Play();
        // The collider is off so the box flies through everything while it is thrown up and back.
        bc.enabled = false;
        rb.constraints = RigidbodyConstraints.None;
        rb.AddForce(new Vector3(0, 400f, 1800));
        rb.AddTorque(45f, 45f, 45f);

        // Scaled time, so slow motion lengthens the flight before the reset.
        yield return new WaitForSeconds(4f);
        bc.enabled = true;
        bc.material = regularMat;
        transform.localRotation = Quaternion.identity;
        rb.constraints = RigidbodyConstraints.None;
        rb.velocity = Vector3.zero;
        rb.isKinematic = true;
        // A negative trail time clears the trail for one frame so no streak is drawn across the
        // jump to the parking spot; 0.5 then restores it.
        tr.time = -1f;
        yield return new WaitForEndOfFrame();
        tr.time = 0.5f;
        // Parks the box out of view before it rejoins the pool.
        transform.position = new Vector3(-10, -10, 0);
        PoolController.pc.boxes.Add(this);
        gameObject.SetActive(false);
    }

    public void ExplosiveReturn()
    {
        StartCoroutine(ExplosiveReturning());
    }
    IEnumerator ExplosiveReturning()
    {
        // Random sideways force from -2000 up to 1999 scatters boxes left and right; the rest
        // matches Returning.
        int rand = Random.Range(-2000, 2000);
        ps.Play();
        bc.enabled = false;
        rb.constraints = RigidbodyConstraints.None;
        rb.AddForce(new Vector3(rand, 400f, 1000));
        rb.AddTorque(45f, 45f, 45f);

        yield return new WaitForSeconds(4f);
        bc.enabled = true;
        bc.material = regularMat;
        transform.localRotation = Quaternion.identity;
        rb.constraints = RigidbodyConstraints.None;
        rb.velocity = Vector3.zero;
        rb.isKinematic = true;
        tr.time = -1f;
        yield return new WaitForEndOfFrame();
        tr.time = 0.5f;
        transform.position = new Vector3(-10, -10, 0);
        PoolController.pc.boxes.Add(this);
        gameObject.SetActive(false);
    }
}
