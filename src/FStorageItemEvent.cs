/*
 * Displays one pet entry in a family storage list and moves that pet between the player's own
 * stores and the shared storage. Awake gives the entry its fonts and a private copy of the photo
 * material. InitUI then fills the entry from data. Selected shows or hides the highlight and an
 * action label chosen by state. InputGetOut checks the requirements, moves data between
 * StorageMgr's lists, and refreshes both panels of FStorageUI.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// 家族仓库item管理类
/// </summary>
#region 家族仓库ITEM
public class FStorageItemEvent : MonoBehaviour
{
    #region 变量
    /// <summary>
    /// Picks the action: 0 shows the put-in label and runs the put-in branch, 1 does the same for
    /// take-out; any other value does neither.
    /// </summary>
    [HideInInspector]
    public int state = 0;
    public TextMesh txt_dogName;
    public TextMesh txt_dogLv;
    public UISprite dogSex;
    public UISlider lvProgress;
    public UITexture dogPhoto;
    public Material photoMat;
    public Transform inOrOut;
    public TextMesh txt_inOrOut;
    public Transform chooseBg;
    #endregion 

    /// <summary>
    /// Must be set before InitUI; InitUI reads its fields and InputGetOut moves this same object
    /// between lists.
    /// </summary>
    public GameData data;

    public FStorageItemEvent()
    {

    }
    public void Awake()
    {
        InitFont();
    }
    public void InitFont()
    {
        txt_dogName.font = Global.i.nFont;
        txt_dogName.renderer.material = Global.i.nFontMat;
        txt_dogLv.font = Global.i.nFont;
        txt_dogLv.renderer.material = Global.i.nFontMat;
        txt_inOrOut.font = Global.i.nFont;
        txt_inOrOut.renderer.material = Global.i.nFontMat;
        // Instantiate makes a copy, so setting mainTexture in InitUI changes only this entry's
        // photo and not the shared photoMat.
        Material mat = (Material)GameObject.Instantiate(photoMat);
        dogPhoto.material = mat;
    }
    public void InitUI()
    {
        //已经收集到的
        #region 头像
        txt_dogName.text = data.Name;

        txt_dogLv.text = data.Level.ToString();

        if (data.IsBoy)
        {
            dogSex.spriteName = "sex_b";
        }
        else
        {
            dogSex.spriteName = "sex_g";
        }

        // The cast avoids integer division: DogExp 30 and MaxExp 120 give 0.25 instead of 0.
        lvProgress.sliderValue = (float)data.DogExp / data.MaxExp;

        dogPhoto.material.mainTexture = ResRef.i.dogPics(data.type);
        #endregion

        Selected(false);
    }

    public void Selected(bool isShow)
    {
        NGUITools.SetActive(chooseBg.gameObject, isShow);
        NGUITools.SetActive(inOrOut.gameObject, isShow);
        if (isShow)
        {
            // Any state other than 0 or 1 leaves the label text as it was.
            if (state == 0)
            {
                txt_inOrOut.text = LocalLang.PUT_IN;
            }
            else if (state == 1)
            {
                txt_inOrOut.text = LocalLang.GET_OUT;
            }
        }

        
    }

    /// <summary>
    /// 放入或拿出交互 state==0时为放入
    /// </summary>
    void InputGetOut()
    {
        if (state == 0)
        {
            int juanxianVal = 0;
            // Finds the device entry whose lv matches the family storage level; if none matches,
            // the required value stays 0 and the check below always passes.
            for (int i = 0; i < FDeviceMgrMsg.i.fdeviceMsgDic[0].Count; i++)
            {
                DeviceInfo dInfo = FDeviceMgrMsg.i.fdeviceMsgDic[0][i];
                if (dInfo.lv == FamilyMgr.i.self_familyInfo.f_storage_lv)
                {
                    juanxianVal = dInfo.juanxian;
                    break;
                }
            }
            if (FamilyMgr.i.selfInfo.t_juanxian < juanxianVal)
            {
                TipDlg.i.AlertMsg(LocalLang.CommConst.STR_PROMPT, LocalLang.JUAN_NOT_ENOUGH, LocalLang.OK);
                return;
            }

            // DateTime.Parse throws if expire_time cannot be parsed; an expiry at or before the
            // current moment blocks the deposit.
            DateTime periodTime = DateTime.Parse(FamilyMgr.i.self_familyInfo.expire_time);
            DateTime cuttime = DateTime.Now;
            if ((periodTime - cuttime).TotalSeconds <= 0)
            {
                TipDlg.i.AlertMsg(LocalLang.CommConst.STR_PROMPT, LocalLang.FIX_MONEY_LEAD, LocalLang.OK);
                return;
            }


            if (StorageMgr.i.fDogListDic[1].Count >= StorageMgr.i.storageMaxDogs[200])
            {
                TipDlg.i.AlertMsg(LocalLang.NO_STORAGE_CAPACITY);
                return;
            }
            //修改家族狗数据为家族仓库数据 
            StorageMgr.i.storageDic[data.store].Remove(data);
            StorageMgr.i.fDogListDic[0].Remove(data);
            StorageMgr.i.fDogListDic[1].Add(data);
            StorageMgr.i.storageDic[200].Add(data);
            data.tmpStore = 200;
            FStorageUI.i.FreshLeftUI();
            FStorageUI.i.FreshRightUI();
        }
        else if (state == 1)
        {
            //修改家族狗为普通狗
            StorageMgr.i.fDogListDic[1].Remove(data);
            StorageMgr.i.storageDic[200].Remove(data);

            // Store 1 counts as full when it reaches either limit: with 5 pets, liveDogCnt 5 and a
            // maximum of 8, it is full.
            if (StorageMgr.i.storageDic[1].Count >= DataFactory.MyUserData.liveDogCnt || StorageMgr.i.storageDic[1].Count >= StorageMgr.i.storageMaxDogs[1])
            {
                // With store 1 full, a one-floor house refuses the pet; otherwise it goes to store 2.
                if (DataFactory.MyUserData.OnlyOneFloor)
                {
                    // Puts the pet back into the two lists it was removed from above, so a refused
                    // withdrawal leaves the lists unchanged.
                    StorageMgr.i.fDogListDic[1].Add(data);
                    StorageMgr.i.storageDic[200].Add(data);
                    //一层都没有开放
                    TipDlg.i.AlertMsg(LocalLang.CommConst.STR_PROMPT, LocalLang.FLOOR_1_FULL, LocalLang.OK);
                    return;
                }
                data.store = 2;
                data.tmpStore = 2; 
            }
            else
            {
                data.store = 1;
                data.tmpStore = 1;
            }
            StorageMgr.i.fDogListDic[0].Add(data);
            StorageMgr.i.storageDic[data.store].Add(data);

            FStorageUI.i.FreshRightUI();
            FStorageUI.i.FreshLeftUI();
        }
    }
}
#endregion
