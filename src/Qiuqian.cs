/*
 * Shakes an object with a ping-pong TweenRotation between 20 and -20 degrees on X when it is
 * tapped. The tap also makes the currently selected dog play "qiuqian_sit", with this object's
 * name as the dog's trigger. A tap during the shake, or 10 seconds passing, asks Update to stop
 * it, and the stop happens only once the angle is back near zero.
 */
using UnityEngine;

public class Qiuqian : MonoBehaviour {

    public TweenRotation trScript;    

    bool isShaking = false;
    bool shakingClick = false;
    System.DateTime shkTime = System.DateTime.Now;

    private Vector3 fromVect = new Vector3(20, 0, 0);
    private Vector3 toVect = new Vector3(-20, 0, 0);   

    public void Awake() {
    }

    public void PlayEnd() {

    }

    public void Update() {

        if (!isShaking) {
            return;
        }

        if ((System.DateTime.Now.Subtract(shkTime).TotalSeconds > 10) ||
            shakingClick) {

            // Stopping waits for the tween to pass the rest angle, so it halts at 0 rather than
            // mid-swing; 0.5 or 359.5 degrees both count and snap to zero.
            if ((trScript.transform.localEulerAngles.x > 359) ||
                (trScript.transform.localEulerAngles.x <= 1)) {

                trScript.transform.localEulerAngles = Vector3.zero;
                trScript.enabled = false;
                isShaking = false;
                shakingClick = false;
            }
        }
    }

    public void FingerTouchEnd() {

        Debug.Log("[Qiuqian.FingerTouchEnd] start.");

        if (isShaking) {
            shakingClick = true;
            return;
        }

        Shake();

        string dogId = DogMgr.nowSltName;
        BaseDogScript dogScript = DogMgr.i.GetDogScript(dogId);
        // 这个地方,因为是固定的物件,所以设置了他   
        dogScript.triggerName  = name;

        AnimationManager.PlayTargetAnimation(dogId, "qiuqian_sit");
    }

    public void Shake() {

        Debug.Log("[Qiuqian.Shake] start.");

        shakingClick = false;

        isShaking = true;
        shkTime = System.DateTime.Now;

        trScript.enabled = true;
        trScript.from = fromVect;
        trScript.to = toVect;
        trScript.style = UITweener.Style.PingPong;

    }
}
