/*
 * Makes a treasure chest that sits in the scene frozen on its first animation frame and opens when
 * touched. A touch plays the "Take 001" clip once. At the notice's start, a "b"/"1" message goes
 * out with the user id, the item's sId and idx, and the bag item. At its end the chest is removed
 * and the bag manager checks chests again.
 */
using UnityEngine;
using System;

[RequireComponent(typeof(MeshCollider))]
[RequireComponent(typeof(Rigidbody))]
public class Chest : ItemRigibody{

    public Chest()
    {
    }

    public void Update()
    {
        UpdFunction();
        // 防止模型受到推挤产生额外的旋转
        transform.eulerAngles = Vector3.zero;
        // 模型动画朝向于方向有关
        transform.localRotation = Quaternion.AngleAxis(-90, Vector3.right);
    }

    public override void StartFunc()
    {
        base.StartFunc();
        // Zero time and speed, followed by Stop, keep the chest closed on its first frame until a
        // touch plays the clip.
        animation["Take 001"].time = 0.0f;
        animation["Take 001"].speed = 0.0f;
        animation.Stop();

        // 设置宝箱的点击判定
        (this.collider as MeshCollider).sharedMesh = transform.FindChild("xiang").GetComponent<MeshFilter>().mesh;
    }

    public override void FingerTouchBegin(FingerTouch evt)
    {
        base.FingerTouchBegin(evt);
        AnimState param = new AnimState("", "");
        // 本地动画
        Global.i.StartCoroutine(GameUtils.PlayAnimNotice(animation, "Take 001", 1, WrapMode.Once, Constants.LAYER_SYNC, PlayMode.StopSameLayer, param, true));
        
    }

    public override void FingerTouchEnd(FingerTouch evt)
    {
        base.FingerTouchEnd(evt);
    }

    public override void PlayAnimNoticeStart(AnimState param)
    {
        JSONObject jo = GameUtils.GetJSONObject("b", "1", new object[] { "ut", DataFactory.MyUserId, "i", this.targetData.sId, "idx", this.targetData.idx });
        jo.JustAdd("BagItem", targetData);
        GameUtils.SendMsg(jo);
    }

    public override void PlayAnimNoticeEnd(AnimState param)
    {
        GC();
        BagMgr.i.CheckChest();
    }
}
