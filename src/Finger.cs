/*
 * Holds per-touch state: the Touch, its move and UI flags, and the colliders it hits.
 */
using System.Collections.Generic;
using UnityEngine;
public class Finger
{
	public bool moved = true;
	public UnityEngine.Touch touch;
	public bool isUI;
	public List<UnityEngine.Collider> colliders = new List<UnityEngine.Collider> ();
	public UnityEngine.GUIElement guiEle;
	public Finger ()
	{
	}
}
