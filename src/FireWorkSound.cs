/*
 * Loops a rise sound and an explosion sound for a firework effect, spaced by delay, upTime and
 * interval, until SetAudio(false) stops it.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;


public class FireWorkSound :MonoBehaviour
{
	public float delay=0;
	public float upTime;
	public float interval;
	public AudioClip audioUp;
    public AudioClip audioExplore;

	bool canPlay=true;
	void Start()
	{
		StartCoroutine(PlayParticleSound());
	}
	 IEnumerator PlayParticleSound()
	{
		yield return new WaitForSeconds (delay);
		SoundManager.Instance.PlaySound (audioUp, false);
		yield return new WaitForSeconds (upTime);
		SoundManager.Instance.PlaySound (audioExplore, false);
		yield return new WaitForSeconds (interval);
		// The initial delay applies to the first cycle only. canPlay is checked at the end of a
		// cycle, so a running cycle finishes.
		delay=0f;
		if(canPlay)
		{
			StartCoroutine(PlayParticleSound());
		}
	}

	public void SetAudio(bool b)
	{
		canPlay=b;
	}

}
