/*
 * Drives a two-list dog storage panel: the left list shows StorageMgr.fDogListDic[1] against the
 * storage cap, the right shows fDogListDic[0] against the live dog count. Each refresh reuses the
 * list's child items as a pool, creating or hiding items to match the data, and wires clicks to
 * single-selection handlers. Confirming calls StorageMgr.SendMsg(true) and rebuilds all dogs;
 * closing restores layers; both return to the main page.
 */
using UnityEngine;
using System.Collections.Generic;

public class FStorageUI : MonoBehaviour {

    public Transform t_listViewRoot;

    public Transform t_leftListView;
    public Transform t_rightListView;

    public UIDraggableCamera leftMoveCamera;
    public UIDraggableCamera rightMoveCamera;

    public TextMesh leftCapText;
    public TextMesh rightCapText;

    public TextMesh txt_title;
    public TextMesh txt_storgaeTag;
    public TextMesh txt_carrayTag;
    public TextMesh txt_ok;

    public GameObject prefab;

    /// <summary>
    /// Last clicked item in each list, kept so the previous one can be deselected on the next
    /// click.
    /// </summary>
    private GameObject leftSelected;
    private GameObject rightSelected;

    private static FStorageUI _i;

    /// <summary>
    /// Set only in Awake, so it is null until the scene instance has woken.
    /// </summary>
    public static FStorageUI i
    {
        get
        {
            return _i;
        }
    }

    /// <summary>
    /// Activates and refreshes only when hidden, so repeated calls do not rebuild the lists.
    /// </summary>
    public static void OpenUI()
    {
        if (!i.isAct)
        {
            i.SetAwake(true);
        }
    }

    [HideInInspector]
    public bool isAct
    {
        get
        {
            return gameObject.active;
        }
    }

    /// <summary>
    /// Toggles both the panel and the list root; only showing triggers a refresh.
    /// </summary>
    public void SetAwake(bool isShow)
    {
        NGUITools.SetActive(gameObject, isShow);
        NGUITools.SetActive(t_listViewRoot.gameObject, isShow);
        if (isShow)
        {
            FreshUI();
        }
    }

    /// <summary>
    /// 等待实例创建
    /// </summary>
	void Awake () {
        _i = this;
	}
	
    void Start()
    {
        NGUITools.SetActive(t_listViewRoot.gameObject, true);
        InitFont();
        FreshUI();
    }

    private void InitFont()
    {
        txt_title.font = Global.i.btnFont;
        txt_title.renderer.material = Global.i.btnMat;
        txt_title.text = LocalLang.FAMILY_STORAGE;

        txt_storgaeTag.font = Global.i.nFont;
        txt_storgaeTag.renderer.material = Global.i.nFontMat;
        txt_storgaeTag.text = LocalLang.FixUi.tip_storage;

        txt_carrayTag.font = Global.i.nFont;
        txt_carrayTag.renderer.material = Global.i.nFontMat;
        txt_carrayTag.text = LocalLang.FAMILY_CARRY;

        txt_ok.font = Global.i.btnFont;
        txt_ok.renderer.material = Global.i.btnMat;
        txt_ok.text = LocalLang.OK;

        leftCapText.font = Global.i.nFont;
        leftCapText.renderer.material = Global.i.nFontMat;
        rightCapText.font = Global.i.nFont;
        rightCapText.renderer.material = Global.i.nFontMat;
    }

    /// <summary>
    /// 刷新UI界面
    /// </summary>
    private void FreshUI()
    {
        FreshLeftUI();
        FreshRightUI();
    }

    /// <summary>
    /// 更新仓库界面UI
    /// </summary>
    public void FreshLeftUI()
    {
        InitPanelList(StorageMgr.i.fDogListDic[1],t_leftListView,leftMoveCamera);
        FreshLeftCapTxt();
    }

    /// <summary>
    /// 更新携带界面UI
    /// </summary>
    public void FreshRightUI()
    {
        InitPanelList(StorageMgr.i.fDogListDic[0],t_rightListView, rightMoveCamera);
        FreshRightCapTxt();
    }
 
    #region UI功能函数
    /// <summary>
    /// Shows a confirm prompt; ClickClose runs only when OK is chosen.
    /// </summary>
    private void Close()
    {
        TipDlg.i.AlertMsg(LocalLang.CommConst.STR_PROMPT, LocalLang.STORAGE_CLICK_OK_NO, LocalLang.OK,
                LocalLang.UITxtConst.BTNCANCEL, ClickClose, null, null, null);
    }

    /// <summary>
    /// Restores the original layer through StorageMgr before hiding, then opens the main page.
    /// </summary>
    public void ClickClose(object param)
    {
        StorageMgr.i.SetOriginalLayer();
        SetAwake(false);

        FMainPageUI.OpenUI();
    }

    /// <summary>
    /// Pools the parent's children. A null or empty list hides them all and resets their positions.
    /// Otherwise the first children are refilled, extras are instantiated and surplus ones hidden:
    /// 3 children and 5 dogs reuse 3 and create 2, while 5 children and 2 dogs hide children 2 to
    /// 4.
    /// </summary>
    private void InitPanelList(List<GameData> s,Transform listviewParent,
        UIDraggableCamera moveCamera)
    {
        if (s == null || s.Count == 0)
        {
            for (int j = 0; j < listviewParent.GetChildCount();j++)
            {
                NGUITools.SetActive(listviewParent.GetChild(j).gameObject, false);
                listviewParent.GetChild(j).localPosition = Vector3.zero;
            }
            return;
        }
        int oldCount = listviewParent.GetChildCount();
        for (int j = 0; j < oldCount; j++)
        {
            NGUITools.SetActive(listviewParent.GetChild(j).gameObject, true);
            listviewParent.GetChild(j).localPosition = Vector3.zero;
        }

        int fmemNum = s.Count;
        for (int i = 0; i < fmemNum; i++)
        {
            Transform item = null;
            if (i >= oldCount)
            {
                item = null;
                AddPanelListItem(null, s[i], listviewParent);
            }
            else
            {
                item = listviewParent.GetChild(i);
                AddPanelListItem(item.gameObject, s[i], listviewParent);
            }
        }
        for (int k = fmemNum; k < oldCount; k++)
        {
            NGUITools.SetActive(listviewParent.GetChild(k).gameObject, false);
        }

        // Disabling SpringPosition stops a leftover spring from moving the regrown grid, and the
        // drag camera goes back to its origin.
        listviewParent.GetComponent<UIGrid>().Reposition();
        SpringPosition moveSp = listviewParent.GetComponent<SpringPosition>();
        if (moveSp!=null)
        {
            moveSp.enabled = false;
        }
        moveCamera.transform.localPosition = Vector3.zero;
    }

    /// <summary>
    /// Creates an item from prefab when none is passed, parents it under t and copies t's layer
    /// recursively so the list's camera draws it. The list picks the drag camera, the callback name
    /// and the state, 1 for left and 0 for right, matching the fDogListDic keys. InitUI runs last,
    /// after data and state are set.
    /// </summary>
    private void AddPanelListItem(GameObject item, GameData data, Transform t)
    {
        if (item == null)
        {
            item = Instantiate(prefab) as GameObject;
            item.transform.parent = t;
            item.transform.localScale = Vector3.one;
			item.transform.localPosition = Vector3.zero;
			item.transform.localEulerAngles = Vector3.zero;
        }
		// Scale is reset for reused items too, not only for new ones.
		item.transform.localScale = Vector3.one;
        SetLayer(item, t.gameObject.layer);

        UIButtonMessage buttonEvent = item.GetComponent<UIButtonMessage>();
        buttonEvent.target = this.gameObject;

        UIDragCamera dragComponet = item.GetComponent<UIDragCamera>();

        FStorageItemEvent eventUI = item.GetComponent<FStorageItemEvent>();
        eventUI.data = data;

        if (t == t_leftListView)
        {
            dragComponet.draggableCamera = leftMoveCamera;
            buttonEvent.functionName = "ClickLeftItem";
            eventUI.state = 1;
        }
        else if (t == t_rightListView)
        {
            dragComponet.draggableCamera = rightMoveCamera;
            buttonEvent.functionName = "ClickRightItem";
            eventUI.state = 0;
        }

        eventUI.InitUI();
    }

    /// <summary>
    /// Deselects the previously selected right item, if any, so at most one is highlighted.
    /// </summary>
    public void ClickRightItem(GameObject obj)
    {
        FStorageItemEvent ev = null;
        if (rightSelected != null)
        {
            ev = rightSelected.GetComponent<FStorageItemEvent>();
            ev.Selected(false);
        }

        ev = obj.GetComponent<FStorageItemEvent>();
        ev.Selected(true);
        rightSelected = obj;
    }

    public void ClickLeftItem(GameObject obj)
    {
        FStorageItemEvent ev = null;
        if (leftSelected != null)
        {
            ev = leftSelected.GetComponent<FStorageItemEvent>();
            ev.Selected(false);
        }

        ev = obj.GetComponent<FStorageItemEvent>();
        ev.Selected(true);
        leftSelected = obj;
    }
    
    /// <summary>
    /// 点击确定
    /// </summary>
    private void ClickOk()
    {
        // Refuses when storageDic entries 1 and 2 are both empty; otherwise asks for confirmation
        // and runs SetStorageCallBack on OK.
        if (StorageMgr.i.storageDic[1].Count + StorageMgr.i.storageDic[2].Count == 0)
        {
            TipDlg.i.AlertMsg(LocalLang.CommConst.STR_PROMPT, LocalLang.STORAGE_ONLY_ONE, LocalLang.OK);
            return;
        }

        int needSell = StorageMgr.i.fDogListDic[1].Count - StorageMgr.i.storageMaxDogs[200];
        TipDlg.i.AlertMsg(LocalLang.CommConst.STR_PROMPT, LocalLang.STORAGE_CLICK_OK, LocalLang.OK,
            LocalLang.UITxtConst.BTNCANCEL, SetStorageCallBack, null, null, null);
    }
	
    /// <summary>
    /// Sends through StorageMgr, clears all dogs with GcIAllDog before rebuilding them with
    /// BldIAllDog, then hides the panel and opens the main page.
    /// </summary>
    public void SetStorageCallBack(object param)
    {
        StorageMgr.i.SendMsg(true);
        DogMgr .i.GcIAllDog();
        DogMgr.i.BldIAllDog();
        SetAwake(false);
        FMainPageUI.OpenUI();
    }
    /// <summary>
    /// 重设物体层
    /// </summary>
    /// <param name="item"></param>
    /// <param name="layer"></param>
    public void SetLayer(GameObject item, int layer)
    {
        // Walks the hierarchy depth first, giving every descendant the same layer.
        item.layer = layer;
        for (int i = 0; i < item.transform.childCount; i++)
        {
            SetLayer(item.transform.GetChild(i).gameObject, layer);
        }
    }
    #endregion

    /// <summary>
    /// Renders count/cap: with 4 stored dogs and storageMaxDogs[200] of 10, the number part reads
    /// 4/10.
    /// </summary>
    private void FreshLeftCapTxt()
    {
        leftCapText.text = LocalLang.STORAGE_CAP + ":" + StorageMgr.i.fDogListDic[1].Count
            + "/" + StorageMgr.i.storageMaxDogs[200];
    }

    private void FreshRightCapTxt()
    {
        rightCapText.text = LocalLang.CARRY_NUM + ":" + StorageMgr.i.fDogListDic[0].Count
            + "/" + DataFactory.MyUserData.liveDogCnt;
    }
}
