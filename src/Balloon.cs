/*
 * Drives a balloon item that, once released, climbs under a growing force until it reaches a
 * ceiling set by its depth from the active camera. After that it gets a random sideways push at
 * most once a minute. A balloon with parent set forwards touch, placement, recovery, cleanup and
 * init calls to that parent. Gift balloons stay kinematic and skip Update, placement and touch
 * handling. InitItem captures the local poses of the top and bottom parts, and Update restores
 * them on each run.
 */
using System;
using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
public class Balloon : ItemPack
{
	public Transform [] tops;
	public Transform [] btms;

	Vector3[] localTopPosArr;
	Vector3[] localBtmPosArr;

	Quaternion[] localTopRotationArr;
	Quaternion[] localBtmRotationArr;

	bool startCalTime = false;
	/// <summary>
	/// Shared by every balloon and computed once as actScope[3] minus actScope[2]; it stays zero
	/// until House.i exists.
	/// </summary>
	static float DIS_Z;

	public Balloon parent;

	DateTime preUpdate = DateTime.Now;
	
	bool first=true;
	float upTime = 0;
	public static float TOP_Y = 70;

	float preAddForceTime = 0;

	bool updTop = false;

	public bool isGift;

	public void Start()
	{
		transform.eulerAngles = new Vector3(0, 90f, 0);
	}

	public void Update()
	{
		if (parent != null)
			return;
		if (isGift)
		{
			return;
		}
		// first stays true from release until the first sideways push. A climbing balloon
		// therefore updates every frame, while a settled one runs this body at most once every 10
		// seconds.
		if (!first)
		{
			if (DateTime.Now.Subtract(preUpdate).TotalSeconds < 10)
			{
				return;
			}
		}
		
		preUpdate = DateTime.Now;

		Vector3 pos = transform.position;
		float topY = GetValidPosY();
		// Reaching the ceiling clamps the height, stops the rising force and enables the drift
		// push below.
		if (!moved && pos.y >= topY)
		{
			pos.y = topY;
			transform.position = pos;
			startCalTime = false;
			upTime = 0;
			updTop = true;
		}
		else if (startCalTime)
		{
			// The force grows with accumulated time: after 0.5 s in total it is 5 * 0.5 = 2.5
			// upward.
			upTime += Time.deltaTime;
			rigidbody.AddForce(Vector3.up * 5 * upTime);
		}

		if (updTop && !rigidbody.isKinematic) 
		{					
			// A zero preAddForceTime means no push since release, so the first push happens at
			// once and later ones wait 60 seconds.
			if (preAddForceTime == 0 || Time.time-preAddForceTime>60) 
			{
				first = false;
				rigidbody.velocity = Vector3.zero;
				rigidbody.AddForce (Vector3.zero);
				preAddForceTime = Time.time;

				float randomX = CommonUtils.GetRandom(-10,20);

				rigidbody.AddForce (new Vector3 (randomX, 1, 0));
			}
		}

		if (!rigidbody.isKinematic) {
			// Downward motion is replaced by a slow 0.1 rise, so a dynamic balloon does not sink.
			if(rigidbody.velocity.y<0) {
				Vector3 v = rigidbody.velocity;
				v.y =0.1f;
				rigidbody.velocity = v;
			}
		}

		CheckPosition();
		transform.eulerAngles = new Vector3(0, 90f, 0);

		// These arrays exist only after InitItem, and tops and btms must keep the lengths they had
		// then.
		if (localTopPosArr != null) {
			for (int j=0; j<tops.Length; j++) {
				tops [j].localPosition = localTopPosArr [j];
				tops [j].localRotation = localTopRotationArr [j];
			}
		}

		if (localBtmPosArr != null) {
			for (int j=0; j<btms.Length; j++) {
				btms [j].localPosition = localBtmPosArr [j];
				btms [j].localRotation = localBtmRotationArr[j];
			}
		}
	}

	float GetValidPosY()
	{
		if (DIS_Z == 0&&House.i!=null)
		{
			int[] actScope = House.i.actScope;
			DIS_Z = actScope[3] - actScope[2];
		}
		
		Vector3 pos = transform.position;

		// Height grows linearly with depth. With DIS_Z 100 and the balloon 50 units from the
		// camera in z, rate is 0.5 and the ceiling is 15 + (70 - 15) * 0.5 = 42.5 for the default
		// TOP_Y.
		float rate = Mathf.Abs(pos.z- Global.i.actCamera.position.z)/DIS_Z;
		rate = Mathf.Clamp01(rate);
		
		float minTy = 15;
		float validY = minTy + (TOP_Y-minTy)*rate;

		return validY;
	}

	void ReleaseBallon()
	{
		upTime = 0;
		// The balloon turns dynamic without gravity, and first is set so Update runs every frame
		// while it climbs.
		rigidbody.useGravity = false;
		rigidbody.isKinematic = false;
		preAddForceTime = 0;
		startCalTime = true;
		updTop = false;
		first = true;	
		transform.localScale = Vector3.one*3;
	}

	public void InitGift()
	{
		isGift = true;
		rigidbody.useGravity = false;
		rigidbody.isKinematic = true;
	}

	public override void AddItemToScene(BagItem itemData, Vector3 pos)
	{
		if (parent != null)
		{
			parent.AddItemToScene(itemData, pos);
			return;
		}
		if (isGift)
		{
			return;
		}
		base.AddItemToScene(itemData, pos);
		ReleaseBallon();
		// Only the first placement marks the data as in scene and reports it to BagMgr.
		if (!itemData.isInScene)
		{
			itemData.isInScene = true;
			BagMgr.i.PlaceItem(itemData);
		}
	}

    public override void GC()
    {
		if (parent != null)
		{
			parent.GC();
			return;
		}
		if (isGift)
		{
			return;
		}
        base.GC();
    }
    public override bool RecoverItem(object param)
    {
		if (parent != null)
		{
			return parent.RecoverItem(param);
		}
		// Recovery is refused outside the player's own room. Otherwise the data is flagged out of
		// scene and passed to BagMgr again.
		if (!Global.i.IsMyRoom)
		{
			NoticeUi.iNote(LocalLang.CommConst.PACK_BALLOON);
			return false;
		}
		base.RecoverItem(param);
		targetData.isInScene = false;
		BagMgr.i.PlaceItem(targetData);
		return true;
    }

	public override void FingerTouchBegin (FingerTouch evt)
	{
		if (parent != null) 
		{
			// Calls the parent's TouchBalloon directly, so the parent's own parent link is not
			// followed.
			parent.TouchBalloon(evt);
			return;
		}

		TouchBalloon (evt);
	}

	public void TouchBalloon(FingerTouch evt)
	{
		if (isGift)
		{
			return;
		}
		base.FingerTouchBegin (evt);

		// While held, the balloon is kinematic so the drag sets its position. Clearing updTop
		// stops drift pushes until release.
		if(!rigidbody.isKinematic)
		{
			rigidbody.useGravity = false;
			rigidbody.isKinematic = true;
		}

		updTop = false;
	}

	public override void FingerTouchMove (FingerTouch evt)
	{
		if (parent != null) 
		{
			parent.FingerTouchMove(evt);
			return;
		}
		if (isGift)
		{
			return;
		}
		base.FingerTouchMove (evt);

		Vector3 pos = transform.position;
		float topY = GetValidPosY();
		if (pos.y >= topY)
		{
			pos.y = topY;
			transform.position = pos;
		}
	}

	public override void FingerTouchEnd (FingerTouch evt)
	{
		if (parent != null) 
		{
			parent.FingerTouchEnd(evt);
			return;
		}
		if (isGift)
		{
			return;
		}
		base.FingerTouchEnd (evt);

		ReleaseBallon();
	}

	public bool inited;

	public override void InitItem (object param)
	{
		// Once the parent is initialised, further calls routed to it do nothing.
		if (parent != null && parent.inited)
			return;
		if (parent != null)
		{
			parent.InitItem (param);
			return;
		}
		base.InitItem (param);
		inited = true;
	
		string id = (string)param;
		BagItem data = GiftManager.i.GetData(id);
		if (tops != null) {
			localTopPosArr = new Vector3[tops.Length];
			localTopRotationArr = new Quaternion[tops.Length];
			for (int i=0; i<tops.Length; i++) {
				var top = tops [i];
				localTopPosArr [i] = top.localPosition;
				localTopRotationArr [i] = top.localRotation;
				// A null texture list or an empty name gives the placeholder texture. Otherwise
				// giftTops needs at least as many entries as tops.
				if(data.giftTops==null || CommonUtils.IsEmpty(data.giftTops[i]))
				{
					top.renderer.material.mainTexture = DarkUi.i.noneTt;
                    
				}
				else
				{
					top.renderer.material.mainTexture = Store.i.GetRes<Texture>(GameUtils.GetPrefixPathById(id) + data.giftTops[i]);
                    
				}
			}
		}
		
		if (btms != null) {
			localBtmPosArr = new Vector3[btms.Length];
			localBtmRotationArr = new Quaternion[btms.Length];
			for (int i=0; i<btms.Length; i++) {
				var btm = btms [i];
				localBtmPosArr [i] = btm.localPosition;
				localBtmRotationArr [i] = btm.localRotation;
				if(data.giftBtms==null || CommonUtils.IsEmpty(data.giftBtms[i]))
				{
					btm.renderer.material.mainTexture = DarkUi.i.noneTt;
				}
				else
				{
					btm.renderer.material.mainTexture = Store.i.GetRes<Texture>(GameUtils.GetPrefixPathById(id) + data.giftBtms[i]);
				}
			}
		}
		transform.localScale = Vector3.one * 3;
	}
}
