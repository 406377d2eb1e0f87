// Stand-in for Unity's Rigidbody: it keeps its velocity; AddForce changes it, and each fixed step moves and turns the
// body by its velocities, with gravity and drag. Collisions are not simulated, but a falling body comes to rest on the
// floor or ground below it (a collider on the layers named "Floor" and "Ground"), as on the scene's floors.
namespace UnityEngine
{
	public sealed class Rigidbody : Component
	{
		public Vector3 velocity { get; set; }
		public Vector3 angularVelocity { get; set; }
		public float mass { get; set; } = 1f;
		public float drag { get; set; }
		public float angularDrag { get; set; } = 0.05f;
		public bool useGravity { get; set; } = true;
		public bool isKinematic { get; set; }

		public void AddForce(Vector3 force, ForceMode mode)
		{
			if (isKinematic) return;
			switch (mode)
			{
				case ForceMode.Force: velocity += force * (Time.fixedDeltaTime / mass); break;
				case ForceMode.Acceleration: velocity += force * Time.fixedDeltaTime; break;
				case ForceMode.Impulse: velocity += force / mass; break;
				default: velocity += force; break;
			}
		}
		public void AddForce(Vector3 force) { AddForce(force, ForceMode.Force); }
		public void AddForce(float x, float y, float z) { AddForce(new Vector3(x, y, z), ForceMode.Force); }
		public void AddForce(float x, float y, float z, ForceMode mode) { AddForce(new Vector3(x, y, z), mode); }

		static readonly int Surfaces = (1 << LayerMask.NameToLayer("Floor")) | (1 << LayerMask.NameToLayer("Ground"));

		internal override void StandInFixedStep()
		{
			if (isKinematic) return;
			float dt = Time.fixedDeltaTime;
			Vector3 v = velocity;
			if (useGravity) v += Physics.gravity * dt;
			v *= Mathf.Clamp01(1f - drag * dt);
			velocity = v;
			Vector3 from = transform.position;
			transform.position += v * dt;
			RaycastHit hit;
			if (v.y < 0f && Physics.Raycast(new Ray(from, Vector3.down), out hit, -v.y * dt, Surfaces))
			{
				transform.position = new Vector3(transform.position.x, hit.point.y, transform.position.z);
				velocity = v = Vector3.zero;
			}
			Vector3 w = angularVelocity * Mathf.Clamp01(1f - angularDrag * dt);
			angularVelocity = w;
			float rate = w.magnitude;
			if (rate > 0f) transform.rotation = Quaternion.AngleAxis(rate * dt * Mathf.Rad2Deg, w / rate) * transform.rotation;
		}
	}
}
