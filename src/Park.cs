using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The park (Locale.Park: neighbours' houses, u/12 pages) and the beauty contest (Locale.Buty: its
/// seats, u/19 pages), one scene "Park". The player's dog walks along a row of two ParkUnit strips
/// that leapfrog like Friend's cell groups: the current strip, and the neighbour strip on the side
/// the dog heads to, filled from ParkMgr. Numbers fall towards +x (Prev) and rise towards -x (Next).
/// </summary>
public class Park : MouseGo
{
	/// <summary> Width of one park house. </summary>
	public const float ROOM_W = 300f;

	public static Park i;
	public static Locale loc;
	/// <summary> First room of the strip entered, kept between visits; -1 until known. </summary>
	public static int initRoomId = -1;
	public static int bInitRoomId = -1;
	static bool isLoadLv;

	public Transform cam;
	public ParkUnit unit;
	public Transform road, ground;
	public Texture2D groundTt, groundTtN, roadTt, roadTtN;
	public Texture2D msgTt, msgOnTt;

	public ParkUnit currUnit;
	public ParkUnit nbUnit;
	public float unitH;
	public float halfH;
	public NbType dogDir;
	public float dogSpeed, dogMaxSpeed, dogMinSpeed, dogSpeedLen, dogBoxSpeed;
	public float mousePer;
	public bool isStopMouse;
	public bool isEnter;
	[System.NonSerialized] public Transform tarBox;
	public bool isOpenBox;
	bool isBoxSent;
	public LinkedList<ParkDog> passers;
	public float prevPsrTime;

	#region static

	/// <summary> Loads the park or the beauty contest; param is the Locale. </summary>
	public static void Act(object param)
	{
		Locale locale = (Locale)param;
		if (isLoadLv) {
			// While a scene is loading, a request for another locale goes home first and comes back.
			if (locale == loc) return;
			NewDarkUI.i.isAct = false;
			House.i.BridgeCall = Act;
			House.i.bridgeParam = locale;
			House.i.Invoke("Enter", 2f);
			return;
		}
		if (House.i.isCaming || Global.i.IsForbidOut()) return;
		isLoadLv = true;
		DataFactory.VisitUserId = string.Empty;
		Global.i.IsMyRoom = true;
		loc = locale;
		Native.i.LoadLv("Park");
	}

	/// <summary> The next park entry centres on house id, or with isCentre false starts its strip there. </summary>
	public static void FixNbPosi(int id, bool isCentre)
	{
		initRoomId = isCentre ? id - ParkUnit.ROOM_H_CNT : id;
	}

	/// <summary> The next contest entry centres on seat id, or with isCentre false starts its strip there. </summary>
	public static void FixPyPosi(int id, bool isCentre)
	{
		bInitRoomId = isCentre ? id - ParkUnit.B_ROOM_H_CNT : id;
	}

	public static void iEnterPark()
	{
		if (i == null || loc != Locale.Park) return;
		i.Enter(initRoomId);
	}

	public static void iEnterButy()
	{
		if (i == null || loc != Locale.Buty) return;
		i.Enter(bInitRoomId);
	}

	public static void iUpdUnit()
	{
		if (i == null || !i.isEnter) return;
		i.currUnit.UpdRoom();
		if (i.nbUnit.type != NbType.None) i.nbUnit.UpdRoom();
	}

	public static void iOpenBox()
	{
		if (i == null || i.tarBox == null) return;
		if (BoxDad.i.boxTts.Length > 1) i.tarBox.renderer.material.mainTexture = BoxDad.i.boxTts[1];
		NoticeUi.iNote(LocalLang.Park.openBox);
		i.Invoke("DelBox", 1f);
	}

	public static void iDelBox()
	{
		if (i == null) return;
		i.DelBox();
	}

	public static void iDress()
	{
		if (i == null) return;
		i.Dress();
	}

	public static void LogoutGC()
	{
		initRoomId = -1;
		bInitRoomId = -1;
	}

	#endregion

	void Awake()
	{
		transform.parent = Global.i.transform;
		i = this;
	}

	void Start()
	{
		unitH = loc == Locale.Buty ? ParkUnit.B_ROOM_CNT * ParkUnit.B_ROOM_H : ParkUnit.ROOM_CNT * ROOM_W;
		halfH = unitH / 2;
		dogMaxSpeed = 180;
		dogMinSpeed = 0.3f * dogMaxSpeed;
		dogBoxSpeed = 0.5f * dogMaxSpeed;
		dogSpeedLen = dogMaxSpeed - dogMinSpeed;
		passers = new LinkedList<ParkDog>();
		prevPsrTime = Time.time;
		currUnit = unit;
		nbUnit = Tool.Inst(unit);
		nbUnit.transform.parent = unit.transform.parent;
		Tool.ActComp(false, nbUnit.gameObject);
		Dress();
		Global.i.actCamera = cam;
		SoundManager.Instance.PlayMusic();
		Global.i.UnactUi();
		IconViewMng.i.OnPark();
		if (loc == Locale.Buty) {
			UserUi.i.OnButy();
			FixUi.i.OnButy();
		} else {
			UserUi.i.OnPark();
			FixUi.i.OnPark();
		}
		if (DogMgr.i.iDog == null) {
			DogMgr.i.BldIDog(DataFactory.GetData<GameData>(DogMgr.myNowActName));
		}
		DogMgr.i.ScaleIDog();
		InitDog();
		if (loc == Locale.Buty) {
			ParkMgr.i.InitPy();
		} else {
			ParkMgr.i.InitNb();
			Friend.Act();
		}
	}

	/// <summary> Fills the current strip from its first room and puts the dog at its middle. </summary>
	void Enter(int roomId)
	{
		isEnter = true;
		// A search ends once the park shows its result.
		if (loc == Locale.Buty) {
			ParkMgr.i.bIsFind = false;
		} else {
			ParkMgr.i.isFind = false;
		}
		DarkUi.i.isAct = false;
		NbInfo.iUnact();
		Tool.CompLocalX(currUnit, 0);
		currUnit.Init(roomId);
		nbUnit.UpdType(NbType.None);
		Tool.ActComp(false, nbUnit.gameObject);
		InitDog();
	}

	void InitDog()
	{
		DogStop();
		Transform dog = DogMgr.i.iDog;
		dog.position = transform.position;
		dog.eulerAngles = -90 * Vector3.up;
	}

	void Update()
	{
		if (!isEnter) return;
		// A strip left half-filled while a page was loading is filled once the page is in.
		if (isStopMouse && !IsBan()) {
			isStopMouse = false;
			NoticeUi.Unact();
			nbUnit.UpdRoom();
		}
		if (tarBox != null) {
			UpdBox();
		} else if (dogDir != NbType.None) {
			UpdDogDelta();
		}
		Tool.CompX(cam, Tool.CompX(DogMgr.i.iDog));
		UpdUnit();
		UpdPasser();
		if (Time.time - prevPsrTime > Constants.passerRdmTime) {
			prevPsrTime = Time.time;
			RdmPasser();
		}
	}

	bool IsBan()
	{
		ParkMgr mgr = ParkMgr.i;
		return loc == Locale.Buty ? mgr.bIsPrevBan || mgr.bIsNextBan : mgr.isPrevBan || mgr.isNextBan;
	}

	/// <summary> Stops the dog while ParkUnit waits for a page of neighbours. </summary>
	public void ForbidGo()
	{
		DogStop();
		isStopMouse = true;
		NoticeUi.iNote(LocalLang.Park.reqNb);
	}

	#region units

	/// <summary>
	/// Puts the neighbour strip on the side the dog is on and swaps the strips once the dog is past
	/// half a strip, as Friend.StartDrag does with its cell groups.
	/// </summary>
	void UpdUnit()
	{
		while (true) {
			float dx = Tool.CompX(DogMgr.i.iDog) - Tool.CompX(currUnit);
			if (dx > 0) {
				Tool.CompLocalX(nbUnit, Tool.CompLocalX(currUnit) + unitH);
				if (nbUnit.TryUpd(NbType.Prev)) {
					Tool.ActComp(true, nbUnit.gameObject);
					nbUnit.UpdRoom(currUnit.minId - 1);
				}
				if (dx > halfH) {
					SwapUnit(NbType.Next);
					continue;
				}
			} else {
				Tool.CompLocalX(nbUnit, Tool.CompLocalX(currUnit) - unitH);
				if (nbUnit.TryUpd(NbType.Next)) {
					Tool.ActComp(true, nbUnit.gameObject);
					nbUnit.UpdRoom(currUnit.maxId + 1);
				}
				if (dx < -halfH) {
					SwapUnit(NbType.Prev);
					continue;
				}
			}
			break;
		}
	}

	void SwapUnit(NbType type)
	{
		ParkUnit temp = currUnit;
		currUnit = nbUnit;
		nbUnit = temp;
		currUnit.UpdType(NbType.Curr);
		nbUnit.UpdType(type);
		if (loc == Locale.Buty) {
			bInitRoomId = currUnit.minId;
		} else {
			initRoomId = currUnit.minId;
		}
	}

	/// <summary> The dog may not walk into a strip that holds nobody. </summary>
	bool IsEnd(NbType dir)
	{
		if (nbUnit.type != dir) return false;
		foreach (User u in nbUnit.users) {
			if (u != null) return false;
		}
		float dx = Tool.CompX(DogMgr.i.iDog) - Tool.CompX(currUnit);
		return dir == NbType.Prev ? dx > halfH - 20 : dx < 20 - halfH;
	}

	#endregion

	#region dog

	void DogStop()
	{
		if (null != DogMgr.i.iDogScript) DogMgr.i.iDogScript.ParkStand();
		dogDir = NbType.None;
		dogSpeed = 0f;
		mousePer = 0f;
	}

	void UpdDogDelta()
	{
		if (IsEnd(dogDir)) {
			DogStop();
			NoticeUi.iNote(LocalLang.Park.end);
			return;
		}
		Tool.CompDeltaX(DogMgr.i.iDog, Time.deltaTime * dogSpeed);
		UpdDogSpeed();
	}

	void UpdDogSpeed()
	{
		// The camera keeps the dog in the middle, so the finger's offset from the middle sets the speed.
		dogSpeed = 2 * mousePer * dogMaxSpeed;
		if (dogSpeed > 0) {
			dogDir = NbType.Prev;
			dogSpeed = Mathf.Clamp(dogSpeed, dogMinSpeed, dogMaxSpeed);
			DogMgr.i.iDog.eulerAngles = 90 * Vector3.up;
		} else {
			dogDir = NbType.Next;
			dogSpeed = Mathf.Clamp(dogSpeed, -dogMaxSpeed, -dogMinSpeed);
			DogMgr.i.iDog.eulerAngles = -90 * Vector3.up;
		}
		if (null != DogMgr.i.iDogScript) {
			DogMgr.i.iDogScript.ParkGo((Mathf.Abs(dogSpeed) - dogMinSpeed) / dogSpeedLen);
		}
	}

	void DogGo(Vector3 posi)
	{
		if (isStopMouse || tarBox != null) return;
		mousePer = 0.5f - Tool.PerScrnH(posi.x);
		UpdDogSpeed();
	}

	#endregion

	#region box

	/// <summary> The dog walks to a treasure box and opens it with "chest" 1 {u,i}. </summary>
	public void SeekBox(Transform box)
	{
		if (isOpenBox) return;
		isOpenBox = true;
		isBoxSent = false;
		tarBox = box;
		DogStop();
	}

	void UpdBox()
	{
		if (isBoxSent) return;
		float dx = Tool.CompX(tarBox) - Tool.CompX(DogMgr.i.iDog);
		if (Mathf.Abs(dx) < 10f) {
			DogStop();
			isBoxSent = true;
			UnitRoom room = tarBox.parent.GetComponent<UnitRoom>();
			GameUtils.SendMsg("chest", "1", "u", room.userId, "i", tarBox.name);
			return;
		}
		float speed = dx > 0 ? dogBoxSpeed : -dogBoxSpeed;
		DogMgr.i.iDog.eulerAngles = (dx > 0 ? 90 : -90) * Vector3.up;
		Tool.CompDeltaX(DogMgr.i.iDog, Time.deltaTime * speed);
		if (null != DogMgr.i.iDogScript) DogMgr.i.iDogScript.ParkGo(0.5f);
	}

	public void DelBox()
	{
		CancelInvoke("DelBox");
		if (tarBox != null) {
			Transform room = tarBox.parent;
			User u = loc == Locale.Park ? ParkMgr.i.GetNbByNum(room.name) : null;
			if (u != null) u.isBox = false;
			BoxDad.i.GcBox(room.name);
		}
		tarBox = null;
		isOpenBox = false;
		isBoxSent = false;
	}

	#endregion

	#region style

	void Dress()
	{
		if (Constants.isFest) {
			road.renderer.sharedMaterial.mainTexture = Store.i.GetFestTt("park/road");
			ground.renderer.sharedMaterial.mainTexture = Store.i.GetFestTt("park/ground");
		} else if (Global.i.isDay) {
			road.renderer.sharedMaterial.mainTexture = roadTt;
			ground.renderer.sharedMaterial.mainTexture = groundTt;
		} else {
			road.renderer.sharedMaterial.mainTexture = roadTtN;
			ground.renderer.sharedMaterial.mainTexture = groundTtN;
		}
		if (loc == Locale.Park) {
			currUnit.DressShared();
			currUnit.DressSpecial();
			nbUnit.DressSpecial();
		}
	}

	#endregion

	#region mouse

	public override void MouseDown(Transform tf, Vector3 posi)
	{
		if (NbInfo.i.dog != null) NbInfo.i.Unact();
		if (tf.gameObject.layer == Constants.LAYER_DRAG) {
			DogGo(posi);
		} else if (tf.gameObject.layer == Constants.LAYER_TEMP1) {
			currUnit.SwitchLamp(tf);
		}
	}

	public override void MouseMove(Transform tf, Vector3 posi)
	{
		if (tf.gameObject.layer == Constants.LAYER_DRAG) DogGo(posi);
	}

	public override void MouseUp(Transform tf, Vector3 posi)
	{
		if (tf.gameObject.layer == Constants.LAYER_DRAG) {
			DogStop();
		} else if (tf.gameObject.layer == Constants.LAYER_ITEM) {
			NbInfo.i.Toggle(tf, true);
		}
	}

	#endregion

	#region passer

	void UpdPasser()
	{
		LinkedListNode<ParkDog> itr = passers.First;
		while (null != itr) {
			ParkDog model = itr.Value;
			itr = itr.Next;
			model.Update();
		}
	}

	void RdmPasser()
	{
		if (loc != Locale.Park || ParkMgr.i.passers.Count == 0 || Tool.IsRdm(0.5f)) return;
		string uId = ParkMgr.i.passers.Dequeue();
		if (uId == DataFactory.MyUserId) return;
		ParkMgr.i.VisitData(uId, BldPasser, null);
	}

	public void BldPasser(string uId, object param)
	{
		if (null == this) return;
		GameData gameData = DataFactory.GetData<UserData>(uId).mainDogData;
		if (DogMgr.i.HasDog(gameData.key)) return;
		passers.AddLast(new ParkDog(gameData));
	}

	#endregion

	public void Leave()
	{
		GC();
	}

	public void GC()
	{
		foreach (ParkDog model in passers) model.Gc();
		passers.Clear();
		NbInfo.i.Unact();
		NbInfo.i.dog = null;
		currUnit.Gc();
		nbUnit.Gc();
		Friend.Unact();
		if (ParkUi.i != null) Tool.Destroy(ParkUi.i.gameObject);
		Tool.Destroy(gameObject);
		Tool.MemoryUpDeep();
		isEnter = false;
		loc = Locale.None;
		isLoadLv = false;
	}
}
