// Stand-in for NGUI's UICamera: on a camera, finds the widget whose collider lies under a screen point and sends the
// touches to it as NGUI events (OnPress, OnDrag, OnClick).
using System;
using System.Collections.Generic;
using UnityEngine;

[StandInType]
public class UICamera : MonoBehaviour
{
	static readonly List<UICamera> list = new List<UICamera>();
	static readonly Dictionary<int, GameObject> pressed = new Dictionary<int, GameObject>();

	void OnEnable() { list.Add(this); }
	void OnDisable() { list.Remove(this); }

	// The first hit, nearest first, of each event camera (highest depth first) whose object is an NGUI one.
	public static bool Raycast(Vector3 inPos, ref RaycastHit hit)
	{
		var cams = new List<Camera>();
		foreach (UICamera uc in list)
		{
			Camera c = uc != null ? uc.GetComponent<Camera>() : null;
			if (c != null && c.enabled) cams.Add(c);
		}
		cams.Sort((a, b) => b.depth.CompareTo(a.depth));
		foreach (Camera cam in cams)
		{
			if (!cam.pixelRect.Contains(inPos)) continue;
			RaycastHit[] hits = Physics.RaycastAll(cam.ScreenPointToRay(inPos), Mathf.Infinity, cam.cullingMask);
			Array.Sort(hits, (a, b) => a.distance.CompareTo(b.distance));
			foreach (RaycastHit h in hits)
			{
				if (!IsUI(h.collider.gameObject)) continue;
				hit = h;
				return true;
			}
		}
		return false;
	}

	static bool IsUI(GameObject go)
	{
		return go.GetComponentsInChildren<UIWidget>().Length > 0 || go.GetComponents<UIButtonMessage>().Length > 0
			|| go.GetComponents<UICheckbox>().Length > 0 || go.GetComponents<UIDragCamera>().Length > 0;
	}

	// Puts a UICamera on the highest camera that sees the layer, unless one is there already.
	internal static void EnsureFor(int layer)
	{
		foreach (UICamera uc in list)
		{
			Camera c = uc != null ? uc.GetComponent<Camera>() : null;
			if (c != null && (c.cullingMask & (1 << layer)) != 0) return;
		}
		Camera[] all = Camera.allCameras;
		for (int i = all.Length - 1; i >= 0; i--)
		{
			if ((all[i].cullingMask & (1 << layer)) == 0) continue;
			if (all[i].GetComponents<UICamera>().Length == 0) all[i].gameObject.AddComponent<UICamera>();
			return;
		}
	}

	void Update()
	{
		list.RemoveAll(u => u == null);
		if (list.Count == 0 || list[0] != this) return;
		foreach (Touch t in Input.touches)
		{
			// What lies under the touch matters only where it begins and where it ends (for a click).
			GameObject over = null;
			if (t.phase == TouchPhase.Began || t.phase == TouchPhase.Ended)
			{
				RaycastHit h = new RaycastHit();
				if (Raycast(t.position, ref h)) over = h.collider.gameObject;
			}
			GameObject down;
			pressed.TryGetValue(t.fingerId, out down);
			switch (t.phase)
			{
				case TouchPhase.Began:
					pressed[t.fingerId] = over;
					Notify(over, "OnPress", true);
					break;
				case TouchPhase.Moved:
					Notify(down, "OnDrag", t.deltaPosition);
					break;
				case TouchPhase.Ended:
				case TouchPhase.Canceled:
					pressed.Remove(t.fingerId);
					Notify(down, "OnPress", false);
					if (t.phase == TouchPhase.Ended && down != null && down == over) Notify(down, "OnClick", null);
					break;
			}
		}
	}

	static void Notify(GameObject go, string message, object arg)
	{
		if (go != null) go.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
	}
}
