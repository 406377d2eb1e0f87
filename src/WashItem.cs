/*
 * A washing item dragged over the dogs. Touch begin lifts it with physics off, shrinks and tilts
 * it, and turns on the dogs' body colliders. Each move then raycasts from the finger: hitting a
 * collider named BodyCube puts that dog into washing and places the item on its body. Touch end,
 * adding the item to the scene and GC all turn the body colliders off again. Touch end also
 * restores physics, scale and rotation.
 */
using UnityEngine;
using System;

[RequireComponent(typeof(Rigidbody), typeof(BoxCollider))]
public class WashItem : ItemPack
{
	public override void ResetTexture(string itemId) 
	{
        Texture tt = Store.i.GetRes<Texture>(GameUtils.GetResPathById(itemId));
		renderer.material.mainTexture = tt;
	}
    
    public void Update()
    {
        if (m_isDetail)
        {
            return;
        }
        // The result of UpdFunction is ignored, so a landing starts no dog action.
        UpdFunction();
    }

    /// <summary>
    /// 拖动物品开始.
    /// </summary>
    /// <param name="evt">Evt.</param>
    public override void FingerTouchBegin(FingerTouch evt)
    {
        base.FingerTouchBegin(evt);
        // 拖动时变换坐标.
        Vector3 _pos2 = GameUtils.GetWorldPosition(new Vector3(evt.position.x, evt.position.y,
            Global.i.actCamera.camera.nearClipPlane + 150f));
        transform.position = _pos2;
        rigidbody.useGravity = false;
        rigidbody.isKinematic = true;

        // 打开狗碰撞盒.
        DogMgr.i.DogBodyCubeActive(true);

        // Each new drag starts off any dog, so positioning uses the fixed depth until a body is
        // hit.
        hitDog = false;

		transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
		transform.localRotation = Quaternion.AngleAxis(-30f, Vector3.right);
    }

    public override void FingerTouchMove(FingerTouch evt)
    {
        base.FingerTouchMove(evt);
        // 检查.
        CheckWash(evt.position);
    }

    /// <summary>
    /// These fields keep the last body hit across moves, so after leaving a dog the item stays at
    /// that hit's depth.
    /// </summary>
    bool hitDog = false;
    Vector3 hitPoint = Vector3.zero;
    /// <summary>
    /// 检查.
    /// </summary>
    /// <param name="tPos">T position.</param>
    public void CheckWash(Vector2 tPos)
    {
        // With no targetData, or with num at zero or below, the method returns before the position
        // update, so the item stops following the finger. An empty item also clears the bubbles
        // and target on the current dog.
        if (targetData == null)
        {
            return;
        }
        if (targetData.num <= 0)
        {
            if (DogTf != null)
            {
                DogTf.GetComponent<BaseDogScript>().ClearPaopao();
                DogTf.GetComponent<BaseDogScript>().TargetItem = null;
            }
            return;
        }

        // 检查拖动时是否进入 狗碰撞盒 中.
        Vector3 pointPos = Vector3.zero;
        Ray ray = GameUtils.GetRay(tPos);
        RaycastHit hit;
        // 判定是否进入.
        if (Physics.Raycast(ray, out hit) && hit.collider.gameObject.name.Equals("BodyCube"))
        {
            // 找到 狗.
            Transform tf = hit.collider.gameObject.transform.parent;
            // The dog is the parent of the BodyCube collider, and its name keys its CmdData and
            // animation manager.
            CmdData odata = DataFactory.GetData<CmdData>(tf.name);
            // 如果当前狗还不是 洗澡 状态,则修改.
            if (!odata.NowState.Equals("wash")) {
                AnimationManager.GetInstance(tf.name).PlayTargetAnimation(
                    tf.animation, "wash");
            }
            // 播放洗澡.
            tf.GetComponent<BaseDogScript>().PlayWash(this);
            // 放到狗身体上.
            pointPos = hit.point + new Vector3(0, -1, 10);
            // 进入.
            hitDog = true;
            hitPoint = hit.point;
            // Moving onto another dog clears the bubbles on the previous one.
            if (DogTf != null && DogTf != tf)
            {
                // 清空.
                DogTf.GetComponent<BaseDogScript>().ClearPaopao();
            }
            DogTf = tf;
        }
        else if (hitDog)
        {
            // Depth is |hitPoint.z - camera z| minus the near plane. For example, a hit at z 300,
            // a camera at z 0 and a near plane of 1 give 299.
            pointPos = GameUtils.GetWorldPosition(new Vector3(
                tPos.x, tPos.y, Mathf.Abs(hitPoint.z - Global.i.actCamera.position.z)
                - Global.i.actCamera.camera.nearClipPlane));
        }
        else
        {
            pointPos = GameUtils.GetWorldPosition(new Vector3(tPos.x, tPos.y,
            Global.i.actCamera.camera.nearClipPlane + 150f));
        }

        transform.position = pointPos + new Vector3(0, -1, 0);
    }

    /// <summary>
    /// 拖动物品结束.
    /// </summary>
    /// <param name="evt">Evt.</param>
    public override void FingerTouchEnd(FingerTouch evt)
    {
        base.FingerTouchEnd(evt);
        rigidbody.useGravity = true;
        rigidbody.isKinematic = false;

        // 关闭狗胸碰撞盒.
        DogMgr.i.DogBodyCubeActive(false);
		
		// Undoes the half scale and tilt applied in FingerTouchBegin.
		transform.localScale = new Vector3(1f, 1f, 1f);
		transform.localRotation = Quaternion.AngleAxis(0f, Vector3.up);
		
        rigidbody.AddForce(-Vector3.up * 100f, ForceMode.VelocityChange);
    }

    public override void FingerTouchCancel(FingerTouch evt)
    {
        base.FingerTouchCancel(evt);
        FingerTouchEnd(evt);
    }

    public override void AddItemToScene(BagItem itemData, Vector3 pos)
    {
        // A null or empty bag entry is not placed at all.
        if (itemData == null || itemData.num <= 0)
        {
            return;
        }
        base.AddItemToScene(itemData, pos);
        rigidbody.AddForce(-Vector3.up * 100f, ForceMode.VelocityChange);
        DogMgr.i.DogBodyCubeActive(false);
    }
    
    public override void GC()
    {
        base.GC();
        // The colliders are turned off here too, so they do not stay active if the item is removed
        // mid-drag.
        DogMgr.i.DogBodyCubeActive(false);
        ReleasePack();
    }

    public override bool HandFlag()
    {
        return false;
    }
}
