// Stand-in for NGUI's UITable: lays its active children out in rows of 'columns' (0: one row), each cell as wide
// and high as the widgets of the largest child in its column and row, plus padding; on the next Update after
// repositionNow is set.
using System.Collections.Generic;
using UnityEngine;

[StandInType]
public class UITable : MonoBehaviour
{
	public int columns;
	public Vector2 padding = Vector2.zero;
	public bool repositionNow;

	void Update()
	{
		if (!repositionNow) return;
		repositionNow = false;
		Reposition();
	}

	public void Reposition()
	{
		var kids = new List<Transform>();
		var sizes = new List<Bounds>();
		for (int i = 0; i < transform.childCount; i++)
		{
			Transform t = transform.GetChild(i);
			if (!t.gameObject.activeSelf) continue;
			kids.Add(t);
			sizes.Add(WidgetBounds(t));
		}
		int cols = columns > 0 ? columns : Mathf.Max(kids.Count, 1);
		int rows = (kids.Count + cols - 1) / cols;
		var colW = new float[cols];
		var rowH = new float[Mathf.Max(rows, 1)];
		for (int i = 0; i < kids.Count; i++)
		{
			colW[i % cols] = Mathf.Max(colW[i % cols], sizes[i].size.x);
			rowH[i / cols] = Mathf.Max(rowH[i / cols], sizes[i].size.y);
		}
		float y = 0f;
		for (int r = 0, i = 0; r < rows; r++)
		{
			float x = 0f;
			for (int c = 0; c < cols && i < kids.Count; c++, i++)
			{
				Bounds b = sizes[i];
				float z = kids[i].localPosition.z;
				kids[i].localPosition = new Vector3(x + padding.x - b.min.x, -y - padding.y - b.max.y, z);
				x += colW[c] + padding.x * 2f;
			}
			y += rowH[r] + padding.y * 2f;
		}
	}

	// The widgets under t, each as large as its scale (an NGUI widget's size), in t's local space.
	static Bounds WidgetBounds(Transform t)
	{
		bool any = false;
		Bounds b = new Bounds(Vector3.zero, Vector3.zero);
		foreach (UIWidget w in t.GetComponentsInChildren<UIWidget>())
		{
			Vector3 half = w.transform.lossyScale * 0.5f;
			Vector3 a = t.InverseTransformPoint(w.transform.position - half), c = t.InverseTransformPoint(w.transform.position + half);
			if (!any) b = new Bounds(a, Vector3.zero);
			any = true;
			b.Encapsulate(a);
			b.Encapsulate(c);
		}
		return b;
	}
}
