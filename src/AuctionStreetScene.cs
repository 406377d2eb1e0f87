/*
 * Runs the auction street scene. On start it dresses the road and ground, places the player's dog,
 * starts the zone and street managers and loads the street UI. It then turns drags into dog
 * movement along the street and taps into lamp, item and store actions. While dragging, the dog's
 * speed and facing come from the gap between the touch position and the dog's progress, and
 * releasing stops it. Passer-by dogs are taken from ParkMgr's queue at timed, random moments and
 * updated every frame. LoadStreet and GC bracket a visit through the static isLoadLv and loc,
 * which must be reset before another load goes through.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AuctionStreetScene : MouseGo
{

    public	const	float		F_SCR_LEFT	= 0.4f;
    public	const	float		F_SCR_RIGHT = 0.7f;

    private float fVelocity;
    /// <summary>
    /// Setting the velocity also sets the heading: zero or negative counts as heading right.
    /// </summary>
    public float FVelocity
    {
        get { return fVelocity; }
        set
        {
            fVelocity = value;
            IsHeadingRight = (fVelocity <= 0) ? true : false;
        }
    }

    [HideInInspector]
    public bool IsHeadingRight = true;

    [HideInInspector]
    public bool CanHeadRight = true;

    [HideInInspector]
    public bool CanHeadLeft = true;

    private bool m_bIsMoving;

    public bool IsMoving
    {
        get { return m_bIsMoving; }
        set { m_bIsMoving = value; }
    }

    public	ZoneUnit	m_ZoneUnit;
    /// <summary>
    /// True from a started load until GC. Together with loc, it decides whether LoadStreet loads
    /// directly or defers.
    /// </summary>
    static bool isLoadLv;
    public static Locale loc;
    public	Transform	cam;
    public	ZoneItem	unitItem1, unitItem2;
    public	Transform	road, ground;
    public	Texture2D	groundTt, groundTtN, roadTt, roadTtN;
    public	float		halfH;
    public float unitH;
    public	NbType		dogDir;
    public	float		dogStdPer, dogEdgePer;
    public float dogPer;
    public bool isPrevEnd, isNextEnd;
    public bool bIsPrevEnd;
    public bool bIsNextEnd;
    public	bool	isStopMouse;
    public float dogSpeed, dogMaxSpeed, dogMinSpeed;
    public float dogSpeedLen, dogBoxSpeed;
    public float mousePer;
    public	Transform	tarBox;
    public	bool	isOpenBox;
    public LinkedList<ParkDog> passers;
    public float prevPsrTime;
    public bool isUpdDog;
    public Texture2D m_dftHouseTt;
    private static AuctionStreetScene _ins;

    public static AuctionStreetScene i
    {
        get { return _ins; }
    }

    void Awake()
    {
        transform.parent = Global.i.transform;

        _ins = this;
    }
    void Start()
    {
        unitH = 342f;	// 个人家园／盆栽街：208，拍卖街：277，盆栽街闹钟：288，个人家园：300，个人家园桌子：313，拍卖街闹钟：317，拍卖街桌子：342
        dogEdgePer = 0.3f;
        dogMaxSpeed = 180;
        // With dogMaxSpeed 180, this gives a minimum of 54, a box speed of 90 and a range of 126,
        // which is used to normalise the walk animation speed.
        dogMinSpeed = 0.3f * dogMaxSpeed;
        dogBoxSpeed = 0.5f * dogMaxSpeed;
        dogSpeedLen = dogMaxSpeed - dogMinSpeed;
        passers = new LinkedList<ParkDog>();
        prevPsrTime = Time.time;
        Dress();
        Global.i.actCamera = cam;
        SoundManager.Instance.PlayMusic();
        Global.i.UnactUi();
        IconViewMng.i.OnPark();
        UserUi.i.OnAuction();
        if (null == DogMgr.i.iDog)
        {
            // When no player dog exists, one is built from the current dog data and placed at the
            // scene's height.
            Transform iDog = DogMgr.i.BldIDog(DataFactory.GetData<GameData>(DogMgr.myNowActName));
            Vector3 pos = iDog.position;
            pos.y = transform.position.y;						// 狗在公园地板之上
            iDog.position = pos;
        }
        if (null != m_ZoneUnit)
        {
            m_ZoneUnit.SetStart(AuctionStreetMgr.i.m_nCurrIndx);
        }

        // The dog starts at the scene origin facing left: dir -1 gives a y rotation of -90.
        InitDog(DogMgr.i.iDog, -1);
        DogMgr.i.ScaleIDog();
        if (null != DogMgr.i.iDogScript) { DogMgr.i.iDogScript.ParkStand(); }
        FixUi.i.OnStreetAuction();

        AuctionStreetMgr.i.EnterAuctionStreet();
        Native.i.LoadLv("AuctionStreetUI");

        if (BaseData.isSnowing)
        {
            CreatSnow();
        }
    }

    public void SetStart(int nStartPlate)
    {
        // If the zone unit is not assigned yet, the call retries once per second until it is.
        if (null == m_ZoneUnit)
        {
            StartCoroutine(WaitAndSetStart(1f, nStartPlate));
        }
        else
        {
            m_ZoneUnit.SetStart(nStartPlate);
        }
    }

    private IEnumerator WaitAndSetStart(float fWaitTime, int nStartPlate)
    {
        yield return new WaitForSeconds(fWaitTime);
        SetStart(nStartPlate);
    }

    public void WaitDarkDisAfterSeconds(float fWaiteTime)
    {
        StartCoroutine(WaitForSecondsDisDark(fWaiteTime));
    }

    IEnumerator WaitForSecondsDisDark(float fWaitTime)
    {
        yield return new WaitForSeconds(fWaitTime);

        NewDarkUI.i.isAct = false;
    }

    /// <summary>
    /// 主角狗出现在开始位置
    /// </summary>
    public void InitDog(Transform dog, int dir) // dir -1 = Left, 1 = Right
    {
        dog.position = transform.position;
        dog.eulerAngles = dir * 90 * Vector3.up;
    }

    public void EnterAutionStreet()
    {

    }

    public void ExitAuctionStreet()
    {
        Destroy(this);
    }

    public static void LoadStreet(object param)
    {
        // The param is a boxed int holding a Locale value.
        Locale locale = (Locale)((int)param);
        // While a street is already loaded, the same locale is ignored. A different locale is
        // handed to House, which calls LoadStreet again with it through Enter after 2 seconds.
        if (isLoadLv)
        {
            if (locale == loc) { return; }
            NewDarkUI.i.isAct = false;
            House.i.BridgeCall = LoadStreet;
            House.i.bridgeParam = locale;
            House.i.Invoke("Enter", 2f);
            return;
        }
        // A house transition in progress, or a ban on leaving, blocks the call. Otherwise the
        // statics are marked as loaded and the street level is requested.
        if (House.i.isCaming || Global.i.IsForbidOut()) { return; }
        isLoadLv = true;
        DataFactory.VisitUserId = string.Empty;
        Global.i.IsMyRoom = true;
        loc = locale;
        NewDarkUI.i.isAct = false;
        Native.i.LoadLv("AuctionStreet");
    }
    void Update()
    {
        UpdPasser();
        // A new passer is tried every Constants.passerRdmTime seconds.
        if (Time.time - prevPsrTime > Constants.passerRdmTime) {
            prevPsrTime = Time.time;
            RdmPasser();
        }
    }
    void UpdDogGo()
    {
        isUpdDog = false;
        if (dogDir == NbType.Prev) {
            UpdDogDelta();
        }
    }

    #region MouseIn
    void DogStop()
    {
        if (null != DogMgr.i.iDogScript) { DogMgr.i.iDogScript.ParkStand(); }
        isStopMouse = false;
        dogDir = NbType.None;
        dogSpeed = 0f;
        mousePer = 0f;
    }
    void UpdDogDelta()
    {
        // Dog progress is the x delta from Tool.CompDeltaX divided by unitH; the speed is then
        // recomputed from it.
        dogPer = Tool.CompDeltaX(DogMgr.i.iDog, Time.deltaTime * dogSpeed) / unitH;
        UpdDogSpeed();
        isUpdDog = true;
    }
    void UpdDogSpeed()
    {
        // Speed is proportional to the gap between touch and dog progress. Example: mousePer 0.3
        // and dogPer 0.1 give 2*0.2*180 = 72, which is positive, so the dog heads Prev and turns
        // to 90 degrees. If dogPer is below dogStdPer the speed halves to 36, then the clamp to
        // 54..180 raises it to 54. A negative gap mirrors this with a clamp to -180..-54 and a -90
        // degree turn.
        dogSpeed = 2 * (mousePer - dogPer) * dogMaxSpeed;
        if (dogSpeed > 0) {
            dogDir = NbType.Prev;
            if (dogPer < dogStdPer) { dogSpeed *= 0.5f; }
            dogSpeed = Mathf.Clamp(dogSpeed, dogMinSpeed, dogMaxSpeed);
            DogMgr.i.iDog.eulerAngles = 90 * Vector3.up;
        }
        else {
            dogDir = NbType.Next;
            if (dogPer > dogStdPer) { dogSpeed *= 0.5f; }
            dogSpeed = Mathf.Clamp(dogSpeed, -dogMaxSpeed, -dogMinSpeed);
            DogMgr.i.iDog.eulerAngles = -90 * Vector3.up;
        }
        DogGoFreq(DogMgr.i.iDogScript, dogSpeed);
    }
    public void DogGoFreq(BaseDogScript model, float speed)
    {
        if (null != model)
        {
            // Maps the speed's magnitude into 0..1 for the walk animation: 72 gives (72-54)/126 ≈
            // 0.14, and the maximum 180 gives 1.
            speed = Mathf.Abs(speed) - dogMinSpeed;
            model.ParkGo(speed / dogSpeedLen);
        }
    }
    #endregion

    #region Style
    void Dress()
    {
        // Festival textures take precedence over day or night ones. Shared materials are changed,
        // so every renderer using them is affected.
        if (Constants.isFest)
        {
            road.renderer.sharedMaterial.mainTexture = Store.i.GetFestTt("park/road");
            ground.renderer.sharedMaterial.mainTexture = Store.i.GetFestTt("park/ground");
        }
        else if (Global.i.isDay)
        {
            road.renderer.sharedMaterial.mainTexture = roadTt;
            ground.renderer.sharedMaterial.mainTexture = groundTt;
        }
        else
        {
            road.renderer.sharedMaterial.mainTexture = roadTtN;
            ground.renderer.sharedMaterial.mainTexture = groundTtN;
        }
        unitItem1.DressShared();
        unitItem2.DressShared();
    }
    #endregion

    #region Override
    void DogGo(Vector3 posi)
    {
        if (isStopMouse) { return; }
        // The touch's screen fraction from Tool.PerScrnH is subtracted from 0.5 to give the target
        // progress.
        mousePer = 0.5f - Tool.PerScrnH(posi.x);
        UpdDogSpeed();
    }
    public override void MouseDown(Transform tf, Vector3 posi)
    {
        if (NbInfo.i.dog != null) { NbInfo.i.Unact(); }
        if (tf.gameObject.layer == Constants.LAYER_DRAG) {
            // Velocity is the touch's offset from screen centre as a fraction of width. With width
            // 1000 and x 800, (500-800)/1000 = -0.3, so the dog is heading right. Screen.width/2
            // is integer division.
            FVelocity = (Screen.width / 2 - posi.x) / Screen.width;
            IsMoving = true;
            DogGo(posi);
        }
        else if (tf.gameObject.layer == Constants.LAYER_TEMP1)
        {
            // Taps on this layer toggle the lamp of the parent zone item.
            tf.parent.GetComponent<ZoneItem>().SwitchLamp(tf);
        }
    }
    public override void MouseMove(Transform tf, Vector3 posi)
    {
        if (tf.gameObject.layer == Constants.LAYER_DRAG) {
            FVelocity = (Screen.width / 2 - posi.x) / Screen.width;
            IsMoving = true;
            if (isStopMouse) { return; }
            DogGo(posi);
        }
    }
    public override void MouseUp(Transform tf, Vector3 posi)
    {
        if (tf.gameObject.layer == Constants.LAYER_DRAG) {
            FVelocity = 0;
            IsMoving = false;
            // Releasing a drag stops the dog and resets its direction, speed and target.
            DogStop();
        }else if (tf.gameObject.layer == Constants.LAYER_ITEM)
        {
            NbInfo.i.Toggle(tf, true);
        }
        else if (tf.gameObject.layer == Constants.LAYER_BLOCK)
        {
            // The tapped store's screen x is passed to OnPoint. Tapping the current store while
            // its info is shown hides the info instead. If the info UI does not exist, tapping the
            // current store does nothing.
            Vector3 temp = Global.i.actBaseCam.camera.WorldToScreenPoint(tf.position);

            ZoneItem zItem = tf.gameObject.GetComponent<ZoneItem>();

            if (null != zItem)
            {
                if (zItem.m_nIdx == AuctionStreetMgr.i.m_nCurrIndx)
                {
                    if (null != AuctionHomeInfoUI.i)
                    {
                        if (AuctionHomeInfoUI.i.bIsShowing)
                        {
                            AuctionHomeInfoUI.i.HideAllInfo();
                        }
                        else
                        {
                            zItem.OnPoint(temp.x);
                        }
                    }
                }
                else
                {
                    zItem.OnPoint(temp.x);
                }
            }
        }
    }
    #endregion

    #region Passer
    void UpdPasser()
    {
        LinkedListNode<ParkDog> itr = passers.First;
        while (null != itr)
        {
            ParkDog model = itr.Value;
            // The next node is taken before Update runs, so the walk continues even if that update
            // removes the current node.
            itr = itr.Next;
            model.Update();
        }
    }
    void RdmPasser()
    {
        // Nothing happens when the queue is empty or Tool.IsRdm(0.5f) returns true. A dequeued id
        // is consumed even when it is the player's own or when NActivity.i is present.
        if (ParkMgr.i.passers.Count == 0 || Tool.IsRdm(0.5f)) { return; }
        string uId = ParkMgr.i.passers.Dequeue();
        if (uId == DataFactory.MyUserId) { return; }
        if (null == NActivity.i)
        {
            ParkMgr.i.VisitData(uId, BldPasser, null);
        }
    }
    public void BldPasser(string uId, object param) {
        // Unity's null check on a destroyed component stops a data callback that arrives after the
        // scene is gone. A dog that is already present is not added twice.
        if (null == this) { return; }
        GameData gameData = DataFactory.GetData<UserData>(uId).mainDogData;
        if (DogMgr.i.HasDog(gameData.key)) { return; }
        ParkDog dogModel = new ParkDog(gameData);
        passers.AddLast(dogModel);
    }
	#endregion	Passer

    // 更新区域信息
    public void UpdateZone()
    {
        if (null == m_ZoneUnit)
        {
            // Uses the same one-second retry as SetStart until the zone unit exists.
            StartCoroutine(WaitAndUpdateZone(1f));
        }
        else
        {
            m_ZoneUnit.SetInfoHouse1();
            m_ZoneUnit.SetInfoHouse2();
        }
    }

    private IEnumerator WaitAndUpdateZone(float fWaitTime)
    {
        yield return new WaitForSeconds(fWaitTime);
        UpdateZone();
    }

    public void Leave()
    {
        GC();
    }
    public void GC()
    {
        // Passers are released first, then the manager is cleared and the object destroyed. CommGc
        // resets the statics so the next LoadStreet call loads again.
        foreach (ParkDog model in passers) { model.Gc(); }
        NbInfo.i.dog = null;
        AuctionStreetMgr.i.GC();
        Tool.Destroy(gameObject);
        Tool.MemoryUpDeep();
        CommGc();
    }
    static void CommGc()
    {
        loc = Locale.None;
        isLoadLv = false;
    }

    public void CreatSnow()
    {
        GameObject goSnowPrefab1 = Store.i.GetGo("other/Snow_NoSplash_Street");
        if (null != goSnowPrefab1)
        {
            // The prefab's local position, scale and rotation are saved before reparenting and
            // restored afterwards, because assigning transform.parent keeps the world placement
            // and would otherwise change these local values.
            Vector3 v3Pos = goSnowPrefab1.transform.localPosition;
            Vector3 v3Scale = goSnowPrefab1.transform.localScale;
            Vector3 v3Rotate = goSnowPrefab1.transform.localEulerAngles;

            goSnowPrefab1.transform.parent = unitItem1.transform;
            goSnowPrefab1.transform.localPosition = v3Pos;
            goSnowPrefab1.transform.localScale = v3Scale;
            goSnowPrefab1.transform.localEulerAngles = v3Rotate;
        }

        GameObject goSnowPrefab2 = Store.i.GetGo("other/Snow_NoSplash_Street");
        if (null != goSnowPrefab2)
        {
            Vector3 v3Pos = goSnowPrefab2.transform.localPosition;
            Vector3 v3Scale = goSnowPrefab2.transform.localScale;
            Vector3 v3Rotate = goSnowPrefab2.transform.localEulerAngles;

            goSnowPrefab2.transform.parent = unitItem2.transform;
            goSnowPrefab2.transform.localPosition = v3Pos;
            goSnowPrefab2.transform.localScale = v3Scale;
            goSnowPrefab2.transform.localEulerAngles = v3Rotate;
        }
    }
}
