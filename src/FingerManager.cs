/*
 * Turns each frame's touches into messages for scene objects and calls to Global's pointer
 * handlers. Touches over an NGUI element are skipped; the rest are handled by phase. On Began, a
 * GUI layer hit makes a UI finger. Otherwise the scene is raycast, which records the touched
 * collider, detects a quick second tap and sends FingerBegin. Moved and Ended find the stored
 * finger by fingerId and send FingerMove, FingerEnd or FingerCancel. While shitGo is set, those
 * messages go to it instead of to the touched object.
 */
using UnityEngine;
using System.Collections.Generic;

public class FingerManager : MonoBehaviour
{
    /// <summary>
    /// Static instance assigned in Awake; other code reaches this manager through it.
    /// </summary>
    public static FingerManager i;
    /// <summary>
    /// Time of the last counted tap. A tap that does not hit the dog and comes within 0.3 s of it
    /// is treated as a double tap.
    /// </summary>
    public float lastTouchTime;
    /// <summary>
    /// Set only in FingerTouchBegan, first from the nearest hit's layer and then recomputed after
    /// the double-tap check.
    /// </summary>
    public bool touchDog;
    public bool touchItem;

    /// <summary>
    /// Touches still in progress: an entry is added on Began, matched by fingerId on Moved and
    /// Ended, and removed on Ended or Canceled.
    /// </summary>
    private List<Finger> fingers;
    /// <summary>
    /// Shared out-parameter for every raycast here; each call overwrites it, so read it right after
    /// the raycast that filled it.
    /// </summary>
    private RaycastHit hit;
    /// <summary>
    /// Replaced on every scene Began by the first RaycastAll hit that has a Shit or Coin component,
    /// or by null. It is one field for all fingers, so a later touch changes where earlier fingers'
    /// messages go.
    /// </summary>
    private GameObject shitGo;

    /// <summary>
    /// Awake runs before any Start, so other components can use i from their own Start.
    /// </summary>
    public void Awake()
    {
        i = this;
    }

    // Use this for initialization
    public void Start()
    {
        lastTouchTime = Time.time;
        _Start();
    }

    // Update is called once per frame
    public void Update()
    {
        FingerUpdate();
    }

	/// <summary>
	/// In the Sport and Game locales, scene objects get no Finger or DoubleClick messages, but
	/// Global's handlers are still called.
	/// </summary>
	private bool IsIgnoreMouse()
	{
		return Global.i.loc == Locale.Sport || Global.i.loc == Locale.Game;
	}

    void _Start()
    {
        fingers = new List<Finger>();
    }

    void FingerUpdate()
    {
        // MobileNative
        if (MobileNative.i.ClickExit())
        {
            return;
        }

        // touchCount is read once per frame; when MobileNative.i.ClickExit() returns true, no
        // touch is handled that frame.
        for (int i = 0, count = Input.touchCount; i < count; i++)
        {
            Touch touch = Input.touches[i];

            // Any touch over an NGUI element is skipped; later touches in this frame are still
            // processed.
            if(UICamera.Raycast(touch.position, ref hit))
            {
                Debug.Log("OnClick NGUI Element");
                continue;
            }

            if (touch.phase == TouchPhase.Began)
            {
                FingerTouchBegan(touch);
            }
            else if (touch.phase == TouchPhase.Moved)
            {
                FingerTouchMoved(touch);
            }
            else if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
            {
                FingerTouchEnded(touch);
            }
            else if (touch.phase == TouchPhase.Stationary)
            {
            }
        }
    }

    private void FingerTouchBegan(Touch evt)
    {
        Finger finger = null;

        // The GUI layer is hit-tested first; a hit records a UI finger and skips every scene
        // raycast for this touch.
        GUIElement hitElement = null;
        if (Global.i.actGuiLayer == null)
            Debug.LogWarning("[FingerManager] GuiLayer is null.");
        else
            hitElement = Global.i.actGuiLayer.HitTest(evt.position);

        if (hitElement != null)
        {
            finger = new Finger();
            finger.touch = evt;
            finger.isUI = true;
            finger.guiEle = hitElement;
            fingers.Add(finger);
            Global.i.UiMouseDown(hitElement, evt.position);
			return;
        }

        if(UICamera.Raycast(evt.position, ref hit))
        {
            Debug.Log("OnClick NGUI Element");
            return;
        }

        Ray ray = GameUtils.GetRay(evt.position);
        RaycastHit[] hits = Physics.RaycastAll(ray);
        shitGo = null;
        // RaycastAll returns hits in no guaranteed order. For example, with hits [floor, coin],
        // floor is skipped and shitGo becomes coin.
        for (int i = 0; i < hits.Length; i++)
        {
            GameObject go = hits[i].collider.gameObject;
            {
                Shit shit = go.GetComponent<Shit>();
                if (shit == null)
                {
                    Coin coin = go.GetComponent<Coin>();
                    if (coin == null)
                    {
                        continue;
                    }
                }
            }
            shitGo = go;
            break;
        }

        // This first classification feeds the double-tap test below. If nothing is hit, touchDog
        // and touchItem keep their values from the previous touch.
        if (Physics.Raycast(ray, out hit))
        {
            GameObject go = hit.collider.gameObject;
            if (go.layer == Constants.LAYER_DOG)
            {
                touchDog = true;
                touchItem = false;
            }
            else if (ItemManager.CheckDoubleClick(go))
            {
                touchDog = false;
                touchItem = true;
            }
            else
            {
                touchDog = false;
                touchItem = false;
            }
        }

        // Example: last tap at 10.0 and this one at 10.2 with no dog hit gives a double tap. Off
        // an item, the dog seeks the camera and normal handling continues. On an item, DoubleClick
        // is sent and no Finger is stored.
        if (!touchDog && Time.time - lastTouchTime < 0.3f)
        {
            lastTouchTime = 0;
            if (IsIgnoreMouse())
            {
                return;
            }

            if (!touchItem)
            {
                DogMgr.i.Seek2Camera();
                SoundManager.Instance.PlaySound("whistle", false);
            }
            else
            {
                if (Physics.Raycast(ray, out hit))
                {
                    GameObject go = hit.collider.gameObject;
                    FingerTouch fingerTouch = FingerTouch.fromTouch(evt);
                    fingerTouch.hitStartPos = hit.point;
                    go.SendMessage("DoubleClick", fingerTouch, SendMessageOptions.DontRequireReceiver);
                }
                return;
            }
        }
        lastTouchTime = Time.time;

        if (!Physics.Raycast(ray, out hit))
        {
            return;
        }

        GameObject obj = hit.collider.gameObject;
        // A hit on this layer ends the touch without a Finger, so it gets no later move or end
        // messages.
        if (obj.layer == 15) // [HUD]
        {
            Debug.Log(string.Empty);
            return;
        }

        Debug.Log("[FingerManager] Down: " + obj.name);
        // An item counts here only if it sits directly under Global.i.itemTier.
        if (obj.layer == Constants.LAYER_DOG || (obj.transform.parent == Global.i.itemTier && ItemManager.CheckDoubleClick(obj)))
        {
            touchDog = true;
        }
        else
        {
            touchDog = false;
        }

        // The Finger is stored before GoMouseDown, so Moved and Ended still reach Global's
        // handlers even when FingerBegin is not sent.
        finger = new Finger();
        finger.touch = evt;
        finger.colliders.Add(hit.collider);
        fingers.Add(finger);

        // If Global handles the press, or the locale ignores touches, FingerBegin is not sent.
        if (Global.i.GoMouseDown(obj.transform, evt.position) || IsIgnoreMouse())
        {
            return;
        }

        FingerTouch touchInfo = FingerTouch.fromTouch(evt);
        touchInfo.hitStartPos = hit.point;
        // While shitGo is set, the message goes to it unless it is the object that was hit, so the
        // coin or Shit object takes over the gesture.
        if (shitGo != null && obj != shitGo)
        {
            shitGo.SendMessage("FingerBegin", touchInfo, SendMessageOptions.DontRequireReceiver);
        }
        else
        {
            obj.SendMessage("FingerBegin", touchInfo, SendMessageOptions.DontRequireReceiver);
        }
    }

    void FingerTouchMoved(Touch evt)
    {
        // Each finger with a matching fingerId is updated and marked moved.
        for (int n = 0; n < fingers.Count; n++)
        {
            Finger finger = fingers[n];
            if (finger.touch.fingerId == evt.fingerId)
            {
                finger.moved = true;
                if (finger.isUI)
                {
                    Global.i.UiMouseMove(finger.guiEle, evt.position);
                }
                else
                {
                    foreach (var collider in finger.colliders)
                    {
                        // A collider destroyed since Began compares equal to null in Unity and is
                        // skipped.
                        if (collider == null)
                        {
                            continue;
                        }
                        GameObject obj = collider.gameObject;
                        if (Global.i.GoMouseMove(obj.transform, evt.position) || IsIgnoreMouse())
                        {
                            continue;
                        }
                        FingerTouch touchInfo = FingerTouch.fromTouch(evt);
                        if (shitGo != null && obj != shitGo)
                        {
                            shitGo.SendMessage("FingerMove", touchInfo, SendMessageOptions.DontRequireReceiver);
                        }
                        else
                        {
                            obj.SendMessage("FingerMove", touchInfo, SendMessageOptions.DontRequireReceiver);
                        }
                    }
                }
            }
        }
    }

    void FingerTouchEnded(Touch evt)
    {
        // The ray is cast at the release point. A stored collider still under it gets FingerEnd;
        // one no longer under it gets FingerCancel.
        Ray ray = GameUtils.GetRay(evt.position);
        RaycastHit[] hits = Physics.RaycastAll(ray);

        for (int i = 0; i < fingers.Count;)
        {
            Finger finger = fingers[i];
            if (finger.touch.fingerId == evt.fingerId)
            {
                if (finger.isUI)
                {
                    Global.i.UiMouseUp(finger.guiEle, evt.position);
                }
                else
                {
                    foreach (var collider in finger.colliders)
                    {
                        if (collider == null)
                        {
                            continue;
                        }
                        bool noCollider = true;
                        foreach (RaycastHit hh in hits)
                        {
                            if (hh.collider == collider)
                            {
                                noCollider = false;
                                GameObject obj = collider.gameObject;
                                if (Global.i.GoMouseUp(obj.transform, evt.position) || IsIgnoreMouse())
                                {
                                    // This continue moves to the next hit; noCollider is already
                                    // false, so no FingerCancel follows.
                                    continue;
                                }
                                FingerTouch touchInfo = FingerTouch.fromTouch(evt);
                                if (shitGo != null && obj != shitGo)
                                {
                                    shitGo.SendMessage("FingerEnd", touchInfo, SendMessageOptions.DontRequireReceiver);
                                }
                                else
                                {
                                    obj.SendMessage("FingerEnd", touchInfo, SendMessageOptions.DontRequireReceiver);
                                }
                            }
                        }

                        if (noCollider)
                        {
                            GameObject obj = collider.gameObject;
                            if (Global.i.GoMouseUp(obj.transform, evt.position) || IsIgnoreMouse())
                            {
                                continue;
                            }
                            FingerTouch touchInfo = FingerTouch.fromTouch(evt);
                            if (shitGo != null && obj != shitGo)
                            {
                                shitGo.SendMessage("FingerCancel", touchInfo, SendMessageOptions.DontRequireReceiver);
                            }
                            else
                            {
                                obj.SendMessage("FingerCancel", touchInfo, SendMessageOptions.DontRequireReceiver);
                            }
                        }
                    }
                }

                // Swap with the last entry, then remove it. This is constant time but does not
                // keep order, and i stays the same so the swapped-in finger is checked next.
                fingers[i] = fingers[fingers.Count - 1];
                fingers.RemoveAt(fingers.Count - 1);
            }
            else
            {
                i++;
            }
        }
    }

	/// <summary>
	/// Empty body; calling it has no effect.
	/// </summary>
	public void ManualUp()
	{
	}
}
