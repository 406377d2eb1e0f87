/*
 * Runs a throwable disc item: a finger touch grabs it and holds it near the camera, and lifting
 * the finger throws it along a randomized Bézier curve. The curve is split into 40 nodes that
 * iTween visits one after another, each move's completion callback starting the next. When the
 * disc is thrown, one bag item is used up, the selected dog starts its chase animation and may
 * gain joy and spawn experience. Touching the ground releases the disc and makes it catchable;
 * touching a dog with an empty mouth hands it over. The flags throwFlag, catchFrisbee and inited,
 * and the dog reference DogTf, are shared across these steps, and a separate shadow object follows
 * the disc each frame.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using AstarProcess;
using UnityEngine;

[RequireComponent(typeof (Rigidbody))]
[RequireComponent(typeof (BoxCollider))]
//飞盘类
public class Frisbee : ItemPack
{
	private Bezier myBezier;
	/// <summary>
	/// Curve points sampled in InitHash; MoveTarget consumes them in order, and nodeIndex points at
	/// the next one to send.
	/// </summary>
	private List<Vector3> nodes = new List<Vector3>();
	/// <summary>
	/// iTween argument table reused for every hop; only its "position" entry changes between calls.
	/// </summary>
	private Hashtable args = new Hashtable();

	private int nodeIndex;
	private Vector3 startPosition = Vector3.zero;
	private Vector3 randomPosition = Vector3.zero;
	private Vector3 destiPosition = Vector3.zero;
	private Vector3 fallingSpeed = Vector3.zero;
	private float fallingAmount = 25f;
	private float rotateSpeed = 20f;
	private bool isSelfRotate;
	private bool rotateFlag;
	public Vector3 preScale;
	public bool fly;

	/// <summary>
	/// Replaced with this object's name once a dog starts the chase animation in ThrowFrisbee.
	/// </summary>
	public string fixCode = "20200001"; //指令固定死成丢飞盘 
	/// <summary>
	/// Four template paths relative to the throw origin; GetPath copies one and swaps its first
	/// point for the real start position.
	/// </summary>
	public Vector3[][] pathes;
	//物体名字
	public string dogName;
	public bool throwFlag;
	
	/// <summary>
	/// True only while a finger holds the disc; ThrowFrisbee does nothing unless it is set.
	/// </summary>
	private bool catchFrisbee;
	private Transform shadowTrans;//阴影
	/// <summary>
	/// Collisions with a dog are ignored until the disc has landed once, which sets this true.
	/// </summary>
	public bool inited;
	
	#region

	/// <summary>
	/// Per-path offsets added to interior path points; the yard set replaces them when Global.i.loc
	/// is Locale.Yard.
	/// </summary>
	private Vector3[] modifiedVal;
	private Vector3[] yardModifiedVal;
	public Vector3 modify;
	/// <summary>
	/// Index into runPath read by GetNextPos; TouchFrisbee resets it to 0.
	/// </summary>
	public int nowIdx;
	private Vector3[] runPath;
	private int nowPath;
	public int pathIdx;

	
	//<summary>
	//是否触众碰到飞盘
	//</summary>
	public bool TouchItem
	{
		get { return catchFrisbee; }
	}
	#endregion

	public void Awake()
	{
		Init();
		preScale = transform.localScale;
		if (DogTf == null)
		{
			DogTf = DogMgr.i.iDog;
		}
		inited = false;
		
	}

	public void Start()
	{

		targetName = transform.name;
		// The shadow is created once and parented to itemTier rather than to the disc, so it does
		// not inherit the disc's spin; GC destroys it separately.
		if (shadowTrans == null)
		{
			shadowTrans = Store.i.GetGo("other/fbx/shadow", this).transform;
			shadowTrans.position = new Vector3(transform.position.x, 0.1f, transform.position.z);
			shadowTrans.parent = Global.i.itemTier;
			shadowTrans.localScale = Vector3.one * 0.7f;
		}
	}
	
	public override void ResetTexture(string itemId)
	{
		var texPath = GameUtils.GetResPathById(itemId);
		var tmpTexture = Store.i.GetRes<Texture>(texPath);
		renderer.material.mainTexture = tmpTexture;
	}

	private void Init()
	{
		pathes = new Vector3[4][];

		pathes[0] = new[]
		{
			Vector3.zero,
			new Vector3(80f, 40f, -55f),
			new Vector3(0, 80f, -200f),
			new Vector3(-80f, 40f, -55f),
			Vector3.zero
		};

		pathes[1] = new[]
		{
			Vector3.zero,
			new Vector3(100f, 60f, -150f),
			new Vector3(-100f, 60f, -150f),
			new Vector3(100f, 60f, -150f),
			new Vector3(-100f, 60f, -150f)
		};

		pathes[2] = new[] {Vector3.zero, new Vector3(60f, 20f, -60f), 
			new Vector3(80f, 50f, -120f), new Vector3(60f, 40f, -180f), new Vector3(40f, 10f, -240f)};
		pathes[3] = new[] {Vector3.zero, new Vector3(-60f, 20f, -60f), 
			new Vector3(-80f, 50f, -120f), new Vector3(-60f, 40f, -180f), new Vector3(-40f, 10f, -240f)};

		
		modifiedVal = new[]
		{
			new Vector3(0,0,15f),
			new Vector3(0,0,15f),
			new Vector3(0,0,15f),
			new Vector3(0,0,15f)
			
		};
		
		yardModifiedVal = new[]
		{
			new Vector3(0,0,-1020f),
			new Vector3(0,0,-1020f),
			new Vector3(0,0,-1020f),
			new Vector3(0,0,-1020f)
			
		};
	}

	/// <summary>
	/// Copies the template so pathes stays unchanged. If the last point is zero, it becomes start
	/// plus (0,0,-30) and gets no offset. Interior points get modifiedV added, and the result is
	/// smoothed with CatmullRom. Example: path 2 outside the yard turns (60,20,-60) into
	/// (60,20,-45).
	/// </summary>
	private Vector3[] GetPath(Vector3 startPos, int idx)
	{
		pathIdx = idx;
		var result = new Vector3[pathes[idx].Length];
		System.Array.Copy(pathes[idx], result, pathes[idx].Length);

		result[0] = startPos;

		var orginLen = result.Length;

		var modifiedV = modifiedVal[idx];
		if (Global.i.loc == Locale.Yard)
		{
			modifiedV = yardModifiedVal[idx];
		}

		modify = modifiedV;

		if (result[result.Length - 1] == Vector3.zero)
		{
			var end = startPos + new Vector3(0, 0, -30f);
			result[result.Length - 1] = end;
			orginLen = result.Length - 1;
			
		}

		for(var i=1; i<orginLen; i++)
		{
			result[i] = result[i] + modifiedV;
		}


		return PostProcessSplines.CatmullRom(result, 6);
	}

	public Vector3 GetNextPos()
	{
		// Vector3.zero means there is no next point, i.e. nowIdx is already at or past the last
		// index.
		if (nowIdx >= runPath.Length-1)
		{
			return Vector3.zero;
		}
		return runPath[nowIdx + 1];
	}

	private void Update()
	{
		UpdFunction();
		// While flying, the disc spins about its own up axis at rotateSpeed degrees per second, in
		// the direction given by rotateFlag.
		if (fly && isSelfRotate)
		{
			transform.RotateAround(transform.TransformDirection(Vector3.up),
				((rotateFlag? 1 : -1) * Time.smoothDeltaTime * rotateSpeed));
		}

		// Projects the shadow onto y = 0.1 under the disc and clears its rotation every frame.
		var pos = transform.position;
		pos.y = 0.1f;
		shadowTrans.eulerAngles = Vector3.zero;
		shadowTrans.position = pos;

	}


	public override void FingerTouchBegin(FingerTouch evt)
	{
		base.FingerTouchBegin(evt);
		TouchFrisbee(evt);
	}

	public override void FingerTouchMove(FingerTouch evt)
	{
		base.FingerTouchMove(evt);
	}

	public override void FingerTouchEnd(FingerTouch evt)
	{
		base.FingerTouchEnd(evt);
		ThrowFrisbee();
	}

	/// <summary>
	/// A cancelled touch is handled as a release, so the disc is still thrown.
	/// </summary>
	public override void FingerTouchCancel(FingerTouch evt)
	{
		FingerTouchEnd(evt);
	}

	/// <summary>
	/// 飞盘跟随手势移动
	/// </summary>
	/// <param name="touch"></param>
	public void MoveFrisbee(FingerTouch touch)
	{
		if (catchFrisbee)
		{
			// Depth grows with screen height: bottom gives 100, middle 200, top 300.
			float addZ = touch.position.y / Screen.height * 200f + 100f;
			Vector3 newPos = GameUtils.GetWorldPosNearCamera(new Vector3(touch.position.x, touch.position.y, addZ));
			// Keeps the disc at least 3 units high whenever either the new or the current height
			// is below 3.
			if (newPos.y < 3f || transform.position.y < 3f)
			{
				newPos.y = 3f;
			}
			transform.position = newPos;
		}

	}


	/// <summary>
	/// 捕捉飞盘
	/// </summary>
	/// <param name="touch"></param>
	public void TouchFrisbee(FingerTouch touch)
	{
		// Grabbing is refused only when a dog exists and already holds the disc. Kinematic mode
		// stops physics from moving it while held, at a depth of 40 to 240 by screen height.
		if (DogTf == null || !GameUtils.GetScript<AiAnim>(DogTf).IsCatched)
		{
			throwFlag = false;
			transform.parent = Global.i.itemTier;
			transform.localScale = preScale;
			catchFrisbee = true;
			transform.position = GameUtils.GetWorldPosNearCamera(new Vector3(touch.position.x, touch.position.y,
				touch.position.y / Screen.height * 200f + 40f));
			rigidbody.useGravity = false;
			rigidbody.isKinematic = true;
			transform.localRotation = Quaternion.AngleAxis(30, Vector3.right);
			nowIdx = 0;
		}

		// Spinning stops even when the grab is refused.
		isSelfRotate = false;
	}

	/// <summary>
	/// 释放飞盘且检查是否有相应任务
	/// </summary>
	public  void ReleaseAndCheckTask()
	{
		Release();
		// Runs on Global.i, so the coroutine is not tied to this object's lifetime.
		Global.i.StartCoroutine(TaskManager.CompleteTask(1, 11, 1));
	}
	
	
	/// <summary>
	/// 飞盘释放
	/// </summary>
	public void Release()
	{
		transform.parent = Global.i.itemTier;
		transform.position = new Vector3(transform.position.x, 1f, transform.position.z);
		rigidbody.isKinematic = true;
		transform.localRotation = Quaternion.AngleAxis(0, Vector3.up);
		// Clears the dog's hold and drops DogTf, so the next throw picks a dog again through
		// GetSltDogFirst.
		if (DogTf != null)
		{
			GameUtils.GetScript<AiAnim>(DogTf).IsCatched = false;
			DogTf = null;
		}
		throwFlag = false;
	}

	//碰撞检测
	public override void OnCollisionEnter(Collision collision)
	{

		if (collision.gameObject.layer == Constants.LAYER_GROUND ||
			collision.gameObject.layer == Constants.LAYER_FLOOR)
		{
			// The chase-again animation plays only for a thrown disc; touchFloorDoNothing
			// suppresses it for a single landing and is cleared after that.
			if (throwFlag && !touchFloorDoNothing
				&& DogTf != null)
			{
				AnimationManager.GetInstance(DogTf.name).PlayTargetAnimation(DogTf.animation, "conForFrisbee");
			}
			touchFloorDoNothing = false;
			Release();
			//设置为可接收
			inited = true;
		}
		else if (collision.gameObject.layer == Constants.LAYER_DOG)
		{
			if (!inited || DogTf == null)
			{
				return;
			}

			var dogScript = DogTf.GetComponent<BaseDogScript>();
			
			var childCnt = 0;
			if(dogScript.MouthCubeTf != null)
			{
				childCnt = dogScript.MouthCubeTf.childCount;
			}
			// A dog whose mouth slot already has a child cannot catch the disc.
			if (childCnt > 0)
			{
				return;
			}
			dogScript.TargetItem = transform;
			dogScript.targetData = targetData;
			GameUtils.GetScript<AiAnim>(DogTf).CatchFrisbee();
		}
	}

	//扔飞盘
	public void ThrowFrisbee()
	{
		if (catchFrisbee && targetData != null)
		{
			SoundManager.Instance.PlaySound("throw_item", false);
			catchFrisbee = false;
			throwFlag = true;
			// The body stays kinematic, so flight comes only from iTween and not from gravity.
			rigidbody.useGravity = false;
			rigidbody.isKinematic = true;
			fly = true;

			// The flight curve starts before a dog is chosen, so the disc flies even when no dog
			// is selected.
			InitHash();
			DogTf = GetSltDogFirst(targetData);
			if(DogTf != null) //必须是玩家主动选中玩家
			{
				var script = DogTf.GetComponent<BaseDogScript>();
		  		var cmdData = DataFactory.GetData<CmdData>(DogTf.name);
			    script.targetData = targetData;
				// The used item count is added to subVal. If the stock is gone, the disc is
				// destroyed and the dog's target is cleared.
				var useItemCnt = BagMgr.i.UseItem(targetData);
				script.subVal += useItemCnt;
				
				//此处图省事直接判断是否为0
				if(targetData == null || targetData.num <= 0)
				{
					GC();
					script.ClearTarget(ItemManager.EndType.ITEM_END);
					return;
				}
				if (DogTf == null)
				{
					return;
				}
				
				
				//当前状态不是飞盘中才允许播放动画
				if (DogTf.GetComponent<AiAnim>().IsCatched == false &&
					cmdData.NowState != "conForFrisbee" 
					&& cmdData.NowState != "goback"
					&& AnimationManager.GetInstance(DogTf.name).PlayTargetAnimation(DogTf.animation, 
						"forFrisbee"))
				{
					fixCode = base.name;
					script.TargetItem = transform;
					//兴奋度成功
					if (DataFactory.GetData<GameData>(DogTf.name).AddJoyFul(useItemCnt))
					{
						var gameData = DataFactory.GetData<GameData>(DogTf.name);
						ItemFactory.CreateExp(DogTf.position, useItemCnt*2, gameData);
						script.ClearTarget(ItemManager.EndType.ITEM_END);
					}
				}
			}
			

			// When no stock remains, the dog stands, the disc is released and then destroyed.
			if (targetData != null && targetData.num <= 0)
			{
				

				if (DogTf != null)
				{
					DogMgr.i.DogStand(DogTf);
					Release();
				}

				GC();
			}
		}
	}

	//添加物品到场景地图中
	public override void AddItemToScene(BagItem itemData, Vector3 pos)
	{
		base.AddItemToScene(itemData, pos);
		
		// A downward velocity change of 100 drops the placed disc straight onto the ground.
		rigidbody.AddForce(-Vector3.up * 100, ForceMode.VelocityChange);
		
		//判断当前任务是否是飞盘
		if (TaskManager.IsCurrentTask("10013"))
		{
			NoticeUi.iNoteForever(LocalLang.TaskConst.TASK_FRISEBEE_MSG);
		}

	}

	public override bool HandFlag()
	{
		return false;
	}

	public override void GC()
	{
		base.GC();
		// The shadow is not a child of the disc, so it has to be destroyed explicitly.
		Tool.Destroy(shadowTrans);
	}

	#region 贝塞尔曲线相关
	/// <summary>
	/// Called first by InitHash and then as iTween's oncomplete. Each call moves to one node in
	/// 0.15 s, so 40 nodes take about 6 s. If throwFlag was cleared by a landing or release, it
	/// tells the dog to catch instead.
	/// </summary>
	private void MoveTarget()
	{
		if (nodeIndex >= nodes.Count || !throwFlag)
		{
			if (!throwFlag)
			{
				if (DogTf == null)
				{
					DogTf = DogMgr.i.iDog;
				}
				GameUtils.GetScript<AiAnim>(DogTf).CatchFrisbee();
			}
			
		    return;
		}
		Debug.Log("MoveTarget : " + nodeIndex);

		args["position"] = nodes[nodeIndex];
		
		iTween.MoveTo(gameObject, args);
		nodeIndex++;
	}

	private void InitHash()
	{
		args.Clear();
		nodes.Clear();
		nodeIndex = 0;
		isSelfRotate = true;
		
		startPosition = transform.position;
		// Integer Range excludes its max, so x offsets span -100..99 and the landing z spans
		// -1220..-1111.
		int offsetRangeX = UnityEngine.Random.Range(-100, 100);
		int fixedInitOffsetZ = UnityEngine.Random.Range(95, 100);
		int fixedFinalOffsetZ = UnityEngine.Random.Range(-1300, -1350);

		destiPosition = new Vector3( transform.position.x + offsetRangeX, 0, UnityEngine.Random.Range(-1220,-1110));
		randomPosition = (startPosition + destiPosition) / 2f;

	
		// Worked cases: a right-down swipe gives -550 and a left-down swipe gives 550. No swipe
		// picks ±300, since Range(1,3) returns 1 or 2. A 45° swipe gives 550 - 35*250/70 = 425,
		// negative when x and y share a sign. With x = 0, y/x is infinite, atan gives ±90°, and
		// the result is ±300.
		var v = 0f;
		//v的范围为[-550, 550]
		//调整为反弹后的左右飞的方向范围 
		if (FingerTouch.frisbeeDeltaPosition.x > 0 && FingerTouch.frisbeeDeltaPosition.y <= 0)
		{
			v = -550f;
		}
		else if (FingerTouch.frisbeeDeltaPosition.x < 0 && FingerTouch.frisbeeDeltaPosition.y <= 0)
		{
			v = 550f;
		}
		else if(FingerTouch.frisbeeDeltaPosition.x == 0f && FingerTouch.frisbeeDeltaPosition.y == 0f)
		{
			v = UnityEngine.Random.Range(1, 3)%2 == 0 ? 300 : -300;
		}
		else
		{
			var angle = Mathf.Atan( FingerTouch.frisbeeDeltaPosition.y / FingerTouch.frisbeeDeltaPosition.x ) * Mathf.Rad2Deg;
			var ag = angle > 0 ? -1 : 1;
			if (Mathf.Abs(angle) > 80)
			{
				v = ag*300;
			}
			else if (Mathf.Abs(angle) < 10)
			{
				v = ag*550;
			}
			else
			{
				v = ag*(550-(Mathf.Abs(angle)-10)*250/70);
			}
		}
		
		
		
		randomPosition.x += v;
		randomPosition.z += 400;
		var offsetRandomHeight = 150;
		randomPosition.y += offsetRandomHeight;

		
		
		rotateFlag = randomPosition.x > 0 ? true : false;
		
		//动力图
		Vector3 m = randomPosition;
		// The second control point mirrors the first across x = 0 and then shifts it by the same
		// random x offset, so the curve bends back.
		m.x = -m.x;
		m.x += offsetRangeX;

		//新增(将randomPosition关于x镜像得到spree的点)
		myBezier = new Bezier(startPosition, randomPosition, m, destiPosition);

		// Samples t = 0.025 to 1.0 in 40 steps; t = 0 is skipped because the disc already sits at
		// the start.
		for (int i = 1; i <= 40; i++)
		{
			Vector3 p = myBezier.GetPointAtTime(i * 0.025f);
			nodes.Add(p);
		}
		
		args.Add("time", 0.15f);
		args.Add("easeType", iTween.EaseType.linear); 
		args.Add("oncomplete", "MoveTarget");
		args.Add("oncompletetarget", gameObject);
		args.Add("position", nodes[nodeIndex]);
		
		MoveTarget();
		rotateSpeed = 20f;
	}

	private void MoveToDog()
	{
		fallingSpeed = nodes[nodes.Count - 1] - nodes[nodes.Count - 2];
		Debug.Log("fallingSpeed " + fallingSpeed );
		// Takes the final segment's step and lowers its y component by 3.
		var G = -3f;
		fallingSpeed.y += G;
	}
	#endregion

	/// <summary>
	/// 狗狗是否可以跳跃接住飞盘
	/// </summary>
	/// <returns></returns>
	private bool IsCanBeCatched()
	{
	
		return false;
	}
}
