/*
 * Destroys the object last registered through the static SetTarget; Close does nothing when none
 * is set.
 */
using UnityEngine;

public class BgClose : MonoBehaviour {
	public static Transform target;
	public Transform close;
	
	public static void SetTarget ( Transform t) {
		target = t;
	}
	
	public void Close(){
		if(target == null){
			return;
		}
		GameObject.Destroy (target.gameObject);
	}
}
