// Stand-in for the Unity engine (UnityEngine), which cannot be had here: meshes and mesh filters (the geometry is kept, nothing is drawn).
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Vertices, texture coordinates and triangles; the arrays go in and out as copies, as in Unity.
	/// </summary>
	public sealed class Mesh : Object
	{
		private Vector3[] m_vertices = new Vector3[0];
		private Vector2[] m_uv = new Vector2[0];
		private int[] m_triangles = new int[0];
		private Bounds m_bounds;

		public Mesh()
		{
		}

		public Vector3[] vertices
		{
			get { return (Vector3[])m_vertices.Clone(); }
			set { m_vertices = value != null ? (Vector3[])value.Clone() : new Vector3[0]; }
		}

		public Vector2[] uv
		{
			get { return (Vector2[])m_uv.Clone(); }
			set { m_uv = value != null ? (Vector2[])value.Clone() : new Vector2[0]; }
		}

		/// <summary>
		/// Setting the triangles recalculates the bounds, as Unity does.
		/// </summary>
		public int[] triangles
		{
			get { return (int[])m_triangles.Clone(); }
			set
			{
				m_triangles = value != null ? (int[])value.Clone() : new int[0];
				RecalculateBounds();
			}
		}

		/// <summary>
		/// The box around the vertices in the mesh's own space, as last recalculated or set.
		/// </summary>
		public Bounds bounds
		{
			get { return m_bounds; }
			set { m_bounds = value; }
		}

		public void RecalculateBounds()
		{
			if (m_vertices.Length == 0)
			{
				m_bounds = new Bounds(Vector3.zero, Vector3.zero);
				return;
			}

			Bounds box = new Bounds(m_vertices[0], Vector3.zero);
			for (int i = 1; i < m_vertices.Length; i++)
			{
				box.Encapsulate(m_vertices[i]);
			}

			m_bounds = box;
		}
	}

	public sealed class MeshFilter : Component
	{
		private Mesh m_mesh;
		// Whether m_mesh is this filter's own instance, so that later reads return it.
		private bool m_ownsMesh;

		/// <summary>
		/// This filter's own mesh: the first read copies the shared mesh (or makes a new empty one
		/// when there is none), later reads return that copy.
		/// </summary>
		public Mesh mesh
		{
			get
			{
				if (m_mesh == null)
				{
					m_mesh = new Mesh();
					m_ownsMesh = true;
				}
				else if (!m_ownsMesh)
				{
					// The copy may share the arrays: a mesh never changes them, only replaces them.
					Mesh instance = (Mesh)m_mesh.CloneObject();
					instance.name = m_mesh.name + " Instance";
					m_mesh = instance;
					m_ownsMesh = true;
				}

				return m_mesh;
			}
			set
			{
				m_mesh = value;
				m_ownsMesh = true;
			}
		}

		/// <summary>
		/// The mesh as assigned, shared with every filter that uses it.
		/// </summary>
		public Mesh sharedMesh
		{
			get { return m_mesh; }
			set
			{
				m_mesh = value;
				m_ownsMesh = false;
			}
		}

		/// <summary>
		/// A copied filter shares the original's mesh until its first read of .mesh, as in Unity.
		/// </summary>
		internal override void CopyInto(Component clone, Dictionary<Object, Object> map)
		{
			base.CopyInto(clone, map);
			((MeshFilter)clone).m_ownsMesh = false;
		}
	}
}
