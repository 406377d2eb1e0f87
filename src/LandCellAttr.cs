/*
 * Stores per-cell land state. landCellAttrEx pairs a cell with a string index, and LandCellAttr
 * holds unlock status, plant, price and dates, taking its price from FarmManager.BuyConditions
 * when constructed.
 */
using System;
using UnityEngine;

/// <summary>
/// 本地玩家土地信息存储和逻辑
/// 初始化时先读取内存
/// 内存没有则读取后台
/// 后台无则读取Global常量值
/// </summary>
public class landCellAttrEx
{
    public LandCellAttr attr;
    public string index;
}

public class LandCellAttr
{
    //土地的唯一标识
    public int cellID;
    //是否解锁
    public bool isUnLocked;
    //植物的信息
    public PlantInfo plantInfo;

    //种植相关信息
    public BuyCondition buyCondtion;

    //土地枯萎的的时间信息
    public DateTime badTime;

    /// <summary>
    /// 上次点击的时间--振动用
    /// </summary>
    public DateTime lastClickTime;

    /// <summary>
    /// The default cell is id 0, locked, with the price of entry 0.
    /// </summary>
    public LandCellAttr()
    {
        cellID = 0;
        isUnLocked = false;
        plantInfo = new PlantInfo();
        buyCondtion = FarmManager.BuyConditions[0];
        badTime = DateTime.Now;
        lastClickTime = DateTime.Now;
    }

    public LandCellAttr(int index)
    {
        cellID = index;
        // Cells 0 and 1 start unlocked; index must be a valid BuyConditions index.
        if (index < 2) //0,1 无需购买
        {
            isUnLocked = true;
        }
        else
        {
            isUnLocked = false;
        }

        plantInfo = new PlantInfo();
        buyCondtion = FarmManager.BuyConditions[index];
        badTime = DateTime.Now;
        lastClickTime = DateTime.Now;
    }

    /// <summary>
    /// 可在种植
    /// </summary>
    public bool CanUse
    {
        // badTime starts at construction time, so a new cell reports false until badTime is moved
        // later.
        get
        {
            if (isUnLocked && plantInfo.plantSid == string.Empty && DateTime.Now < badTime)
            {
                return true;
            }
            return false;
        }
    }
}
