/*
 * Drives one dog row in the storage window. It binds a dog record to its name, level, sex sprite,
 * level bar and photo, shows move buttons while the row is selected, and moves the record between
 * the floor lists and the storage list when those buttons are pressed. StorageUI creates or reuses
 * the row, sets gameData and state, then calls InitUI and Selected; Awake has already styled the
 * fonts and cloned the photo material. Moves edit the shared StorageMgr dictionaries in place and
 * then ask StorageUI to redraw the affected lists, so the rows are rebound instead of patched.
 */
using UnityEngine;

public class StorageItem : MonoBehaviour
{
    /// <summary>
    /// StorageUI sets this to 0 for rows in the right-hand floor list and 100 for rows in the
    /// left-hand storage list; Selected and UpButton act only on these two values.
    /// </summary>
    [HideInInspector]
    public int state;     //在仓库里面的层级
    [HideInInspector]
    public bool isSelected;
    public TextMesh dogName;
    public TextMesh dogLv;
    public UISprite dogSex;
    public UISlider lvProgress;     //狗狗当前等级
    public UITexture dogPhoto;          //狗照片相关资料
    public Material photoMat;
    public Transform upOrDown;
    public TextMesh txtUpDown;
    public Transform storeDog;
    public TextMesh txtStoreDog;
    public Transform chooseBg;

    /// <summary>
    /// Dog shown by this row; each move also sets its store field to the layer key it goes to.
    /// </summary>
    public GameData gameData;

    void Awake()
    {
        InitFont();
    }

    public void InitFont()
    {
        dogName.font = Global.i.nFont;
        dogName.renderer.material = Global.i.nFontMat;
        dogLv.font = Global.i.nFont;
        dogLv.renderer.material = Global.i.nFontMat;
        txtUpDown.font = Global.i.nFont;
        txtUpDown.renderer.material = Global.i.nFontMat;
        txtStoreDog.font = Global.i.nFont;
        txtStoreDog.renderer.material = Global.i.nFontMat;
        // Instantiate copies the shared photo material, so the mainTexture set in InitUI changes
        // only this row's photo and not every row built from the prefab.
        Material mat = Instantiate(photoMat) as Material;
        dogPhoto.material = mat;
    }

    public void InitUI()
    {
        dogName.text = gameData.Name;
        dogLv.text = gameData.Level.ToString();
        if (gameData.IsBoy)
        {
            dogSex.spriteName = "sex_b";
        }
        else
        {
            dogSex.spriteName = "sex_g";
        }
        // The float cast avoids integer division: DogExp 30 and MaxExp 120 give 0.25, not 0; a
        // MaxExp of zero yields infinity or NaN, not an exception.
        lvProgress.sliderValue = (float)gameData.DogExp / gameData.MaxExp;
        int type = gameData.type;
        dogPhoto.material.mainTexture = ResRef.i.dogPics(type);   //type
    }

    /// <summary>
    /// A floor row gets the store button, plus an upstairs button on floor 0 unless only one floor
    /// is open, or a downstairs button on floor 1; a storage row gets only the take-out button.
    /// Deselecting hides the highlight and both buttons.
    /// </summary>
    public void Selected(bool onSelected)
    {
        if (onSelected)
        {
            NGUITools.SetActive(chooseBg.gameObject, true);
            switch (state)
            {
                case 0:
                    if (StorageMgr.i.floor == 0)
                    {
                        if (DataFactory.MyUserData.OnlyOneFloor)
                        {
                            NGUITools.SetActive(upOrDown.gameObject, false);
                            NGUITools.SetActive(storeDog.gameObject, true);
                            storeDog.GetComponentInChildren<TextMesh>().text = LocalLang.FixUi.IN_STORE;
                        }
                        else
                        {
                            NGUITools.SetActive(upOrDown.gameObject, true);
                            upOrDown.GetComponentInChildren<TextMesh>().text = LocalLang.FixUi.tip_upstairs;
                            NGUITools.SetActive(storeDog.gameObject, true);
                            storeDog.GetComponentInChildren<TextMesh>().text = LocalLang.FixUi.IN_STORE;
                        }
                    }
                    else if (StorageMgr.i.floor == 1)
                    {
                        NGUITools.SetActive(upOrDown.gameObject, true);
                        upOrDown.GetComponentInChildren<TextMesh>().text = LocalLang.FixUi.tip_downstairs;
                        NGUITools.SetActive(storeDog.gameObject, true);
                        storeDog.GetComponentInChildren<TextMesh>().text = LocalLang.FixUi.IN_STORE;
                    }
                    break;
                case 100:
                    NGUITools.SetActive(upOrDown.gameObject, true);
                    upOrDown.GetComponentInChildren<TextMesh>().text = LocalLang.GET_OUT;
                    NGUITools.SetActive(storeDog.gameObject, false);
                    break;
            }
        }
        else
        {
            NGUITools.SetActive(chooseBg.gameObject, false);
            NGUITools.SetActive(upOrDown.gameObject, false);
            NGUITools.SetActive(storeDog.gameObject, false);
        }
    }

    /// <summary>
    /// Dispatches by clicked button: up/down goes to UpButton; the store button moves the dog from
    /// the floor now shown into storage, key 100.
    /// </summary>
    void OnClickButtons(GameObject t)
    {
        if (t.transform == upOrDown)
        {
            UpButton();
        }
        else if (t.transform == storeDog)
        {
            // Once the storage count reaches storage_maxdogs, the dog stays where it is and only
            // an alert is shown.
            if (StorageMgr.i.storageDic[100].Count >= DataFactory.MyUserData.storage_maxdogs)
            {
                TipDlg.i.AlertMsg(LocalLang.NO_STORAGE_CAPACITY);
                return;
            }
            // Floor index 0 maps to layer key 1 and index 1 to key 2; either way the dog also
            // leaves fDogListDic[0], which SetFamilyDic fills from keys 1 and 2.
            switch (StorageMgr.i.floor)
            {
                case 0:
                    gameData.store = 100;
                    StorageMgr.i.storageDic[100].Add(gameData);
                    StorageMgr.i.storageDic[1].Remove(gameData);
                    StorageMgr.i.fDogListDic[0].Remove(gameData);
                    StorageUI.i.FreshStorage();
                    StorageUI.i.FreshFirstFloor();
                    break;
                case 1:
                    gameData.store = 100;
                    StorageMgr.i.storageDic[100].Add(gameData);
                    StorageMgr.i.storageDic[2].Remove(gameData);
                    StorageMgr.i.fDogListDic[0].Remove(gameData);
                    StorageUI.i.FreshStorage();
                    StorageUI.i.FreshSecondFloor();
                    break;
            }
        }
    }

    /// <summary>
    /// A floor row switches between layer keys 1 and 2, refused while only one floor is open; a
    /// storage row returns to the floor now shown and rejoins fDogListDic[0].
    /// </summary>
    void UpButton()
    {
        switch (state)
        {
            case 0:
                if (StorageMgr.i.floor == 0)
                {
                    if (DataFactory.MyUserData.OnlyOneFloor)
                    {
                        TipDlg.i.AlertMsg(LocalLang.CommConst.STR_PROMPT, LocalLang.NOT_OPEN_2_FLOOR, LocalLang.OK);
                    }
                    else
                    {
                        gameData.store = 2;
                        StorageMgr.i.storageDic[1].Remove(gameData);
                        StorageMgr.i.storageDic[2].Add(gameData);
                        StorageUI.i.FreshFirstFloor();
                    }
                }
                else
                {
                    gameData.store = 1;
                    StorageMgr.i.storageDic[2].Remove(gameData);
                    StorageMgr.i.storageDic[1].Add(gameData);
                    StorageUI.i.FreshSecondFloor();
                }
                break;
            case 100:
                // The dog leaves storage before its target is checked, so the one-floor refusal
                // below must add it back, and it then sits at the end of the storage list.
                StorageMgr.i.storageDic[100].Remove(gameData);
                if (StorageMgr.i.floor == 0)
                {
                    gameData.store = 1;
                    StorageMgr.i.storageDic[1].Add(gameData);
                    StorageMgr.i.fDogListDic[0].Add(gameData);
                    StorageUI.i.FreshFirstFloor();
                }
                else
                {
                    if (DataFactory.MyUserData.OnlyOneFloor)
                    {
                        StorageMgr.i.storageDic[100].Add(gameData);
                        TipDlg.i.AlertMsg(LocalLang.CommConst.STR_PROMPT, LocalLang.NOT_OPEN_2_FLOOR, LocalLang.OK);
                        return;
                    }
                    gameData.store = 2;
                    StorageMgr.i.storageDic[2].Add(gameData);
                    StorageMgr.i.fDogListDic[0].Add(gameData);
                    StorageUI.i.FreshSecondFloor();

                }
                // Reached only when the dog really left storage, so the left list drops its row.
                StorageUI.i.FreshStorage();
                break;
        }
    }
}
