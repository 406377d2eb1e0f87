/*
 * Shared instance holding three texture caches keyed by id, which DogSkin fills on first load for
 * skin, alpha and eye textures.
 */
using UnityEngine;
using System.Collections.Generic;

public class DogRef : MonoBehaviour
{
	public static DogRef i;
	public Dictionary<string, Texture2D> dkinTts;
	public Dictionary<string, Texture2D> dkinATts;
	public Dictionary<string, Texture2D> dEyeTts;

	public void Awake ()
	{
		i = this;
		dkinTts = new Dictionary<string, Texture2D> ();
		dkinATts = new Dictionary<string, Texture2D> ();
		dEyeTts = new Dictionary<string, Texture2D> ();
	}
}
