// Stand-in for the iTween animation plug-in: MoveTo, which moves a GameObject to "position" over "time" seconds of
// simulated time (easeType linear) and then sends "oncomplete" to "oncompletetarget" (or the moved object).
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType { linear }

	Vector3 from, to;
	float time, elapsed;
	string onComplete;
	GameObject onCompleteTarget;

	public static void MoveTo(GameObject target, Hashtable args)
	{
		iTween tw = target.AddComponent<iTween>();
		tw.from = target.transform.position;
		tw.to = (Vector3)args["position"];
		tw.time = args.ContainsKey("time") ? Convert.ToSingle(args["time"]) : 1f;
		tw.onComplete = args["oncomplete"] as string;
		tw.onCompleteTarget = args["oncompletetarget"] as GameObject ?? target;
	}

	void Update()
	{
		elapsed += Time.deltaTime;
		float t = time > 0f ? Mathf.Clamp01(elapsed / time) : 1f;
		transform.position = Vector3.Lerp(from, to, t);
		if (t < 1f) return;
		Destroy(this);
		enabled = false;
		if (!string.IsNullOrEmpty(onComplete) && onCompleteTarget != null)
			onCompleteTarget.SendMessage(onComplete, null, SendMessageOptions.DontRequireReceiver);
	}
}
