using UnityEngine;

public class TestVC : MonoBehaviour {

	public Color col;
	// Use this for initialization
	void Start () {
		// Reading .mesh gives this object its own mesh copy, so the shared asset keeps its
		// colours.
		Mesh mesh = GetComponent<MeshFilter>().mesh;
		Vector3[] vertices = mesh.vertices;
 
		// create new colors array where the colors will be created
		Color[] colors = new Color[vertices.Length];
 
		for (int i = 0; i < vertices.Length; i++)
			colors[i] = col;
 
		// assign the array of colors to the Mesh.
		mesh.colors = colors;
	}

	void Update () {
		
	}
}
