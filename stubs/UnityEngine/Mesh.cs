// Stand-in for Unity's Mesh, MeshFilter, CombineInstance and Graphics: meshes keep vertices, sub-mesh count and bounds;
// nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Mesh : Object
	{
		Vector3[] m_vertices = new Vector3[0];
		int m_subMeshCount = 1;
		Bounds m_bounds;

		public Mesh() { }

		public Vector3[] vertices { get { return (Vector3[])m_vertices.Clone(); } set { m_vertices = value ?? new Vector3[0]; RecalculateBounds(); } }
		public int vertexCount { get { return m_vertices.Length; } }
		public int subMeshCount { get { return m_subMeshCount; } set { m_subMeshCount = value; } }
		public Bounds bounds { get { return m_bounds; } set { m_bounds = value; } }

		public void RecalculateBounds()
		{
			if (m_vertices.Length == 0) { m_bounds = new Bounds(); return; }
			var b = new Bounds(m_vertices[0], Vector3.zero);
			foreach (Vector3 v in m_vertices) b.Encapsulate(v);
			m_bounds = b;
		}

		public void Clear() { m_vertices = new Vector3[0]; m_subMeshCount = 1; m_bounds = new Bounds(); }

		// Joins the vertices of the given meshes (moved by each transform when useMatrices); one sub-mesh per instance
		// unless they are merged.
		public void CombineMeshes(CombineInstance[] combine, bool mergeSubMeshes, bool useMatrices)
		{
			var all = new List<Vector3>();
			foreach (CombineInstance ci in combine)
			{
				if (ci.mesh == null) continue;
				foreach (Vector3 v in ci.mesh.m_vertices) all.Add(useMatrices ? ci.transform.MultiplyPoint(v) : v);
			}
			m_vertices = all.ToArray();
			m_subMeshCount = mergeSubMeshes ? 1 : combine.Length;
			RecalculateBounds();
		}
		public void CombineMeshes(CombineInstance[] combine, bool mergeSubMeshes) { CombineMeshes(combine, mergeSubMeshes, true); }
		public void CombineMeshes(CombineInstance[] combine) { CombineMeshes(combine, true, true); }

		// A placeholder mesh as an art file would give: a unit cube round the origin.
		internal static Mesh Placeholder(string name)
		{
			var m = new Mesh { name = name };
			var v = new Vector3[8];
			for (int i = 0; i < 8; i++) v[i] = new Vector3((i & 1) - 0.5f, ((i >> 1) & 1) - 0.5f, ((i >> 2) & 1) - 0.5f);
			m.vertices = v;
			return m;
		}
	}

	public struct CombineInstance
	{
		public Mesh mesh;
		public int subMeshIndex;
		Matrix4x4 m_transform;
		bool m_set;
		public Matrix4x4 transform { get { return m_set ? m_transform : Matrix4x4.identity; } set { m_transform = value; m_set = true; } }
	}

	public sealed class MeshFilter : Component
	{
		Mesh m_shared;
		bool m_instanced;

		// A scene-made filter holds the mesh of its art file: a placeholder here.
		internal override void StandInAdded()
		{
			m_instanced = false;
			if (m_shared == null && gameObject.sceneMade) m_shared = Mesh.Placeholder(gameObject.name);
		}

		public Mesh sharedMesh { get { return m_shared; } set { m_shared = value; m_instanced = false; } }
		// The filter's own copy of the shared mesh, made on first use.
		public Mesh mesh
		{
			get
			{
				if (m_shared == null) { m_shared = new Mesh(); m_instanced = true; }
				if (!m_instanced)
				{
					var copy = new Mesh { name = m_shared.name + " Instance" };
					copy.vertices = m_shared.vertices;
					copy.subMeshCount = m_shared.subMeshCount;
					copy.bounds = m_shared.bounds;
					m_shared = copy;
					m_instanced = true;
				}
				return m_shared;
			}
			set { m_shared = value; m_instanced = true; }
		}
	}

	public static class Graphics
	{
		// Immediate drawing: nothing is drawn here.
		public static void DrawMeshNow(Mesh mesh, Vector3 position, Quaternion rotation) { }
		public static void DrawMeshNow(Mesh mesh, Vector3 position, Quaternion rotation, int materialIndex) { }
		public static void DrawMeshNow(Mesh mesh, Matrix4x4 matrix) { }
	}
}
