/*
 * Moves every vertex of the mesh around its original position each frame, using a phase that
 * advances only while the renderer is enabled. Each axis uses cos or sin of the phase shifted by
 * the vertex coordinate, scaled by m_distance.
 */
using UnityEngine;

[AddComponentMenu("Effects/Mesh Distorter")]
public class MeshDistortor : MonoBehaviour
{
	[SerializeField]
	private float m_distance = 10f;

	[SerializeField]
	private float m_speed = 0.2f;

	private float m_time = 0f;

	private void OnEnable()
	{
		StartCoroutine(Distort());
	}

	private System.Collections.IEnumerator Distort()
	{
		// Reading MeshFilter.mesh gives this object its own mesh instance, and each read of
		// vertices returns a new array, so the originals stay apart from the working copy.
		Mesh mesh = GetComponent<MeshFilter>().mesh;
		Vector3[] vertices = mesh.vertices;
		Vector3[] originalVertices = mesh.vertices;
		while (true)
		{
			if (renderer.enabled)
			{
				m_time += (Time.deltaTime * m_speed);
				for (int vertexIndex = 0; vertexIndex < mesh.vertices.Length; ++vertexIndex)
				{
					Vector3 original = originalVertices[vertexIndex];
					Vector3 offset = new Vector3(Mathf.Cos(m_time - original.x), Mathf.Sin(m_time + original.y), Mathf.Sin(m_time + original.z));
					// Each coordinate stays within plus or minus m_distance of the original, 10
					// units by default.
					vertices[vertexIndex] = original + (offset * m_distance);
				}
				mesh.vertices = vertices;
			}
			yield return 1;
		}
	}
}
