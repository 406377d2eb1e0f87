/*
 * Builds the auction house level, using a static loader that guards against loading twice. Start
 * sets up the camera, music and UI, lays out one grid cell per store space, then asks the server
 * for slot data. Fresh and FreshItem copy the manager's per-index records into the ShowItemInHouse
 * cells. Update shows the info of whichever cell is centred, either after a refresh or while the
 * camera is dragged. LeaveHouse destroys the scene and resets the static guard.
 */
using UnityEngine;

public class AuctionHouseScene : MonoBehaviour
{
    public Transform cam;
    public UISprite sprBg;

    /// <summary>
    /// Set when a load starts and reset only by CommGc in LeaveHouse.
    /// </summary>
    static bool isLoadLv = false;

    public static Locale loc;
    public UIDraggableCamera draggableCamera;
    public UIGrid grid;

    public GameObject goItemPrefab;
    public AuctionHouseShowInfo showInfo;

    private bool toShowInfo;
    AuctionStoreData curStoreData;

    static AuctionHouseScene _ins;
    public static AuctionHouseScene i { get { return _ins; } }
    public static void LoadAuctionHouse(object param)
    {
        // param must be a boxed int, or the cast throws.
        Locale id = (Locale)(int)param;

        // While a house is loaded, a request for the same locale is ignored, and any other locale
        // only sets NewDarkUI.i.isAct to false without loading.
        if (isLoadLv)
        {
            if (id == loc) return;

            NewDarkUI.i.isAct = false;
            return;
        }
        if (AuctionHouseMgr.i.m_CurrentStoredata == null)
        {
            Debug.LogError("=========================================拍卖行房间为空");
            return;
        }

        isLoadLv = true;
        Global.i.IsMyRoom = true;
        loc = id;
        NewDarkUI.i.isAct = true;
        Native.i.LoadLv("AuctionHouse");
    }

    private void Awake()
    {
        this.transform.parent = Global.i.transform;
        _ins = this;
        GameUtils.SetActive(false, showInfo.gameObject);
    }

    void Start()
    {
        Global.i.actCamera = cam;

        SoundManager.Instance.PlayMusic();

        Global.i.UnactUi();
        IconViewMng.i.OnPark();
        UserUi.i.OnAuction();

        Native.i.LoadLv("AuctionHouseUI");

        NewDarkUI.i.isAct = true;

        House.i.actScope = House.i.roomScope;
        // Captured before Init, which reads its space count.
        curStoreData = AuctionHouseMgr.i.m_CurrentStoredata;
        Init();
    }

    private void Init()
    {
        AuctionHouseMgr.i.EnterAuctionHouse();

        // Example: nSpace 10 and cellWidth 200 give a width of 2000, a background 3024 wide, the
        // camera at x -488 and the grid at x -808.
        float width = curStoreData.auctionStd.nSpace * grid.cellWidth;
        sprBg.transform.localScale = new Vector3(width + 1024, grid.cellHeight, 1.0f);
        sprBg.MakePixelPerfect();

        // The collider matches the background's scaled size.
        BoxCollider collider = sprBg.gameObject.AddComponent<BoxCollider>();
        collider.size = new Vector3(sprBg.transform.localScale.x, sprBg.transform.localScale.y, 0);
        collider.center = new Vector3(0.0f, 0.0f, -0.75f);

        draggableCamera.transform.localPosition = new Vector3(512 - width / 2, 0.0f, 0.0f);

        grid.transform.localPosition = new Vector3(192 - width / 2, 0.0f, 0.0f);

        Debug.LogError("======================================= 当前应该有几个格子" + curStoreData.auctionStd.nSpace);
        for (int i = 0; i < curStoreData.auctionStd.nSpace; ++i)
        {
            GameObject obj = Instantiate(goItemPrefab)as GameObject;
            obj.name = i.ToString();
            obj.layer = grid.gameObject.layer;
            obj.transform.parent = grid.transform;
            obj.transform.localPosition = Vector3.zero;
            obj.transform.localScale = Vector3.one;
            obj.transform.localEulerAngles = Vector3.zero;
            // Each cell gets its index, which Fresh and FreshItem use as the key into the
            // manager's data.
            obj.GetComponent<ShowItemInHouse>().InitIndex(i);
        }
        grid.repositionNow = true;

        AuctionHouseLogic.SendGetAuctionHouseData(curStoreData, CallBackGet);
    }

    private void CallBackGet(object param)
    {
        Fresh();
        NewDarkUI.i.isAct = false;
    }


    public void Fresh()
    {
        // Child i shows manager entry i, or generated empty data when there is none.
        for (int i = 0; i < grid.transform.childCount; ++i)
        {
            Transform v = grid.transform.GetChild(i);
            ShowItemInHouse indata = v.GetComponent<ShowItemInHouse>();
            if (AuctionHouseMgr.i.m_auctionHouseItemData.ContainsKey(i))
            {
                indata.Fresh(AuctionHouseMgr.i.m_auctionHouseItemData[i]);
            }
            else
            {
                indata.Fresh(AuctionHouseItemData.GenEmptyData(i));
            }
        }

        // Makes the next Update pick the centred cell once.
        toShowInfo = true;
    }

    public void FreshItem(AuctionHouseItemData data, bool toShowInfo = true)
    {
        if (data == null)
        {
            Debug.LogError("=============================================== 数据为空FreshItem");
            return;
        }


        if (data.OverDue)
        {
            Debug.LogError("=============================================== 数据过期了");
        }

        // Indices outside the created cells are rejected before the data is cached.
        if (0 > data.index || data.index >= grid.transform.childCount)
        {
            Debug.LogError("=============================================== 不合法的data.index:" + data.index + ", grid.transform.childCount:" + grid.transform.childCount);
            return;
        }
        // 缓存当前数据
        AuctionHouseMgr.i.AddData(data);

        Transform v = grid.transform.GetChild(data.index);
        ShowItemInHouse indata = v.GetComponent<ShowItemInHouse>();
        indata.Fresh(data);

        // Passing false cancels a pending centred-cell update.
        this.toShowInfo = toShowInfo;
    }

    private void Exit()
    {

    }

    public void LeaveHouse()
    {
        AuctionHouseMgr.i.Exit();

        Destroy(gameObject);
        Tool.MemoryUpDeep();
        // CommGc clears the load guard and the locale so that LoadAuctionHouse can run again.
        CommGc();
    }

    static void CommGc()
    {
        loc = Locale.None;
        isLoadLv = false;
    }

    private void Update()
    {
        // Scans only after a refresh or while the camera is pressed, and only the first centred
        // cell shows its info. A refresh triggers a single scan.
        if (!toShowInfo && !draggableCamera.mPressed)
        {
            return;
        }

        for (int i = 0; i < grid.transform.childCount; ++i)
        {
            Transform v = grid.transform.GetChild(i);
            ShowItemInHouse indata = v.GetComponent<ShowItemInHouse>();
            if (indata.isInCenter())
            {
                indata.showInfo();
                break;
            }
        }

        if (toShowInfo)
        {
            toShowInfo = false;
        }
    }

    public void ShowItemInfo(AuctionHouseItemData data, Transform tfParent)
    {
        if (data == null)
        {
            return;
        }

        showInfo.Show(data, tfParent);
    }
}
