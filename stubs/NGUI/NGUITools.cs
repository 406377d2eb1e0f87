// Stand-in for NGUI's NGUITools: the helpers the game calls (active state, destroy, find in parents, and NGuiEV /
// NGuiEVDelta, which set or shift a UI element's vertical local position).
using UnityEngine;

public static class NGUITools
{
	// As NGUI of the game's time (Unity 3.5's active state was not nested): switching an object on switches on all
	// of its children too.
	public static void SetActive(GameObject go, bool state)
	{
		go.SetActive(state);
		for (int i = 0; state && i < go.transform.childCount; i++)
			SetActive(go.transform.GetChild(i).gameObject, true);
	}

	public static void SetActiveSelf(GameObject go, bool state)
	{
		go.SetActive(state);
	}

	public static bool GetActive(GameObject go)
	{
		return go != null && go.activeInHierarchy;
	}

	public static void Destroy(Object obj)
	{
		if (obj != null) Object.Destroy(obj);
	}

	// The first T on go or one of its parents.
	public static T FindInParents<T>(GameObject go) where T : Component
	{
		for (Transform t = go != null ? go.transform : null; t != null; t = t.parent)
		{
			T[] found = t.GetComponents<T>();
			if (found.Length > 0) return found[0];
		}
		return null;
	}

	public static void NGuiEV(Transform t, float y)
	{
		Vector3 p = t.localPosition;
		t.localPosition = new Vector3(p.x, y, p.z);
	}

	public static void NGuiEVDelta(Transform t, float dy)
	{
		Vector3 p = t.localPosition;
		t.localPosition = new Vector3(p.x, p.y + dy, p.z);
	}
}
