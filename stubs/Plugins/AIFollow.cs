// Stand-in for the A* Pathfinding Project's AIFollow: walks its object along the path AstarPath finds to the point
// it is sent towards, turning to face the way it goes.
using System.Collections.Generic;
using UnityEngine;

[StandInType]
public class AIFollow : MonoBehaviour
{
	public float speed = 150f;
	public float rotationSpeed = 360f;

	List<Vector3> points = new List<Vector3>();
	Vector3 target;
	bool stopped;

	// Called each frame while chasing: a new path only when there is none or the point has moved a node or more.
	public void MoveTowards(Vector3 pos)
	{
		stopped = false;
		AstarPath map = AstarPath.active;
		if (points.Count > 0 && (pos - target).sqrMagnitude < map.nodeSize * map.nodeSize) return;
		target = pos;
		points = map.FindPath(transform.position, pos);
	}

	public void MoveStop(bool stop)
	{
		stopped = stop;
	}

	public void ClearPoints()
	{
		points.Clear();
	}

	void Update()
	{
		if (stopped || points.Count == 0) return;
		Vector3 p = transform.position, next = points[0];
		Vector3 dir = next - p;
		dir.y = 0f;
		if (dir.sqrMagnitude > 1e-6f)
		{
			Quaternion look = Quaternion.LookRotation(dir);
			float angle = Quaternion.Angle(transform.rotation, look);
			float step = rotationSpeed * Time.deltaTime;
			transform.rotation = angle <= step ? look : Quaternion.Slerp(transform.rotation, look, step / angle);
		}
		p = Vector3.MoveTowards(p, next, speed * Time.deltaTime);
		transform.position = p;
		if ((p - next).sqrMagnitude < 1e-4f) points.RemoveAt(0);
	}
}
