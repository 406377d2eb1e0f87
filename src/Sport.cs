using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The sport outing, scene "Sport": SportOutUi picks a practice race, a match or a bet with three
/// racers; the racers run a straight track of SportMgr.trackLen along +x in lanes, over props laid
/// by SportMgr, while two SportUnit segments leapfrog ahead of the leader. When all have finished
/// the result opens in SportOutUi.
/// </summary>
public class Sport : MonoBehaviour
{
	const float READY_TIME = 3f;
	const float LANE_W = 40f;

	public static Sport i;
	static bool isLoadLv;

	public static bool iIsRun {
		get { return i != null && i.isRun; }
	}

	public Transform cam;
	public SportUnit unit1, unit2;
	public float unitH = 1000f;
	public List<Texture2D> viewerTts;
	public Texture2D blueTt, blueTtD, purpleTt, purpleTtD;

	public SportMode mode;
	public bool isOver;
	public bool isRun;
	/// <summary> The player's card in the practice and match rosters. </summary>
	public int iIdx;
	/// <summary> The player's dog, or in a bet the dog bet on, and its place. </summary>
	public SportDog iDog;
	public int iRank;
	public SportDog[] dRanks;
	public SportUnit currUnit;

	SportDog[] dogs;
	int dogCnt;
	int rankCnt;
	SportState state;
	float stateTime;

	public static void Act()
	{
		if (i != null) {
			Global.i.actCamera = i.cam;
			return;
		}
		if (isLoadLv || House.i.isCaming || Global.i.IsForbidOut()) return;
		isLoadLv = true;
		DataFactory.VisitUserId = string.Empty;
		Global.i.IsMyRoom = true;
		Native.i.LoadLv("Sport");
	}

	public static void iDress()
	{
		if (i == null) return;
		i.Dress();
	}

	public static void LogoutGC()
	{
		isLoadLv = false;
		SportOutUi.Init();
	}

	void Awake()
	{
		transform.parent = Global.i.transform;
		i = this;
	}

	void Start()
	{
		Global.i.actCamera = cam;
		SoundManager.Instance.PlayMusic();
		Global.i.UnactUi();
		UserUi.i.OnSport();
		FixUi.i.OnSport();
		Dress();
		SportMgr.i.InitRace();
		InitUnit();
		StartCoroutine(ActOut());
	}

	/// <summary> The menu opens once SportOutUi has built itself. </summary>
	IEnumerator ActOut()
	{
		yield return null;
		SportOutUi.i.isAct = true;
	}

	void InitUnit()
	{
		Tool.CompLocalX(unit1, 0);
		unit1.Init();
		currUnit = unit1;
		NextUnit(unit2);
	}

	/// <summary> Puts a unit on the segment after the current one and fills it. </summary>
	void NextUnit(SportUnit unit)
	{
		Tool.CompLocalX(unit, currUnit.updCnt * unitH);
		unit.Upd();
		currUnit = unit;
	}

	public PropGroup BldPropGroup(string name, SportUnit unit, float h)
	{
		GameObject go = Store.i.GetGo("sport/" + name, unit);
		go.transform.localPosition = new Vector3(h, 0, 0);
		PropGroup group = go.GetComponent<PropGroup>();
		return group != null ? group : go.AddComponent<PropGroup>();
	}

	void Dress()
	{
		unit1.Dress();
		unit2.Dress();
	}

	#region race

	/// <summary> Builds a racer once its data is in; param is {User, card index}. </summary>
	public void InitDog(string uId, object param)
	{
		if (null == this) return;
		object[] objs = param as object[];
		User u = objs[0] as User;
		int idx = (int)objs[1];
		if (dogs == null) {
			dogs = new SportDog[SportOutUi.uCnt];
			dogCnt = 0;
		}
		GameData gd = uId == DataFactory.MyUserId
			? DataFactory.GetData<GameData>(DogMgr.myNowActName)
			: DataFactory.GetData<UserData>(uId).mainDogData;
		BaseDogScript model = DogMgr.i.BldDog(gd);
		model.transform.position = transform.position + new Vector3(0, 0, (idx - 1) * LANE_W);
		model.transform.eulerAngles = 90 * Vector3.up;
		dogs[idx] = new SportDog(u, model);
		dogCnt++;
		if (dogCnt == dogs.Length) Ready();
	}

	void Ready()
	{
		SportMgr.i.InitRace();
		InitUnit();
		isRun = true;
		isOver = false;
		rankCnt = 0;
		dRanks = new SportDog[dogs.Length];
		iDog = mode == SportMode.Bet ? FindDog(SportOutUi.i.slct.name) : dogs[iIdx];
		SetState(SportState.Ready);
		SportInUi.i.isAct = true;
	}

	SportDog FindDog(string sId)
	{
		foreach (SportDog dog in dogs) {
			if (dog.u.sId == sId) return dog;
		}
		return null;
	}

	void SetState(SportState st)
	{
		state = st;
		stateTime = Time.time;
	}

	void Update()
	{
		switch (state) {
			case SportState.Ready:
				float left = READY_TIME - (Time.time - stateTime);
				SportInUi.i.SetTxt(Mathf.CeilToInt(left).ToString());
				if (left <= 0) {
					SetState(SportState.Go);
					SoundManager.Instance.PlaySound("gun", false);
					foreach (SportDog dog in dogs) dog.Go();
				}
				break;
			case SportState.Go:
				UpdRace();
				break;
		}
	}

	void UpdRace()
	{
		float lead = 0;
		foreach (SportDog dog in dogs) {
			if (!dog.IsEndOver()) {
				dog.Update(Time.time - stateTime);
				if (dog.IsEndOver()) dRanks[rankCnt++] = dog;
			}
			lead = Mathf.Max(lead, dog.dist);
		}
		Tool.CompX(cam, Tool.CompX(this) + lead);
		// The unit behind moves ahead once the leader runs into the current unit.
		if (lead > Tool.CompLocalX(currUnit) && currUnit.updCnt * unitH < SportMgr.i.trackLen + unitH) {
			NextUnit(currUnit == unit1 ? unit2 : unit1);
		}
		SportInUi.i.SetTxt((rankCnt + 1) + "/" + dogs.Length);
		if (rankCnt == dogs.Length) Over();
	}

	void Over()
	{
		SetState(SportState.Over);
		isRun = false;
		isOver = true;
		iRank = System.Array.IndexOf(dRanks, iDog);
		SportInUi.i.isAct = false;
		SportOutUi.i.isAct = true;
	}

	/// <summary> Clears the finished race once its result is closed. </summary>
	public void OverGc()
	{
		if (dogs != null) {
			foreach (SportDog dog in dogs) {
				if (dog != null) dog.Gc();
			}
		}
		dogs = null;
		dogCnt = 0;
		iDog = null;
		isOver = false;
		isRun = false;
		SetState(SportState.None);
		Tool.CompX(cam, Tool.CompX(this));
		SportMgr.i.InitRace();
		InitUnit();
	}

	#endregion

	public void Leave()
	{
		OverGc();
		SportInUi.i.isAct = false;
		Friend.Unact();
		if (SportOutUi.i != null) Tool.Destroy(SportOutUi.i.gameObject);
		if (SportInUi.i != null) Tool.Destroy(SportInUi.i.gameObject);
		Tool.Destroy(gameObject);
		Tool.MemoryUpDeep();
		isLoadLv = false;
	}
}
