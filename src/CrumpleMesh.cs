/*
 * Each physics step, displaces every vertex by Perlin noise sampled at its original position plus
 * scaled time, so the mesh keeps wobbling.
 */
using UnityEngine;

[System.Serializable]
public class CrumpleMesh : MonoBehaviour {
	public float scale;

	public float speed;

	public bool recalculateNormals;

	private Vector3[] baseVertices;

	private Perlin noise;

	public virtual void Start() {
		noise = new Perlin();
	}

	public virtual void FixedUpdate() {
		Mesh mesh = ((MeshFilter) GetComponent(typeof(MeshFilter))).mesh;
		// Copies the undeformed vertices once, so noise is always applied to the original shape
		// instead of building up on the last step's result.
		if (baseVertices == null) baseVertices = mesh.vertices;
		Vector3[] vertices = new Vector3[baseVertices.Length];
		// Separate time offsets per axis make the x, y and z displacements of one vertex differ.
		float t = Time.time * speed + 0.1365143f;
		float t2 = Time.time * speed + 1.21688f;
		float t3 = Time.time * speed + 2.5564f;
		for (int i = 0; i < vertices.Length; i++) {
			Vector3 vertex = baseVertices[i];
			vertex.x += noise.Noise(t + vertex.x, t + vertex.y, t + vertex.z) * scale;
			vertex.y += noise.Noise(t2 + vertex.x, t2 + vertex.y, t2 + vertex.z) * scale;
			vertex.z += noise.Noise(t3 + vertex.x, t3 + vertex.y, t3 + vertex.z) * scale;
			vertices[i] = vertex;
		}
		mesh.vertices = vertices;
		if (recalculateNormals) mesh.RecalculateNormals();
		// Bounds must follow the moved vertices, or culling keeps using the old extents.
		mesh.RecalculateBounds();
	}

	public virtual void Main() {
	}

	public CrumpleMesh() {
		this.scale = 1f;
		this.speed = 1f;
	}
}
