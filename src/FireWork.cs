/*
 * Launches a firework item on double-click, spending one bag item of a fixed id or, if none is
 * held, opening a purchase prompt. A launch joins both items' ids and indexes, has FireWorkMgr
 * play an effect on this transform and lines up non-sick dogs in front of the camera. FireWorkMgr
 * later calls SendUseMsg, which reports the use and destroys the object.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
[RequireComponent(typeof(MeshCollider))]
public class FireWork : ItemPack
{
	GameObject m_fireWork;
    public BagItem m_itemData;
	string itemId = string.Empty;
	string itemIdx = string.Empty;

	public override void FingerTouchBegin (FingerTouch evt)
	{
		base.FingerTouchBegin (evt);
	}

	public override void FingerTouchMove (FingerTouch evt)
	{
		base.FingerTouchMove (evt);
	}

	public override void FingerTouchEnd (FingerTouch evt)
	{
		base.FingerTouchEnd (evt);
	}

	public override void FingerDoubleClick (FingerTouch evt)
	{
		Debug.Log("双击烟花~~~~~~~~~~~~~~~~~~~~~~");

        if (targetData == null)
        {
            return;
        }
        itemId = targetData.sId;
        itemIdx = targetData.idx;

        BagItem monetary = BagMgr.i.GetDataById(545325058);
        if (monetary == null)
        {
            MsgConfirmUI.i.Alert(2, new OkFunction(GameUtils.BuyXiang), null, new CancelFunction(GameUtils.CancelBuyXiang), targetData.key, "10293", new string[] { targetData.sId });
            return;
        }
        else
        {
            // Ids are joined with an underscore, so "A" and "B" give "A_B".
            itemId = itemId + "_" + monetary.sId;
            itemIdx = itemIdx + "_" + monetary.idx;
            BagMgr.i.DelItem(monetary);
        }

		FireWorkMgr.i.PlayFireWork(transform);
		Transform dg = null;
		int j = 0;
		int k = -1;
		// Each non-sick dog is offset from the same base point on alternating sides at growing
		// distances: 0, -20, +40, -60 in x.
		foreach (Transform item in DogMgr.i.AllDogs.Values)
		{
			dg = item;
			if (!DataFactory.GetData<GameData>(dg.name).IsSick)
			{
				Vector3 worldPos = GameUtils.GetWorldPosition(new Vector3(Cons.hScrnH, 0, Global.i.actCamera.camera.nearClipPlane + 250));
				worldPos.x -= j * 20 * k;
				j++;
				k *= -1;
				worldPos.y = House.i.GetDogYPos();
				dg.position = worldPos;
				dg.localRotation = Quaternion.AngleAxis(0, Vector3.up);
				AnimationManager.GetInstance(dg.name).PlayTargetAnimation(dg.animation, "viewPlayBall");
			}

		}

	}

	public override void FingerTouchCancel (FingerTouch evt)
	{
		base.FingerTouchCancel (evt);
		FingerTouchEnd(evt);
	}

    public void SendUseMsg()
    {
        // itemId and itemIdx hold the joined values only after a double-click has set them.
        if (targetData != null)
        {
            GameUtils.UseFirwork(targetData, itemId, itemIdx, DataFactory.MyUserId, 0);
        }
		ItemManager.RemoveItem (this);
		ReleasePack ();
		Destroy (gameObject);
    }

	public override void ResetTexture (string itemId)
	{
		Texture t = Store.i.GetRes<Texture>(GameUtils.GetResPathById(itemId));
		renderer.material.mainTexture =t;
	}
}
