/*
 * Plays firework particle effects from a singleton that is created from a prefab on first access
 * and kept across scene loads. Each play picks a random effect and attaches it one unit above the
 * target. A coroutine then disables the target's colliders and physics and lets the effect run.
 * Afterwards it returns dogs to standing, silences the effect and has the FireWork finish its use.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class FireWorkMgr : MonoBehaviour
{
	static FireWorkMgr _i;
	/// <summary>
	/// The getter relies on the new instance's Awake to assign _i; the instantiated object is used
	/// here only for parenting.
	/// </summary>
	public static FireWorkMgr i{get{if(_i==null){GameObject prefab = Store.i.GetRes<GameObject>(pathPrefix+"FireWorkMgr");GameObject go = Tool.Inst(prefab);if(go!=null){go.transform.parent = Global.i.transform;}}return _i;}}
	const string pathPrefix = "ItemRes/firework/";
	public GameObject[] simpleParticles;
	public GameObject[] normalParticles;

	void Awake ()
	{
		_i = this;
		DontDestroyOnLoad (gameObject);
	}

	public void PlayFireWork(Transform tf)
	{
		// Range with int bounds excludes the maximum, so type is 0 or 1 with equal odds.
		int type = UnityEngine.Random.Range(0, 2);
		if (type == 0)
		{
			PlaySimpleParticle(tf);
		}
		if (type == 1)
		{
            PlayNormalParticle(tf);
		}

	}

	void PlaySimpleParticle(Transform tf)
	{
		int i = UnityEngine.Random.Range(0, simpleParticles.Length);
		if(simpleParticles[i]!=null){
			GameObject go = Tool.Inst(simpleParticles [i]);
			
			if(go!=null){
				go.transform.parent = tf;
				go.transform.localPosition = new Vector3(0f,1f,0);
				StartCoroutine (WaitAndDestroyParticle (tf,5,go));
			}
		}

	}

	void PlayNormalParticle(Transform tf)
	{
		int i = UnityEngine.Random.Range(0, normalParticles.Length);
		if(normalParticles[i]!=null){
			GameObject go = Tool.Inst(normalParticles [i]);
			
			if(go!=null){
				go.transform.parent = tf;
				go.transform.localPosition = new Vector3(0f,1f,0);
				StartCoroutine (WaitAndDestroyParticle (tf,10,go));
			}
		}
	}

	IEnumerator WaitAndDestroyParticle(Transform tf,float delay,GameObject obj)
	{
		if(tf.GetComponent<BoxCollider>()!=null)
			tf.GetComponent<BoxCollider>().enabled = false;
		if(tf.GetComponent<MeshCollider>()!=null)
			tf.GetComponent<MeshCollider>().enabled = false;
		if(tf.GetComponent<Rigidbody>()!=null)
			tf.GetComponent<Rigidbody>().isKinematic = true;

		// The total wait before SendUseMsg is delay plus 3 seconds: 8 for simple effects and 13
		// for normal ones.
		yield return new WaitForSeconds (delay);
		if(obj.particleSystem!=null)
			obj.particleSystem.enableEmission = false;
		//小狗Relax
		foreach (Transform viewTf in DogMgr.i.AllDogs.Values)
		{
			if (!DataFactory.GetData<GameData>(viewTf.name).IsSick)
			{
				AnimationManager.GetInstance(viewTf.name).PlayTargetAnimation(viewTf.animation, "stand");
			}

		}
		yield return new WaitForSeconds (1f);
		if (obj.GetComponent<FireWorkSound>()!=null)
	    {
			obj.GetComponent<FireWorkSound>().SetAudio(false);
		}
	    yield return new WaitForSeconds(2);
	    FireWork fw = tf.GetComponent<FireWork>();
        if (fw!=null)
        {
            // SendUseMsg destroys the target, which also removes the particle object parented to
            // it.
            fw.SendUseMsg();
        }
	}

}
