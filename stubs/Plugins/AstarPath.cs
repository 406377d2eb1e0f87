// Stand-in for the A* Pathfinding Project's AstarPath: a grid of nodes on the ground plane (x, z) that the game marks
// walkable or not (SetNodes), and an A* search over it for AIFollow. The scene held one; the stand-in makes it on
// first use.
using System.Collections.Generic;
using AstarClasses;
using UnityEngine;

[StandInType]
public class AstarPath : MonoBehaviour
{
	static AstarPath mActive;

	public static AstarPath active
	{
		get
		{
			if (mActive == null) new GameObject("AstarPath").AddComponent<AstarPath>();
			return mActive;
		}
	}

	public float nodeSize = 10f;
	public IsNeighbour isNeighbours = IsNeighbour.Eight;
	public Formula formula = Formula.HG;
	// How far (in nodes) around the start and the end a search may go.
	public int searchMargin = 40;

	readonly HashSet<(int, int)> blocked = new HashSet<(int, int)>();

	void Awake() { mActive = this; }

	// Marks every node that the bounds touch (the node holding the centre for empty bounds) walkable or not.
	// The game always passes false for the last argument, which asks for nothing more here.
	public void SetNodes(bool walkable, Bounds bounds, bool rescan)
	{
		(int x0, int z0) = Node(bounds.min);
		(int x1, int z1) = Node(bounds.max);
		for (int x = x0; x <= x1; x++)
			for (int z = z0; z <= z1; z++)
				if (walkable) blocked.Remove((x, z)); else blocked.Add((x, z));
	}

	(int, int) Node(Vector3 p) { return (Mathf.FloorToInt(p.x / nodeSize), Mathf.FloorToInt(p.z / nodeSize)); }

	Vector3 Centre((int x, int z) n, float y) { return new Vector3((n.x + 0.5f) * nodeSize, y, (n.z + 0.5f) * nodeSize); }

	// Waypoints from 'from' to 'to' (the last is 'to' itself): straight when the way is clear, else around the
	// unwalkable nodes; straight as well when the end cannot be reached.
	public List<Vector3> FindPath(Vector3 from, Vector3 to)
	{
		var path = new List<Vector3>();
		(int, int) start = Node(from), goal = Node(to);
		if (blocked.Count == 0 || Clear(from, to) || blocked.Contains(goal)) { path.Add(to); return path; }
		int minX = Mathf.Min(start.Item1, goal.Item1) - searchMargin, maxX = Mathf.Max(start.Item1, goal.Item1) + searchMargin;
		int minZ = Mathf.Min(start.Item2, goal.Item2) - searchMargin, maxZ = Mathf.Max(start.Item2, goal.Item2) + searchMargin;
		var g = new Dictionary<(int, int), int> { [start] = 0 };
		var parent = new Dictionary<(int, int), (int, int)>();
		var open = new PriorityQueue<(int, int), int>();
		var closed = new HashSet<(int, int)>();
		open.Enqueue(start, 0);
		int steps = isNeighbours == IsNeighbour.Four ? 4 : 8;
		int[] dx = { 1, -1, 0, 0, 1, 1, -1, -1 }, dz = { 0, 0, 1, -1, 1, -1, 1, -1 };
		while (open.Count > 0)
		{
			(int, int) n = open.Dequeue();
			if (!closed.Add(n)) continue;
			if (n == goal) break;
			for (int i = 0; i < steps; i++)
			{
				(int, int) m = (n.Item1 + dx[i], n.Item2 + dz[i]);
				if (m.Item1 < minX || m.Item1 > maxX || m.Item2 < minZ || m.Item2 > maxZ || blocked.Contains(m) || closed.Contains(m)) continue;
				// No corner cutting past an unwalkable node.
				if (i >= 4 && (blocked.Contains((n.Item1 + dx[i], n.Item2)) || blocked.Contains((n.Item1, n.Item2 + dz[i])))) continue;
				int cost = g[n] + (i < 4 ? 10 : 14);
				int known;
				if (g.TryGetValue(m, out known) && known <= cost) continue;
				g[m] = cost;
				parent[m] = n;
				int h = Mathf.Abs(goal.Item1 - m.Item1) * 10 + Mathf.Abs(goal.Item2 - m.Item2) * 10;
				open.Enqueue(m, formula == Formula.H ? h : formula == Formula.G ? cost : cost + h);
			}
		}
		if (!closed.Contains(goal)) { path.Add(to); return path; }
		for ((int, int) n = goal; parent.ContainsKey(n); n = parent[n])
			if (n != goal) path.Insert(0, Centre(n, to.y));
		path.Add(to);
		return path;
	}

	// Whether the straight way crosses no unwalkable node (sampled every half node).
	bool Clear(Vector3 from, Vector3 to)
	{
		Vector3 d = to - from;
		d.y = 0f;
		int n = Mathf.CeilToInt(d.magnitude / (nodeSize * 0.5f));
		for (int i = 0; i <= n; i++)
			if (blocked.Contains(Node(from + d * (n == 0 ? 0f : (float)i / n)))) return false;
		return true;
	}
}
