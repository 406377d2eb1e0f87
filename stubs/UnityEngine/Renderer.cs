// Stand-in for Unity's Renderer, MeshRenderer and SkinnedMeshRenderer: they keep their materials, enabled state and
// bounds; nothing is drawn.
namespace UnityEngine
{
	public abstract class Renderer : Component
	{
		Material[] m_materials;
		bool m_enabled = true;

		// A scene-made renderer holds the materials of its art: two blank placeholders here (the most slots that the
		// game indexes). One made by code starts with none, as in Unity.
		internal override void StandInAdded()
		{
			if (m_materials != null) return;
			if (gameObject.sceneMade)
			{
				m_materials = new Material[2];
				for (int i = 0; i < 2; i++)
				{
					m_materials[i] = new Material((Shader)null) { name = gameObject.name + (i == 0 ? "" : " " + i) };
					m_materials[i].mainTexture = new Texture2D(1, 1) { name = m_materials[i].name };
				}
			}
			else m_materials = new Material[0];
		}

		public bool enabled { get { return m_enabled; } set { m_enabled = value; } }
		public bool isVisible { get { return m_enabled && gameObject.activeInHierarchy; } }
		public bool castShadows { get; set; }
		public bool receiveShadows { get; set; }

		public Material sharedMaterial
		{
			get { return m_materials != null && m_materials.Length > 0 ? m_materials[0] : null; }
			set
			{
				if (m_materials == null || m_materials.Length == 0) m_materials = new Material[1];
				m_materials[0] = value;
			}
		}
		public Material[] sharedMaterials { get { return (Material[])(m_materials ?? new Material[0]).Clone(); } set { m_materials = (Material[])(value ?? new Material[0]).Clone(); } }

		// The renderer's own copy of a shared material, made on first use (so other users of the shared one keep theirs).
		Material Own(int i)
		{
			Material m = m_materials[i];
			if (m == null || m.owner == this) return m;
			var copy = new Material(m) { name = m.name + " (Instance)" };
			copy.owner = this;
			m_materials[i] = copy;
			return copy;
		}
		public Material material
		{
			get
			{
				if (m_materials == null || m_materials.Length == 0) return null;
				return Own(0);
			}
			set { sharedMaterial = value; }
		}
		public Material[] materials
		{
			get
			{
				if (m_materials == null) return new Material[0];
				for (int i = 0; i < m_materials.Length; i++) Own(i);
				return (Material[])m_materials.Clone();
			}
			set { sharedMaterials = value; }
		}

		// World-space box round what is drawn: the mesh bounds moved by the transform (a point at the position without one).
		public virtual Bounds bounds
		{
			get
			{
				MeshFilter mf = gameObject.GetComponent<MeshFilter>();
				return WorldBounds(transform, mf != null && mf.sharedMesh != null ? mf.sharedMesh.bounds : new Bounds());
			}
		}

		internal static Bounds WorldBounds(Transform t, Bounds local)
		{
			Vector3 mn = local.min, mx = local.max;
			var b = new Bounds(t.TransformPoint(mn), Vector3.zero);
			for (int i = 1; i < 8; i++)
				b.Encapsulate(t.TransformPoint(new Vector3((i & 1) != 0 ? mx.x : mn.x, (i & 2) != 0 ? mx.y : mn.y, (i & 4) != 0 ? mx.z : mn.z)));
			return b;
		}
	}

	public class MeshRenderer : Renderer { }

	public class SkinnedMeshRenderer : Renderer
	{
		public Mesh sharedMesh { get; set; }
		public bool updateWhenOffscreen { get; set; }
		public override Bounds bounds { get { return WorldBounds(transform, sharedMesh != null ? sharedMesh.bounds : new Bounds()); } }
	}
}
