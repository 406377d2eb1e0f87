/*
 * Lazily created singleton that places bag items in the house scene, moving transforms only. Items
 * with a non-negative std.h get their own spawned GameObject, tracked by key in items and tfs and
 * laid out on one of three occupancy grids (floor, wall, yard) chosen by the item's sub. Items
 * with a negative std.h instead retexture a fixed per-floor scene transform held in oTfs and
 * oItems. The target fields (_tarItem, _tarTf) act as a shared cursor: SetTar picks the grid that
 * map, maxH and maxV refer to, and the placement, marking and search methods all act on that
 * target. Resources that Store has not cached are requested asynchronously, and the callbacks
 * re-run the same path with first set to false so they do not request again.
 */
using UnityEngine;
using System.Collections.Generic;

// Just transform change. No network service.
public class PaintMgr {
	/// <summary>
	/// Resource ids of the default textures that ResetWallFloor puts back on the wall and floor
	/// scene transforms.
	/// </summary>
	private const string DFT_WALL_ID = "40800001";
	private const string DFT_FLOOR_ID = "40900001";
	private const string DFT_FENCE_ID = "";
	
    // *** p
    private Dictionary<string, BagItem> items;
    private Dictionary<string, Transform> tfs;

    // out for floor
    private Dictionary<int, Dictionary<int, BagItem>> oItems;
    private Dictionary<int, Dictionary<int, Transform>> oTfs;
    /// <summary>
    /// Expired-item overlays keyed by transform name. GenItem sets that name to item.key, so
    /// DelExpire(item.key) finds the entry.
    /// </summary>
    private Dictionary<string, Transform> eTfs;
    private Dictionary<string, Mesh> eMeshs;

    /// <summary>
    /// Floor grids: fMap for floor 1 and fMap2 for floor 2, 29 columns (h) by 6 rows (v). A null
    /// cell is free, fixTf marks a blocked cell, and any other transform occupies it. PlaceItem
    /// turns a cell into world x = fEdgeH - h*fDelta - std.h*fHalfD; for example h=3 and std.h=2
    /// give 464 - 96 - 32 = 336.
    /// </summary>
    private Transform[,] fMap;
    private Transform[,] fMap2;
    private int fMaxH = 29;
    private int fMaxV = 6;
    private float fDelta = 32;
    private float fHalfD = 16;
    private float fEdgeH = 464;
    private float fEdgeV = -250;
    
    /// <summary>
    /// Grid used for DOOR and FENCE items. It has the floor grid's horizontal spacing but 11 rows
    /// and its own z origin.
    /// </summary>
    private Transform[,] yMap;
    private int yMaxH = 29;
    private int yMaxV = 11;
	private float yDelta = 32;
    private float yHalfD = 16;
    private float yEdgeH = 464;
    private float yEdgeV = -1500;
    
    /// <summary>
    /// Grid used for WALL and CURTAIN items: 70 by 8 cells of 13 units. Depth is fixed at wEdgeZ,
    /// and the row offset goes into y instead.
    /// </summary>
    private Transform[,] wMap;
    private int wMaxH = 70;
    private int wMaxV = 8;
    private float wDelta = 13;
    private float wHalfD = 6.5f;
    private float wEdgeH = 454;
    private float wEdgeV = 120;
    private float wEdgeZ = -282;
    
    /// <summary>
    /// The house door transform, used as a sentinel for blocked cells. It is never a target, so
    /// EnablePlace always sees these cells as occupied.
    /// </summary>
    private Transform fixTf;
    
    /// <summary>
    /// Grid chosen by SwitchMap for the current target, with its bounds. These are null and zero
    /// while no target is set.
    /// </summary>
    private Transform[,] map;
    private int maxH;
    private int maxV;
    
    // *** GC
   	public static void LogoutGC()
   	{
   		_i = null;
	}
	
    private static PaintMgr _i;
    /// <summary>
    /// Creates and initialises the instance on first use. Init needs House.i, so the House scene
    /// must be loaded before the first access.
    /// </summary>
    public static PaintMgr i {
        get {
            if (_i == null) {
                _i = new PaintMgr();
                _i.Init();
            }
            return _i;
        }
    }

    private PaintMgr()
    {
    }

    private void Init()
    {
        eTfs = new Dictionary<string, Transform>();
        eMeshs = new Dictionary<string, Mesh>();
        // *** p
        items = new Dictionary<string, BagItem>();
        tfs = new Dictionary<string, Transform>();

        oItems = new Dictionary<int, Dictionary<int, BagItem>>(5);
        oTfs = new Dictionary<int, Dictionary<int, Transform>>(oItems.Count);

        if (House.i == null) Debug.LogError("[PaintMgr.Init] House scene isn't loaded");

        // This must come before InitMap, which stamps this transform into the blocked cells.
        fixTf = House.i.door;
		InitMap();
		UpdateOTF();
    }

    /// <summary>
    /// Registers, for floors 1 and 2, the scene transform that each of six subs retextures. The
    /// message box and the fence use the same transform on both floors. Calling this again
    /// overwrites the existing entries.
    /// </summary>
    public void UpdateOTF() {
        SetOTf(Constants.CURTAIN, 1, House.i.m_firstCurtain);
        SetOTf(Constants.MSGBOX, 1, House.i.msgBox);
        SetOTf(Constants.WALL, 1, House.i.m_firstWall);
        SetOTf(Constants.FLOOR, 1, House.i.m_firstFloor);
        SetOTf(Constants.FENCE, 1, House.i.fence);
        SetOTf(Constants.MENLIAN, 1, House.i.m_firstMenlian);

        SetOTf(Constants.CURTAIN, 2, House.i.m_secondCurtain);
        SetOTf(Constants.MSGBOX, 2, House.i.msgBox);
        SetOTf(Constants.WALL, 2, House.i.m_secondWall);
        SetOTf(Constants.FLOOR, 2, House.i.m_secondFloor);
        SetOTf(Constants.FENCE, 2, House.i.fence);
        SetOTf(Constants.MENLIAN, 2, House.i.m_secondMenlian);
    }

    /// <summary>
    /// Allocates new, empty grids, which discards all occupancy, then stamps fixTf into fixed
    /// rectangles. Upper loop bounds are exclusive. Init and Gc() both call this.
    /// </summary>
    private void InitMap() {
		fMap = new Transform[fMaxH, fMaxV];
        fMap2 = new Transform[fMaxH, fMaxV];
        yMap = new Transform[yMaxH, yMaxV];
        wMap = new Transform[wMaxH, wMaxV];

        // Blocks floor cells h 11..12, v 0..2 on both floors.
        for (int i = 11; i < 13; i++) {
            for (int j = 0; j < 3; j++) {
                fMap[i, j] = fixTf;
                fMap2[i, j] = fixTf;
            }
        }

        // Blocks wall columns 26..30 and 35..51 from row 1 to the last row, plus column 32 rows
        // 2..4. Row 0 stays free in those columns.
        for (int i = 26; i < 31; i++) {
            for (int j = 1; j < wMaxV; j++) {
                wMap[i, j] = fixTf;
            }
        }

        for (int i = 32; i < 33; i++) {
            for (int j = 2; j < 5; j++) {
                wMap[i, j] = fixTf;
            }
        }

        for (int i = 35; i < 52; i++) {
            for (int j = 1; j < wMaxV; j++) {
                wMap[i, j] = fixTf;
            }
        }

        // Blocks yard cells h 14..17, v 2..3 and h 15..26, v 3..10.
        for (int i = 14; i < 18; i++) {
            for (int j = 2; j < 4; j++) {
                yMap[i, j] = fixTf;
            }
        }

        for (int i = 15; i < 27; i++) {
            for (int j = 3; j < 11; j++) {
                yMap[i, j] = fixTf;
            }
        }
    }

    // *** e start
    private bool HasData(string key)
    {
        return items.ContainsKey(key);
    }

    public bool HasTf(string key)
    {
        return tfs.ContainsKey(key);
    }

    /// <summary>
    /// Returns true only when the sub has an inner dictionary and that dictionary contains the
    /// floor.
    /// </summary>
    private bool HasOData(int sub, int floor)
    {
        bool b = oItems.ContainsKey(sub);
        if (b)
        {
            Dictionary<int, BagItem> d = oItems[sub];
            b = d.ContainsKey(floor);
        }
        return b;
    }

    public bool HasExpire(string key)
    {
        return eTfs.ContainsKey(key);
    }
	// *** e end
        
    // *** m start
    private Transform GetMap(int m, int n)
    {
        return map[m, n];
    }
    
    // *** m end

    // *** g start
	public BagItem GetData(string key)
	{
		return items.ContainsKey(key) ? items[key] : null;
	}
	
	/// <summary>
	/// Returns the first placed item, in dictionary enumeration order, whose sub matches and which
	/// is not one of notThis's values. Values are compared by reference and keys are ignored.
	/// Returns null when nothing matches.
	/// </summary>
	public BagItem GetDataBySub(int sub, Dictionary<string, BagItem> notThis) {
		foreach (BagItem b in items.Values) {
			if (b.sub != sub) {
				continue;
			}
			if (notThis == null || notThis.Count <= 0) {
				return b;
			}
			bool exist = false;
			foreach (BagItem ni in notThis.Values) {
				if (b == ni) {
					exist = true;
					break;
				}
			}
			if (!exist) {
				return b;
			}
		}
		return null;
	}

	public Transform GetTf(string key)
	{
        return HasTf(key) ? tfs[key] : null;
	}

    /// <summary>
    /// Indexes directly and throws KeyNotFoundException when the entry is missing, so callers check
    /// HasOData first.
    /// </summary>
    private BagItem GetOData(int sub, int floor)
    {
        return oItems[sub][floor];
    }

    private Transform GetOTf(int sub, int floor) {
        return (oTfs.ContainsKey(sub) && oTfs[sub] != null && oTfs[sub].ContainsKey(floor)) ? oTfs[sub][floor] : null;
    }
    
    private Mesh GetEMesh(string key)
    {
        return eMeshs[key];
    }

    /// <summary>
    /// When the key is not a spawned item, it is parsed as a sub number and looked up on the
    /// current floor. A non-numeric key makes int.Parse throw, and a missing entry makes GetOData
    /// throw.
    /// </summary>
    public BagItem GetAnyData(string key)
    {
        return HasData(key) ? GetData(key) : GetOData(int.Parse(key), House.i.m_nCurFloor);
    }
	// *** g end

    // *** s start
    private void SetMap(int m, int n, Transform tf)
    {
        map[m, n] = tf;
    }

    /// <summary>
    /// Overwrites any existing entry for the same key in both dictionaries.
    /// </summary>
    private void SetData(Transform tf, BagItem item)
    {
        tfs[item.key] = tf;
        items[item.key] = item;
    }

    /// <summary>
    /// Writes the floor into the item itself, so that DelItem can later find this entry through
    /// item.m_nFloor. An earlier item for the same sub and floor is replaced silently;
    /// unhighlighting it is left to UpdOther.
    /// </summary>
    private void SetOData(int sub, int floor, BagItem item)
    {
        item.m_nFloor = floor;
        if (!oItems.ContainsKey(sub) || oItems[sub] == null) {
            oItems[sub] = new Dictionary<int, BagItem>();
        }
        oItems[sub][floor] = item;
    }

    /// <summary>
    /// Creates the inner dictionary for a sub on first use.
    /// </summary>
    private void SetOTf(int sub, int floor, Transform tf) {
        Debug.Log("[PaintMgr.SetOTf] sub = " + sub + ", floor = " + floor + ", tf = " + tf.name);
        if (!oTfs.ContainsKey(sub) || oTfs[sub] == null) {
            oTfs[sub] = new Dictionary<int, Transform>();
        }
        oTfs[sub][floor] = tf;
    }
    
    private void SetExpire(Transform tf, Mesh mesh)
    {
        eTfs[tf.name] = tf;
        eMeshs[tf.name] = mesh;
    }
    // *** s end

    // *** d start
    private void DelData(string key)
    {
        tfs.Remove(key);
        items.Remove(key);
    }

    /// <summary>
    /// Does nothing when there is no entry for the sub or the floor.
    /// </summary>
    private void DelOData(int sub, int floor)
    {
        if (oItems.ContainsKey(sub) && oItems[sub].ContainsKey(floor))
        {
            oItems[sub].Remove(floor);
        }
    }
    
    public void DelExpire(string key)
    {
        eTfs.Remove(key);
        eMeshs.Remove(key);
    }
    // *** d end
    
    // *** l start
    public void LayoutItem(BagItem item)
    {
        LayoutItem(item, true);
    }
    
    // item should't be null
	public void LayoutItem(BagItem item, bool first)
	{
        Debug.Log("[PaintMgr.LayoutItem] key: " + item.key);
        if (!BagMgr.i.CanUse(item)) {
            return;
        }
        Debug.Log("[PaintMgr.LayoutItem] CanUse : " + item.key);
        if (item.std.h < 0) {
            UpdOther(item);
            return;
        }
        Transform tf;
		if (true == HasTf(item.key)) {
            tf = GetTf(item.key);
            SwitchTarCamUi(tf, item);
			return;
        }

        // Returns null when Store has not cached the model yet.
        tf = GenItem(item);
        if (tf != null) {
            GenItemCallBack(tf, item);
        } else if (first) {
            Store.i.GetRes<GameObject>(item.std.fbxId, new ResCallback(GenItemCallBack), item);
        }
	}
	
	/// <summary>
	/// Async continuation: builds the item from the loaded GameObject, then follows the same path
	/// as the synchronous spawn.
	/// </summary>
	private void GenItemCallBack(string path, object obj, object param) {
        BagItem tItem = param as BagItem;
        GameObject go = obj as GameObject;
        GenItem(go, tItem);
        GenItemCallBack(go.transform, tItem);
	}
	
    /// <summary>
    /// Makes the new item the target, then searches for a free cell with LayoutRight starting from
    /// the item's stored h and v. For an item that DelTar has reset (h=-1, v=0), the first cell
    /// tried is (0,0). If no cell fits, the object is destroyed, its records are removed, the
    /// target is cleared and the player is told the paint area is full.
    /// </summary>
    private void GenItemCallBack(Transform tf, BagItem item)
    {
        SwitchTar(tf, item);
        bool layOk = LayoutRight();
        if (layOk)
        {
            BagMgr.i.HLightItem(item);
            PaintUi.Act();
        }
        else
        {
            Gc(tf);
            DelData(item.key);
            SwitchTar(null, null);
            NoticeUi.iNote(LocalLang.BagUi.fullPaint);
        }
    }
    // *** l end
    public Transform BldDetailItem(BagItem item, Transform tfParent, LayerMask layer) {
		GameObject go = Store.i.GetGo(item.std.fbxId, tfParent, layer);
		Transform tf = GenItem(go, item);
		tf.localPosition = Vector3.zero;
		tf.localEulerAngles = Vector3.zero;
		tf.localScale = Vector3.one;
        return tf;
	}

    public Transform BldItem(BagItem item)
	{
        return BldItem(item, true);
    }
    
    // In bag, the item info is very local. To avoid packing it and send to game, necessary to discover item from PaintMgr.
	public Transform BldItem(BagItem item, bool first)
	{
        Transform tf = GenItem(item);
        if (tf != null) {
            BldItemCallBack(tf, item);
        }
        else if (first) {
            Store.i.GetRes<GameObject>(item.std.fbxId, new ResCallback(BldResCallback), item);
        }
        return tf;
    }
    
    private void BldResCallback(string path, object obj, object param) {
        BagItem tItem = param as BagItem;
        GameObject go = obj as GameObject;
        GenItem(go, tItem);
        BldItemCallBack(go.transform, tItem);
    }
    
    /// <summary>
    /// Uses SetTar rather than SwitchTar, so no money icon is toggled and no mesh is captured.
    /// PlaceItem marks the grid and blocks A* nodes, then the target is cleared again. The order
    /// matters because PlaceItem reads the target.
    /// </summary>
    private Transform BldItemCallBack(Transform tf, BagItem item)
    {
        SetTar(tf, item);
        PlaceItem();
        SetTar(null, null);
        // 过期设置透明
        if (tf != null && item.isExpire)
        {
            AddExpire(tf);
        }
        return tf;
    }

    // create the item before it had been loaded.
	private Transform GenItem(BagItem item)
	{
        GameObject tt = Store.i.GetGo(item.std.fbxId, House.i.paintTier, Constants.LAYER_BLOCK);
        return GenItem(tt, item);
	}
	
	/// <summary>
	/// Names the GameObject item.key, which the expire overlay and MoneyManager.GC later look up
	/// through tf.name. It scales the object uniformly by std.fbxScale, applies textures and adds a
	/// collider. The item whose sId is 41010002 keeps its Animation and gets no collider. The
	/// object is registered with SetData before it is returned.
	/// </summary>
	private Transform GenItem(GameObject go, BagItem item)
	{
        if (go == null) {
            Debug.LogWarning("item.std.fbxId not find!");
            return null;
        }
        Transform tf = go.transform;
        BoxCollider boxCollider = null;
        go.name = item.key;
        tf.localScale = item.std.fbxScale * Vector3.one;
        if (item.sId != "41010002" && go.animation != null) {
            GameObject.Destroy(go.animation);
        }

        GenItemTextures(item, go);

        if (item.sId != "41010002") {
            // 猫狗、menlian 添加boxCollider()
            switch (item.sub)
            {
                case Constants.MEMPET:
                case Constants.PET:
                case Constants.DOOR:
                case Constants.MENLIAN:
                case Constants.TOTEM:
                    // These subs get a BoxCollider; every other sub gets a MeshCollider.
                    boxCollider = go.AddComponent<BoxCollider>();
                    break;
                default:
                    go.AddComponent<MeshCollider>();
                    break;
            }
        }
        // 调整中心
        switch (item.sub)
        {
            case Constants.PET:
                // Pets fetch their picture asynchronously onto the renderer's second material.
                GetPicImg(false, tf, item);
                break;
            case Constants.DOOR:
                // Each axis of std.bcSize that is positive replaces the auto-fitted size; zero or
                // negative keeps it. For example, bcSize (0, 5, 0) on a collider of (2, 3, 4)
                // gives (2, 5, 4).
                Vector3 tVec = boxCollider.size;
                Vector3 tSize = item.std.bcSize;
                if (tSize.x > 0)
                {
                    tVec.x = tSize.x;
                }
                if (tSize.y > 0)
                {
                    tVec.y = tSize.y;
                }
                if (tSize.z > 0)
                {
                    tVec.z = tSize.z;
                }
                boxCollider.size = tVec;
                break;

        }

		MoneyManager.Instance.NewMoneyIcon(tf, item);
		SetData(tf, item);
		return tf;
	}
    
    private void GenItemTextures(BagItem item, GameObject go) {
        GenItemTextures(item, go, true);
    }

	/// <summary>
	/// Only the listed subs get textures. With no pngIds, the single pngId goes to the main
	/// material; otherwise pngIds[i] goes to materials[i]. A texture that is not cached queues the
	/// GameObject under its id and, when first is true, requests it; TextureCallback then runs this
	/// again with first=false, which applies what is cached without requesting again.
	/// </summary>
	private void GenItemTextures(BagItem item, GameObject go, bool first)
    {
        if (item.sub == Constants.ITEM || item.sub == Constants.SUIT || item.sub == Constants.PET
                    || item.sub == Constants.DOOR || item.sub == Constants.WALL
                    || item.sub == Constants.FLOOR || item.sub == Constants.MENLIAN ||
            item.sub == Constants.TOTEM
			|| item.sub == Constants.FENCE || item.sub == Constants.TUICHUANG || item.sub == Constants.SAFE || item.sub == Constants.MEMPET) {
            if (item.std.pngIds == null || item.std.pngIds.Length <= 0) {
                string pId = item.std.pngId;
                Texture tTxt = Store.i.GetRes<Texture>(pId);
                if (tTxt == null)
                {
                    if (first) {
                        // Several GameObjects can wait on the same texture id, so each id keeps a
                        // list.
                        if (!goTxtDict.ContainsKey(pId) || goTxtDict[pId] == null) {
                            goTxtDict[pId] = new List<GameObject>();
                        }
                        goTxtDict[pId].Add(go);
                        Store.i.GetRes<Texture>(pId, new ResCallback(TextureCallback), item);
                    }
                }
                else
                {
                    go.renderer.material.mainTexture = tTxt;
                }
            } else {
                for (int i = 0; i < item.std.pngIds.Length; i++) {
                    string pId = item.std.pngIds[i];
                    Texture tTxt = Store.i.GetRes<Texture>(pId);
                    if (tTxt == null)
                    {
                        if (first) {
                            if (!goTxtDict.ContainsKey(pId) || goTxtDict[pId] == null) {
                                goTxtDict[pId] = new List<GameObject>();
                            }
                            goTxtDict[pId].Add(go);
                            Store.i.GetRes<Texture>(pId, new ResCallback(TextureCallback), item);
                        }
                    }
                    else
                    {
                        go.renderer.materials[i].mainTexture = tTxt;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Maps a texture id to the GameObjects waiting for that texture.
    /// </summary>
    private Dictionary<string, List<GameObject>> goTxtDict = new Dictionary<string, List<GameObject>>();
    /// <summary>
    /// Finds the waiting list by the loaded path, which therefore has to equal the requested id. It
    /// re-runs texture assignment for each queued object using the item passed with the callback.
    /// </summary>
    private void TextureCallback(string path, object obj, object param) {
        Texture tTxt = obj as Texture;
        BagItem item = param as BagItem;
        if (!goTxtDict.ContainsKey(path)) {
            return;
        }
        List<GameObject> tGoList = goTxtDict[path];
        if (tGoList == null) {
            return;
        }
        for (int i = 0; i < tGoList.Count; i++) {
            GameObject go = tGoList[i];
            GenItemTextures(item, go, false);
        }
    }
    // *** pic start
    public void GetPicImg(bool isChoose, Transform tf, BagItem item)
    {
        if (isChoose)
        {
            PicViewUi.i.isAct = false;
            HeadImgManager.DelData(item.path);
        }
		
        if (tf == null || item.path == null) return;
        ImgData imgdata = HeadImgManager.AddData(item.path, item.path, item.ver);
        GameUtils.GetImg(imgdata, new ImgCall(this.GetImgBack), tf);
    }
    
    /// <summary>
    /// Writes to materials[1], so the target renderer needs at least two materials.
    /// </summary>
    private void GetImgBack(string key, Texture tt, object param)
    {
        if (tt == null)
        {
        	Debug.LogWarning("[PaintMgr.GetImgBack] Callback texture is null. key: " + key);
            return;
        }
        Transform tf = param as Transform;
        if (tf == null) return;
        tf.renderer.materials[1].mainTexture = tt;
    }
    // *** pic end
    // *** tar start
    public void SwitchTarCamUi(Transform tf, BagItem item)
    {
        SwitchTar(tf, item);
        Camera2Tar();
        PaintUi.Act();
    }

    /// <summary>
    /// Does nothing when the transform is unchanged. The previous target's money icon is turned
    /// back on and the new target's is turned off. The new target's shared mesh is cached in
    /// _tarMesh.
    /// </summary>
    public void SwitchTar(Transform tf, BagItem item)
    {
        if (tf == tarTf)
        {
            return;
        }
		if (tarItem != null)
		{
			MoneyManager.Instance.ActTarget(tarItem.key, true);
		}
        SetTar(tf, item);
        if (tf == null)
        {
            _tarMesh = null;
        }
        else
        {
            _tarMesh = GetMesh(tf);
			MoneyManager.Instance.ActTarget(item.key, false);
		}
    }
    
    /// <summary>
    /// Plain assignment plus grid selection, with no icon or mesh handling. It is used for
    /// short-lived targeting in BldItemCallBack and DelItem.
    /// </summary>
    private void SetTar(Transform tf, BagItem item) {
        _tarItem = item;
        _tarTf = tf;
        SwitchMap();
    }

    /// <summary>
    /// The default branch covers every sub not listed, carpets included. The floor grid depends on
    /// the current floor at the moment this runs.
    /// </summary>
    private void SwitchMap() {
        if (tarItem == null) {
            map = null;
            maxH = 0;
            maxV = 0;
            return;
        }
        switch (tarItem.sub) {
            default:
                map = fMap;
                if (House.i.m_nCurFloor == 2) {
                    map = fMap2;
                }
                maxH = fMaxH;
                maxV = fMaxV;
                break;
            case Constants.WALL:
            case Constants.CURTAIN:
                map = wMap; maxH = wMaxH; maxV = wMaxV;
                break;
            case Constants.DOOR:
            case Constants.FENCE:
                map = yMap; maxH = yMaxH; maxV = yMaxV;
                break;
        }
    }
    
    /// <summary>
    /// Carpets, walls and curtains do not touch the pathfinding graph. The bounds have zero size
    /// and sit at the transform's position, not over the item's footprint.
    /// </summary>
    private void SetAstarNode(bool isPass, Transform tf, BagItem item) {
        if (item.sub == Constants.CARPET || item.sub == Constants.WALL || item.sub == Constants.CURTAIN) {
            return;
        }
        Vector3 center = tf.position;
        Vector3 size = Vector3.zero;
        Bounds bounds = new Bounds(center, size);
        AstarPath.active.SetNodes(isPass, bounds, false);
    }
    
    private BagItem _tarItem;
    private Transform _tarTf;
    private Mesh _tarMesh;
	public Transform tarTf {get{return _tarTf;}}
    public BagItem tarItem {get{return _tarItem;}}
    public Mesh tarMesh {get{return _tarMesh;}}

    /// <summary>
    /// Camera x = CompX - 80, plus 9.6 per row for items that are not walls or curtains. For
    /// example, CompX 300 and v=2 give 239.2.
    /// </summary>
    private void Camera2Tar() {
        float x = Tool.CompX(tarTf) - 80;
        if (tarItem.sub != Constants.WALL && tarItem.sub != Constants.CURTAIN) {
            x += 9.6f * tarItem.v;
        }
        Global.i.actBaseCam.MoveX2(x);
    }

	private void PlaceItem() {
        Vector3 pos;
        switch (tarItem.sub) {
            default:
                // Floor example: h=3, std.h=2, v=2 give x = 336 and z = -250 + 64 = -186.
                float x = fEdgeH - tarItem.h * fDelta - tarItem.std.h * fHalfD;
                float z = fEdgeV + tarItem.v * fDelta;
                float y = tarItem.m_posY;
                pos = new Vector3(x, y, z);
                tarTf.position = pos;
                break;
            case Constants.WALL:
            case Constants.CURTAIN:
                // Wall example: h=10, std.h=4, v=1, std.v=2 give mx = 454 - 130 - 26 = 298 and mz
                // = 120 - 13 - 13 = 94; y becomes GetDogYPos() + 94.
                float mx = wEdgeH - tarItem.h * wDelta - tarItem.std.h * wHalfD;
                float mz = wEdgeV - tarItem.v * wDelta - tarItem.std.v * wHalfD;
                float my = House.i.GetDogYPos();
                pos = new Vector3(mx, my + mz, wEdgeZ);
                tarTf.position = pos;

                break;
            case Constants.DOOR:
            case Constants.FENCE:
                float dx = yEdgeH - tarItem.h * yDelta - tarItem.std.h * yHalfD;
                float dz = yEdgeV + tarItem.v * yDelta;
                pos = new Vector3(dx, tarItem.m_posY, dz);
                tarTf.position = pos;
                break;
        }
        // Stamps the target into its footprint cells and blocks A* at its position.
        MarkMap(tarTf);
        SetAstarNode(false, tarTf, tarItem);
    }

    /// <summary>
    /// If the item was already placed (h &gt; -1), its old cells are cleared and A* unblocked
    /// first. This must happen while h and v still hold the old values. The height is 0 on floor 1
    /// and 180 on floor 2; any other floor keeps m_posY. BagMgr is then told about the new
    /// position.
    /// </summary>
    private void LayoutOk(int h, int v) {
        if (tarItem.h > -1) {
            MarkMap(null);
            SetAstarNode(true, tarTf, tarItem);
        }

        // introduce new item
        tarItem.h = h;
        tarItem.v = v;
        tarItem.m_nFloor = House.i.m_nCurFloor;
        
        if (House.i.m_nCurFloor == 1)
        {
            tarItem.m_posY = 0;
        }
        else if (House.i.m_nCurFloor == 2) 
        {
            tarItem.m_posY = 180;
        }

        PlaceItem();
        Camera2Tar();
        BagMgr.i.PlaceItem(tarItem);
        SoundManager.Instance.PlaySound("up_furniture", false);
    }

    /// <summary>
    /// Moves the target to the nearest free cell in that direction. Returns false, and leaves the
    /// item where it was, when none exists.
    /// </summary>
    public bool LayoutFwd() {
        int fwdH = tarItem.h;
        int fwdV = tarItem.v;
        if (Try2F(ref fwdH, ref fwdV)) {
            LayoutOk(fwdH, fwdV);
            return true;
        }
        return false;
    }

    public bool LayoutBack() {
        int nxtH = tarItem.h;
        int nxtV = tarItem.v;
        if (Try2B(ref nxtH, ref nxtV)) {
            LayoutOk(nxtH, nxtV);
            return true;
        }
        return false;
    }

    public bool LayoutLeft() {
        int prvH = tarItem.h;
        int prvV = tarItem.v;
        if (Try2L(ref prvH, ref prvV)) {
            LayoutOk(prvH, prvV);
            return true;
        }
        return false;
    }

    public bool LayoutRight() {
        int nxtH = tarItem.h;
        int nxtV = tarItem.v;
        if (Try2R(ref nxtH, ref nxtV)) {
            LayoutOk(nxtH, nxtV);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Takes one step, then keeps stepping until a cell fits or the grid runs out. The ref
    /// coordinates change even on failure, but the Layout methods use them only on success.
    /// </summary>
    private bool Try2F(ref int h, ref int v) {
        return FwdHv(ref h, ref v) && SeekFwd(ref h, ref v);
    }

    private bool Try2B(ref int h, ref int v) {
        return BackHv(ref h, ref v) && SeekBack(ref h, ref v);
    }

    private bool Try2L(ref int h, ref int v) {
        return PrevHv(ref h, ref v) && SeekPrev(ref h, ref v);
	}
	
	private bool Try2R(ref int h, ref int v) {
        return NextHv(ref h, ref v) && SeekNext(ref h, ref v);
	}

    /// <summary>
    /// Recurses once per cell tried, so the depth is bounded by the grid size.
    /// </summary>
    private bool SeekFwd(ref int h, ref int v) {
        if (EnablePlace(h, v))
            return true;
        return FwdHv(ref h, ref v) && SeekFwd(ref h, ref v);
    }

    private bool SeekBack(ref int h, ref int v) {
        if (EnablePlace(h, v))
            return true;
        return BackHv(ref h, ref v) && SeekBack(ref h, ref v);
    }

	private bool SeekNext(ref int h, ref int v) {
        if (EnablePlace(h, v))
            return true;
        return NextHv(ref h, ref v) && SeekNext(ref h, ref v);
    }

	private bool SeekPrev(ref int h, ref int v) {
        if (EnablePlace(h, v))
            return true;
        return PrevHv(ref h, ref v) && SeekPrev(ref h, ref v);
    }

    /// <summary>
    /// Forward means towards row 0; BackHv allows rows up to maxV - std.v.
    /// </summary>
    private bool FwdHv(ref int h, ref int v) {
        v = v - 1;
        return (v >= 0);
    }

    private bool BackHv(ref int h, ref int v) {
        v = v + 1;
        return (v <= maxV - tarItem.std.v);
    }

	/// <summary>
	/// Scans in row order and wraps to column 0 of the next row. For example, with maxH=29 and
	/// std.h=2, h=27 becomes 28, which is greater than 27, so h=0 and v rises by 1.
	/// </summary>
	private bool NextHv(ref int h, ref int v) {
        h = h + 1;
        if (h > maxH - tarItem.std.h) {
            h = 0;
            v = v + 1;
            if (v > maxV - tarItem.std.v) {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Wraps to the last column that still fits, maxH - std.h, on the previous row.
    /// </summary>
    private bool PrevHv(ref int h, ref int v) {
        h = h - 1;
        if (h < 0) {
            h = maxH - tarItem.std.h;
            v = v - 1;
            if (v < 0) {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// The footprint must lie inside the grid. Carpets ignore occupancy. Cells that already hold
    /// the target count as free, so an item can move onto part of its own footprint.
    /// </summary>
    private bool EnablePlace(int h, int v) {
        if (h + tarItem.std.h > maxH || v + tarItem.std.v > maxV)
            return false;

        if (tarItem.sub == Constants.CARPET)
            return true;

        for (int i = 0; i < tarItem.std.h; i++) {
            for (int j = 0; j < tarItem.std.v; j++) {
                Transform offset = GetMap(h + i, v + j);
                if (offset != null && offset != tarTf) {
                    return false;
                }
            }
        }
        return true;
    }

    /// <summary>
    /// Writes tf (or null to clear) into every footprint cell at tarItem's current h and v. Carpets
    /// are never stamped. A cell holding fixTf is left unchanged, and BagMgr.RecPlaceItem is called
    /// once per such cell instead.
    /// </summary>
    private void MarkMap(Transform tf) {
        if (tarItem.sub == Constants.CARPET)
            return;
        for (int i = 0; i < tarItem.std.h; i++) {
            for (int j = 0; j < tarItem.std.v; j++) {
                int tH = tarItem.h + i;
                int tV = tarItem.v + j;
                Transform offset = GetMap(tH, tV);
                if (offset == fixTf) {
                    BagMgr.i.RecPlaceItem(tarItem, System.String.Empty);
                } else {
                    SetMap(tH, tV, tf);
                }
            }
        }
    }

	/// <summary>
	/// DontPack reverses this with ActComp(true) and reopens PaintUi.
	/// </summary>
	public void PackMove()
	{
        Tool.ActComp(false, tarTf);
	}
	
    public void DontPack(object param)
    {
        Tool.ActComp(true, tarTf);
        PaintUi.Act();
    }

    /// <summary>
    /// DelTar needs the target set. UnHLightItem runs before SwitchTar clears tarItem.
    /// </summary>
    public void PackItem(object param)
    {
        DelTar();
		BagMgr.i.UnHLightItem(tarItem);
		SwitchTar(null, null);
        SoundManager.Instance.PlaySound("down_furniture", false);
    }

    /// <summary>
    /// For a spawned item, it targets the item briefly so DelTar can use the right grid, then
    /// restores the previous target unless the deleted item was that target. For a fixed-scene
    /// item, only the record for its stored floor is removed.
    /// </summary>
    public void DelItem(BagItem item) {
        if (HasData(item.key))
        {
            DelExpire(item.key);
            if (item == tarItem)
            {
                PaintUi.Unact();
            }
            Transform prevTf = tarTf;
            BagItem prevItem = tarItem;
            Transform tf = GetTf(item.key);
            SetTar(tf, item);
            DelTar();
            if (item == prevItem) SetTar(null, null); else SetTar(prevTf, prevItem);
        }
        else if (HasOData(item.sub, item.m_nFloor)) {
            DelOData(item.sub, item.m_nFloor);
        }
        else
        {
            return;
        }
    }

    /// <summary>
    /// The object is destroyed and A* unblocked, and its cells are cleared using the old h and v
    /// before they are reset. h=-1 marks the item as unplaced, so LayoutOk skips clearing it next
    /// time.
    /// </summary>
    private void DelTar() {
        Gc(tarItem);
        MarkMap(null);
        DelData(tarItem.key);
        tarItem.h = -1;
        tarItem.v = 0;
        tarItem.settleType = 0;
    }
    
    // *** v
    public void UpdItem(BagItem item) {
        if (!HasTf(item.key))
            return;

        if (item.isExpire) {
            Transform tf = GetTf(item.key);
            AddExpire(tf);
        }
        else {
            DelExpire(item.key);
        }
    }
    // *** ow start
    private void UpdOther(BagItem item) {
        int curFloor = House.i.m_nCurFloor;
        if (item.isUse && curFloor != item.m_nFloor) {
            return;
        }
        Transform tf = GetOTf(item.sub, curFloor);
        if (tf == null) return;
        if (!IsWallFloor(item.sub)) {
            float x = Tool.CompX(tf) - 40;
            Global.i.actBaseCam.MoveX2(x);
        }
        if (HasOData(item.sub, curFloor))
        {
            BagItem oldItem = GetOData(item.sub, curFloor);
            if (item == oldItem) {
                if (!IsWallFloor(oldItem.sub)) {
                    BagMgr.i.UnHLightItem(oldItem);
                    UnactOTf(tf);
                    oItems[oldItem.sub].Remove(curFloor);
                }
            }
            else {
                if (oldItem.m_nFloor == House.i.m_nCurFloor) {
                    BagMgr.i.UnHLightItem(oldItem);
                }
                BldOther(item);
                BagMgr.i.HLightItem(item);
            }
        }
        else {
            BldOther(item);
            BagMgr.i.HLightItem(item);
        }
    }

    /// <summary>
    /// Applies the texture and records the item on the current floor. For subs other than wall,
    /// floor and fence, it activates the transform and renames it to the sub number. Returns null
    /// when the sub has no scene transform on this floor.
    /// </summary>
    public Transform BldOther(BagItem item) {
        Debug.Log(item.sId + ", " + item.sub + "," + item.m_nFloor);
        int curFloor = House.i.m_nCurFloor;
        Transform tf = GetOTf(item.sub, curFloor);
        if (tf == null) return null;
        BldOtherTextures(tf, item, true);
        SetOData(item.sub, curFloor, item);
        if (!IsWallFloor(item.sub)) {
            Tool.ActComp(true, tf);
            tf.name = item.sub.ToString();
        }
        return tf;
    }

    /// <summary>
    /// For fences, fbxId is the day texture and fbxId + "_1" the night one; both are stored on
    /// House, one is chosen by Global.isDay, and the house paint is refreshed. Other subs use
    /// fbxId. The result is written to sharedMaterial, which affects every renderer sharing that
    /// material.
    /// </summary>
    private void BldOtherTextures(Transform tf, BagItem item, bool first) {
        Texture2D tTxt = null;
        switch (item.sub)
        {
            case Constants.FENCE:
                tTxt = Store.i.GetRes<Texture2D>(item.std.fbxId);
                if (tTxt != null)
                {
                    House.i.fenceTt = tTxt;
                }
                else
                {
                    if (first) {
                        Store.i.GetRes<Texture2D>(item.std.fbxId, new ResCallback(BldOtherTexturesCallBack), new object[] { tf, item});
                    }
                }

                tTxt = Store.i.GetRes<Texture2D>(item.std.fbxId + "_1");
                if (tTxt != null)
                {
                    House.i.fenceTtN = tTxt;
                }
                else
                {
                    // 夜晚的
                    if (first) {
                        Store.i.GetRes<Texture2D>(item.std.fbxId + "_1", new ResCallback(BldOtherTexturesCallBack), new object[] { tf, item});
                    }
                }
                if (Global.i.isDay)
                    tTxt = House.i.fenceTt;
                else
                    tTxt = House.i.fenceTtN;

                House.i.FreshPaint();
                break;

            default:
                tTxt = Store.i.GetRes<Texture2D>(item.std.fbxId);
                if (tTxt == null && first) {
                    Store.i.GetRes<Texture2D>(item.std.fbxId, new ResCallback(BldOtherTexturesCallBack), new object[] { tf, item});
                }
                break;
        }
        tf.renderer.sharedMaterial.mainTexture = tTxt;

    }
    
    /// <summary>
    /// The parameter is the two-element array built in BldOtherTextures: the transform, then the
    /// item.
    /// </summary>
    private void BldOtherTexturesCallBack(string path, object obj, object param) {
        object[] param2 = param as object[];
        Transform tf = param2[0] as Transform;
        BagItem item = param2[1] as BagItem;
        BldOtherTextures(tf, item, false);
    }
    // *** ow end
	
	public void PrepHouse()
	{
        int curFloor = House.i.m_nCurFloor;
        foreach (int key in oTfs.Keys) {
            if (oTfs[key][curFloor] == null) {
            	Debug.LogError("=============家具为空：key:" + key + ", floor:" + curFloor);
            } else if (IsWallFloor(key)) {
                ResetWallFloor(key, oTfs[key][curFloor]);
            } else {
                UnactOTf(oTfs[key][curFloor]);
            }
        }
	}

    private void ResetWallFloor(int sub, Transform tf) {
        switch (sub) {
            case Constants.WALL:
                tf.renderer.material.mainTexture = GameUtils.GetResById<Texture2D>(DFT_WALL_ID);
                break;
            case Constants.FLOOR:
                tf.renderer.material.mainTexture = GameUtils.GetResById<Texture2D>(DFT_FLOOR_ID);
                break;
        }
    }
    // *** o end

    private void UnactOTf(Transform tf)
    {
        // Clearing the name undoes the sub-number name given by BldOther.
        if (tf == null) return;
        Tool.ActComp(false, tf);
        tf.name = System.String.Empty;
    }
    
    // *** msh
    private Mesh GetMesh(Transform tf) {
        MeshFilter mf = null;
        mf = tf.GetComponent<MeshFilter>();
        if (mf == null) return null;
        else return tf.GetComponent<MeshFilter>().sharedMesh;
    }

    /// <summary>
    /// A null mesh is still recorded; PostRender skips it.
    /// </summary>
    public void AddExpire(Transform tf)
    {
        Mesh mesh = GetMesh(tf);
        SetExpire(tf, mesh);
    }

    // *** r
    public void PostRender()
    {
        foreach (Transform tf in eTfs.Values)
        {
            Mesh mesh = GetEMesh(tf.name);
            if (mesh == null) continue;
            House.i.expireMat.SetPass(0);
            Graphics.DrawMeshNow(mesh, tf.position, tf.rotation);
        }
    }

    private bool IsWallFloor(int sub)
    {
        // Fence counts as well, so fences stay applied when chosen again and are never renamed or
        // hidden.
        return (sub == Constants.WALL || sub == Constants.FLOOR || sub == Constants.FENCE);
    }
    
    // *** d
    private void Gc(Transform tf) {
        Tool.Destroy(tf);
        MoneyManager.Instance.GC(tf.name);
    }

    /// <summary>
    /// Unblocks A* at the item's position before destroying its object.
    /// </summary>
    private void Gc(BagItem item) {
        Transform tf = GetTf(item.key);
        if (tf == null) return;
        SetAstarNode(true, tf, item);
        Gc(tf);
    }

    /// <summary>
    /// Destroys every spawned item, clears all item, overlay and fixed-item records, and rebuilds
    /// empty grids. oTfs and the target fields are left as they are.
    /// </summary>
    public void Gc() {
        foreach (BagItem item in items.Values) {
            Gc(item);
        }
        tfs.Clear();
        items.Clear();
        oItems.Clear();

        eTfs.Clear();
        eMeshs.Clear();

        InitMap();
    }
}
