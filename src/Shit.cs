/*
 * Implements a droppable dust item the player can drag. Touching lifts it to a point near the
 * camera, and releasing drops it with a downward velocity change of 100. Placing it in the scene
 * also makes a dog run. Recovering it reports its UUID with an "sh"/"5" message and removes it
 * from ShitManager.
 */
using UnityEngine;
using System;

[RequireComponent(typeof(BoxCollider))]
[RequireComponent(typeof(Rigidbody))]
public class Shit : ItemDust
{

    public Shit() {
    }

    public void Update()
    {
        UpdFunction();
        // 防止模型受到推挤产生额外的旋转
        transform.eulerAngles = Vector3.zero;
    }

    public override void FingerTouchBegin(FingerTouch evt)
    {
        base.FingerTouchBegin(evt);
        // Depth grows with screen height: at half height it is 0.5 * 200 + 30 = 130.
        transform.position = GameUtils.GetWorldPosNearCamera(new Vector3(evt.position.x, evt.position.y, (evt.position.y / Screen.height) * 200 + 30));
        rigidbody.useGravity = false;
        rigidbody.isKinematic = true;
    }

    public override void FingerTouchMove(FingerTouch evt)
    {
        base.FingerTouchMove(evt);
    }

    public override void FingerTouchEnd(FingerTouch evt)
    {
        base.FingerTouchEnd(evt);
        Vector3 pos = GameUtils.GetWorldPosNearCamera(new Vector3(evt.position.x, evt.position.y, (evt.position.y / Screen.height) * 200 + 80));
        // Release uses a depth offset of 80, and the height is kept at 3 or more when either the
        // drop point or the current position is below 3.
        if (pos.y < 3f || transform.position.y < 3f)
        {
            pos.y = 3f;
        }
        transform.position = pos;
        if (!gameObject.active)
        {
            return;
        }
        this.rigidbody.useGravity = true;
        this.rigidbody.isKinematic = false;
        transform.localRotation = Quaternion.AngleAxis(0, Vector3.up);
        rigidbody.AddForce(-Vector3.up * 100, ForceMode.VelocityChange);
    }

    public override void FingerTouchCancel(FingerTouch evt)
    {
        base.FingerTouchCancel(evt);
        FingerTouchEnd(evt);  
    }

    public override void AddItemToScene(BagItem itemData, Vector3 pos)
    {
        base.AddItemToScene(itemData, pos);
        rigidbody.AddForce(-Vector3.up * 100, ForceMode.VelocityChange);

        if (DogTf == null)
        {
            DogTf = DogMgr.i.iDog;
        }
        AnimationManager.GetInstance(DogTf.name).PlayTargetAnimation(DogTf.animation, "run");

        // DogTf is cleared after use, so the next call falls back to DogMgr.i.iDog unless DogTf is
        // set again.
        DogTf = null;

    }
    public override void GC()
    {
        base.GC();
    }

    public override bool RecoverItem(object param)
    {
        base.RecoverItem(param);
        ShitData sd = GetDustData<ShitData>();
        // The user id is the player's own in their room and the visited user's elsewhere.
        string uid = Global.i.IsMyRoom ? DataFactory.MyUserId : DataFactory.VisitUserId;
        GameUtils.SendMsg("sh", "5", new object[] { "uuid", sd.UUID, "u", uid });
        ShitManager.RemoveShit(sd);
        dustData = null;
        return true;
    }    

    public override bool HandFlag() {
        return false;
    }
}
