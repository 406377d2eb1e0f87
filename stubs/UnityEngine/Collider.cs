// Stand-in for Unity's Collider, BoxCollider, SphereCollider and MeshCollider: each gives its world bounds (an
// axis-aligned box from its shape, the transform's position and scale) and ray tests against them. Collisions are not
// simulated.
using System;

namespace UnityEngine
{
	public abstract class Collider : Component
	{
		public bool enabled { get; set; } = true;
		public bool isTrigger { get; set; }

		// The shape's own box, in the object's local space.
		internal abstract Bounds LocalBounds();

		public Bounds bounds { get { return Renderer.WorldBounds(transform, LocalBounds()); } }

		// The rigidbody this collider moves with: on its object or a parent.
		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
				{
					Rigidbody rb = t.gameObject.GetComponent<Rigidbody>();
					if (rb != null) return rb;
				}
				return null;
			}
		}

		public bool Raycast(Ray ray, out RaycastHit hitInfo, float distance) { return Raycast(ray, out hitInfo, distance, bounds); }

		// Against bounds already taken from this collider.
		internal bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, Bounds b)
		{
			hitInfo = new RaycastHit();
			float d;
			if (!b.IntersectRay(ray, out d) || d > distance) return false;
			Vector3 p = ray.GetPoint(d);
			Vector3 rel = p - b.center, ext = b.extents;
			int axis = 0; float best = -1;
			for (int i = 0; i < 3; i++)
			{
				float k = ext[i] > 0 ? Math.Abs(rel[i]) / ext[i] : 0;
				if (k > best) { best = k; axis = i; }
			}
			Vector3 n = Vector3.zero;
			n[axis] = rel[axis] >= 0 ? 1 : -1;
			hitInfo = new RaycastHit { point = p, normal = n, distance = d, collider = this };
			return true;
		}
	}

	public sealed class BoxCollider : Collider
	{
		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = Vector3.one;
		internal override Bounds LocalBounds() { return new Bounds(center, size); }
	}

	public sealed class SphereCollider : Collider
	{
		public Vector3 center { get; set; }
		public float radius { get; set; } = 0.5f;
		internal override Bounds LocalBounds() { return new Bounds(center, Vector3.one * (radius * 2f)); }
	}

	public sealed class MeshCollider : Collider
	{
		public Mesh sharedMesh { get; set; }
		public bool convex { get; set; }

		// As in Unity, a new mesh collider takes the mesh of the object's MeshFilter.
		internal override void StandInAdded()
		{
			if (sharedMesh != null) return;
			MeshFilter mf = gameObject.GetComponent<MeshFilter>();
			if (mf != null) sharedMesh = mf.sharedMesh;
			else if (gameObject.sceneMade) sharedMesh = Mesh.Placeholder(gameObject.name);
		}
		internal override Bounds LocalBounds() { return sharedMesh != null ? sharedMesh.bounds : new Bounds(); }
	}
}
