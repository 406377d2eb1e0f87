/*
 * Drives a collectible sweet that is thrown out with a random push, bounces once on the floor and
 * is then collected. Collection goes through OverItem, which hands the sweet to ItemManager and
 * freezes its physics. This happens either when the sweet is touched or when it lands a second
 * time, unless the user's isCardFrdExpire flag is set. GC plays the pickup sound and star effect.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
[RequireComponent(typeof(BoxCollider))]
public class Sweet : ItemRigibody
{
	int colliderCnt;
	public string itemName;
	/// <summary>
	/// Stores the launch push so the bounce after the first landing can reuse its y value.
	/// </summary>
	Vector3 initForce;

	public override void StartFunc() {
		base.StartFunc();

		MsgRecvr pickMsgReceiver = gameObject.AddComponent<MsgRecvr>();
		pickMsgReceiver.isPick = true;
	}
	
	public void Update() {
		this.transform.localRotation = Quaternion.AngleAxis(0, Vector3.up);
		this.transform.localRotation = Quaternion.AngleAxis(0, Vector3.right);
		CheckPosition();
	}

	public void AddForce(Vector3 force) {
		rigidbody.AddForce(force, ForceMode.Impulse);
	}
	
	public override void FingerTouchBegin(FingerTouch evt) {
		base.FingerTouchBegin(evt);

		OverItem();
	}

	public override void OverItem(){
		ItemManager.AddSweet(this);
		
		rigidbody.useGravity = false;
		rigidbody.isKinematic = true;

		FingerManager.i.lastTouchTime = 0;
	}

	public override void GC() {
		base.GC();
		
		Collect();
	}
	
	public void Collect() {
		SoundManager.Instance.PlaySound("get_money", false);
		ItemManager.PlayStarEffect(new Vector2(90, 65));
	}

	public void RandomForce() {
		int xdir = 1;
		if(CommonUtils.GetRandomInt(2)==0)
		{
			xdir = -1;
		}

		// A random left or right sign times 0 to 60 for x, plus a fixed 30 along z.
		initForce = new Vector3(xdir*CommonUtils.GetRandom(0f,60f), CommonUtils.GetRandom(10f,10f), 30);
		AddForce(initForce);

		// Resetting the counter means the next floor hit is treated as the first bounce.
		colliderCnt = 0;
	}

	public override void OnCollisionEnter(Collision collision) {
		if(collision.gameObject.layer == Constants.LAYER_FLOOR
		   || collision.gameObject.layer == Constants.LAYER_GROUND
		   || collision.gameObject.layer == Constants.LAYER_BLOCK) {
			// The second floor contact freezes the sweet; the first only adds an upward push of
			// initForce.y minus 10.
			if(colliderCnt >= 1) {
				if(!rigidbody.isKinematic) {
					rigidbody.velocity = Vector3.zero;
					rigidbody.angularVelocity = Vector3.zero;
				}
				rigidbody.useGravity = false;
				rigidbody.isKinematic = true;

				if(!DataFactory.MyUserData.isCardFrdExpire){
					OverItem();
				}
			} else {
				colliderCnt ++;
				AddForce(new Vector3(0, initForce.y - colliderCnt*10, 0));
			}
		}
	}

	public override bool HandFlag() {
		return false;
	}
}
