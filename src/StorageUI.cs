/*
 * Runs the storage window: a right-hand list for the floor picked by the floor buttons and a
 * left-hand list for storage, both filled with reusable StorageItem rows from StorageMgr's layer
 * lists. OpenUI loads the "storage" scene additively when no instance exists, and Awake registers
 * it; each time the window is shown, FreshUI returns to floor 0. Row buttons change the layer
 * lists and call the Fresh methods here to redraw. OK checks the floor limits and, after the user
 * confirms, sends the layout and destroys the window; close asks first, then restores the starting
 * layout and destroys it.
 */
using UnityEngine;
using System.Collections.Generic;

public class StorageUI : MonoBehaviour
{
    private static StorageUI _i;
    public GameObject prefab;
    public Transform firstFloor;
    public Transform secondFloor;
    public Transform close;
    public TextMesh title;
    public TextMesh storageFlag;  //你想把这只狗放到那里
    public TextMesh stroageCap;  //仓库有多少只狗
    public TextMesh floorDogNum;     //该层的狗的数量
    public Transform ok;
    public TextMesh txt_ok;
    public Transform rightListParent;
    public Transform leftListParent;  //左边列表
    public UIDraggableCamera leftMoveCamera;
    public UIDraggableCamera rightMoveCamera;

    [HideInInspector]
    public GameObject selectedObj;

#region interface
    public static StorageUI i
    {
        get
        {
            return _i;
        }
    }

    [HideInInspector]
    public bool isAct
    {
        get
        {
            return Tool.IsObjActive(gameObject);
        }
    }

    public static void OpenUI()
    {
        if (_i == null)
        {
            Application.LoadLevelAdditive("storage");
        }
        else if (!_i.isAct)
        {
            _i.SetActive(true);
        }
    }

    public void SetActive(bool isShow)
    {
        NGUITools.SetActive(this.gameObject, isShow);
        if (isShow)
        {
            FreshUI();
        }
    }



#endregion


    void Awake()
    {
        // OpenUI, StorageItem and the redraw calls all reach the window through this static
        // instance.
        _i = this;
        gameObject.transform.parent = Global.i.transform;
    }

    void Start()
    {
        InitFont();
        FreshUI();
    }

    void InitFont()
    {
        title.font = Global.i.btnFont;
        title.renderer.material = Global.i.btnMat;
        title.text = LocalLang.DOG_MGR;
        storageFlag.font = Global.i.nFont;
        storageFlag.renderer.material = Global.i.nFontMat;
        storageFlag.text = LocalLang.FixUi.tip_storage;
        stroageCap.font = Global.i.nFont;
        stroageCap.renderer.material = Global.i.nFontMat;
        floorDogNum.font = Global.i.nFont;
        floorDogNum.renderer.material = Global.i.nFontMat;
        txt_ok.font = Global.i.btnFont;
        txt_ok.renderer.material = Global.i.btnMat;
        txt_ok.text = LocalLang.OK;
    }

    public void FreshUI()
    {
        // Resetting to floor 0 keeps the right list, the floor button sprites and StorageItem's
        // layer choice in agreement.
        StorageMgr.i.floor = 0;
        FreshFirstFloor();
        FreshStorage();
        firstFloor.GetComponentInChildren<UISprite>().spriteName = "1up";
        secondFloor.GetComponentInChildren<UISprite>().spriteName = "2down1";
    }

    public void FreshFirstFloor()
    {
        // The rows are about to be rebound to other data, so the old selection is dropped; the
        // same holds in the two methods below.
        selectedObj = null;
        InitPanelList(StorageMgr.i.storageDic[1], rightListParent, rightMoveCamera);
        FreshFirstFCapTxt();
    }

    public void FreshSecondFloor()
    {
        selectedObj = null;
        InitPanelList(StorageMgr.i.storageDic[2], rightListParent, rightMoveCamera);
        FreshSecondFCapTxt();
    }

    public void FreshStorage()
    {
        selectedObj = null;
        InitPanelList(StorageMgr.i.storageDic[100], leftListParent, leftMoveCamera);
        FreshStorageCapTxt();
    }

    public void OnClickButtons(GameObject t)
    {
        if (t.transform == firstFloor)
        {
            StorageMgr.i.floor = 0;
            firstFloor.GetComponentInChildren<UISprite>().spriteName = "1up";
            secondFloor.GetComponentInChildren<UISprite>().spriteName = "2down1";
            FreshFirstFloor();
        }
        else if (t.transform == secondFloor)
        {
            if (DataFactory.MyUserData.OnlyOneFloor)
            {
                TipDlg.i.AlertMsg(LocalLang.CommConst.STR_PROMPT, LocalLang.NOT_OPEN_2_FLOOR, LocalLang.OK);
            }
            else
            {
                StorageMgr.i.floor = 1;
                firstFloor.GetComponentInChildren<UISprite>().spriteName = "1up1";
                secondFloor.GetComponentInChildren<UISprite>().spriteName = "2down";
                FreshSecondFloor();
            }
        }
        else if (t.transform == ok)
        {
            // A layout with no dog on either floor is refused.
            if (StorageMgr.i.storageDic[1].Count + StorageMgr.i.storageDic[2].Count == 0)
            {
                TipDlg.i.AlertMsg(LocalLang.CommConst.STR_PROMPT, LocalLang.STORAGE_ONLY_ONE, LocalLang.OK);
                return;
            }

            //检测是否超出限额
            //安全限额
            int ca = StorageMgr.i.storageDic[100].Count - DataFactory.MyUserData.storage_maxdogs;
            int liveDogCnt = 0;

            //一楼限额
            if (DataFactory.MyUserData.liveDogCnt > StorageMgr.i.storageMaxDogs[1])
            {
                liveDogCnt = StorageMgr.i.storageMaxDogs[1];
            }
            else
            {
                liveDogCnt = DataFactory.MyUserData.liveDogCnt;
            }
            int ca1 = StorageMgr.i.storageDic[1].Count + StorageMgr.i.careDogFloorDic[1] - liveDogCnt;

            //二楼限额
            liveDogCnt = 0;
            if (DataFactory.MyUserData.liveDogCnt > StorageMgr.i.storageMaxDogs[2])
            {
                liveDogCnt = StorageMgr.i.storageMaxDogs[2];
            }
            else
            {
                liveDogCnt = DataFactory.MyUserData.liveDogCnt;
            }
            int ca2 = StorageMgr.i.storageDic[2].Count + StorageMgr.i.careDogFloorDic[2] - liveDogCnt;

            //等级限额
            int ca3 = StorageMgr.i.storageDic[1].Count + StorageMgr.i.storageDic[2].Count + DataFactory.MyUserData.careDogDict.Count - DataFactory.MyUserData.liveDogCnt;
            if (ca1 > 0 || ca2 > 0 || ca3 > 0)
            {
                TipDlg.i.AlertMsg(LocalLang.CommConst.STR_PROMPT, LocalLang.CARRY_OVERFLOW, LocalLang.OK);
                return;
            }
            // Nothing is sent until the user confirms; SetStorageCallBack then sends with
            // isFamilyStore false, so layer 200 goes out empty.
            TipDlg.i.AlertMsg(LocalLang.CommConst.STR_PROMPT, LocalLang.STORAGE_CLICK_OK, LocalLang.OK, LocalLang.UITxtConst.BTNCANCEL, SetStorageCallBack);
        }
        else if (t.transform == close)
        {
            // Confirming runs ClickClose, which undoes every move made since the last Init.
            TipDlg.i.AlertMsg(LocalLang.CommConst.STR_PROMPT, LocalLang.STORAGE_CLICK_OK_NO, LocalLang.OK, LocalLang.UITxtConst.BTNCANCEL, ClickClose);
        }
    }

    public void ClickClose(System.Object param)
    {
        StorageMgr.i.SetOriginalLayer();
        GC();
    }


    public void SetStorageCallBack(System.Object param)
    {
        StorageMgr.i.SendMsg(false);
        GC();
    }

    public void FreshStorageCapTxt()
    {
        stroageCap.text = LocalLang.STORAGE_CAP + ":" + StorageMgr.i.storageDic[100].Count + "/" + DataFactory.MyUserData.storage_maxdogs;
    }

    public void FreshFirstFCapTxt()
    {
        // Shows liveDogCnt minus the dogs on the other floor, capped at 5: liveDogCnt 7 with 4
        // dogs on floor 2 shows count/3, and with 1 dog there it shows count/5.
        string maxDogs = string.Empty;
        if (DataFactory.MyUserData.liveDogCnt - StorageMgr.i.storageDic[2].Count >= 5)
        {
            maxDogs = "5";
        }
        else
        {
            maxDogs = (DataFactory.MyUserData.liveDogCnt - StorageMgr.i.storageDic[2].Count).ToString();
        }
        floorDogNum.text = Tool.BreakLine(LocalLang.CARRY_NUM + ":" + StorageMgr.i.storageDic[1].Count + "/" + maxDogs, 18);
    }

    public void FreshSecondFCapTxt()
    {
        string maxDogs = string.Empty;
        if (DataFactory.MyUserData.liveDogCnt - StorageMgr.i.storageDic[1].Count >= 5)
        {
            maxDogs = "5";
        }
        else
        {
            maxDogs = (DataFactory.MyUserData.liveDogCnt - StorageMgr.i.storageDic[1].Count).ToString();
        }
        floorDogNum.text = Tool.BreakLine(LocalLang.CARRY_NUM + ":" + StorageMgr.i.storageDic[2].Count + "/" + maxDogs, 18);
    }
    
    void InitPanelList(List<GameData> s, Transform listviewParent, UIDraggableCamera moveCamera)
    {
        // An empty list hides every row and keeps it for reuse rather than destroying it.
        if (s == null || s.Count == 0)
        {
            for (int i = 0; i < listviewParent.GetChildCount(); i++)
            {
                NGUITools.SetActive(listviewParent.GetChild(i).gameObject, false);
                listviewParent.GetChild(i).localPosition = Vector3.zero;
            }
            return;
        }

        int jMax = listviewParent.GetChildCount();
        for (int j = 0; j < jMax; j++)
        {
            NGUITools.SetActive(listviewParent.GetChild(j).gameObject, true);
            listviewParent.GetChild(j).localPosition = Vector3.zero;
        }
        int iMax = s.Count;
        // Rows are reused by child index; only entries past the starting child count jMax create
        // new rows from the prefab.
        for (int i = 0; i < iMax; i++)
        {
            Transform item = null;
            if (i >= jMax)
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
        // Rows left over from a longer earlier list are hidden.
        for (int j = iMax; j < jMax; j++)
        {
            NGUITools.SetActive(listviewParent.GetChild(j).gameObject, false);
        }
        listviewParent.GetComponent<UIGrid>().Reposition();

        // Disabling SpringPosition stops a running spring from moving the list after the camera
        // reset.
        SpringPosition sp = listviewParent.GetComponent<SpringPosition>();
        if (sp != null)
        {
            sp.enabled = false;
        }

        moveCamera.transform.localPosition = Vector3.zero;
    }

    void AddPanelListItem(GameObject item, GameData data, Transform t)
    {
        if (item == null)
        {
            item = Instantiate(prefab) as GameObject;
            item.transform.parent = t;
            item.transform.localScale = Vector3.one;
            item.transform.localPosition = Vector3.zero;
            item.transform.localEulerAngles = Vector3.zero;
        }
        item.transform.localScale = Vector3.one;
        // New and reused rows take the list's layer on every descendant, so they are drawn on the
        // same layer as their list.
        SetLayer(item, t.gameObject.layer);
        UIButtonMessage uibm = item.GetComponent<UIButtonMessage>();
        uibm.target = this.gameObject;
        uibm.functionName = "ClickItem";
        UIDragCamera drag = item.GetComponent<UIDragCamera>();
        StorageItem storageItem = item.GetComponent<StorageItem>();
        storageItem.gameData = data;
        // The parent decides the row's state, 0 for floor and 100 for storage, and which camera it
        // drags; StorageItem's buttons depend on that state.
        if (t == rightListParent)
        {
            drag.draggableCamera = rightMoveCamera;
            storageItem.state = 0;
        }
        else if (t == leftListParent)
        {
            drag.draggableCamera = leftMoveCamera;
            storageItem.state = 100;
        }
        storageItem.InitUI();
        // A reused row may still show buttons from an earlier selection, so it starts unselected.
        storageItem.Selected(false);
    }

    //点击狗狗
    void ClickItem(GameObject obj)
    {
        StorageItem sItem = null;
        // Only one row is highlighted at a time; the Fresh methods null selectedObj whenever rows
        // are rebound.
        if (selectedObj != null)
        {
            sItem = selectedObj.GetComponent<StorageItem>();
            sItem.Selected(false);
        }
        sItem = obj.GetComponent<StorageItem>();
        sItem.Selected(true);
        selectedObj = obj;
    }

    public void SetLayer(GameObject item, int layer)
    {
        item.layer = layer;
        for (int i = 0; i < item.transform.childCount; i++)
        {
            SetLayer(item.transform.GetChild(i).gameObject, layer);
        }
    }

    /// <summary>
    /// After the window is destroyed Unity's == treats _i as null, so the next OpenUI loads the
    /// scene again.
    /// </summary>
    public void GC()
    {
        Destroy(_i.gameObject);
    }
}
