/*
 * Tracks one crop on a cell: ids, care count, growth stage, care flags and time windows. SetInfo
 * loads a crop from its string id as a seedling needing water, and ResetInfo clears the cell back
 * to no crop. The read-only properties derive quality, harvest readiness, the next stage and
 * whether the fertilizer or insect window is open.
 */
using System;
using UnityEngine;

/// <summary>
/// 界面上作物的信息
/// 以及成熟时间
/// </summary>
public class PlantInfo
{
    /// <summary>
    /// Numeric form of plantSid, set by SetInfo through CommonUtils.ParseInt16.
    /// </summary>
    public int plantNid = 0;
    /// <summary>
    /// 被CARE的次数
    /// </summary>
    public int iCareCount = 0;

    /// <summary>
    /// Empty means no crop; CanHarvest and LandCellAttr.CanUse both test this.
    /// </summary>
    public string plantSid = string.Empty;
    public string plantName = string.Empty;

    /// <summary>
    /// 状态
    /// </summary>
    public GrowStage growStage = GrowStage.PLANT_GROW_STAGE_NONE;
    /// <summary>
    /// 判断质量
    /// </summary>
    public PlantQuality Quality
    {
        // A care count of 0 or 1 gives normal and 2 or 3 gives well; 4 or more, and any negative
        // count, fall through to good. For example 3 yields PQ_WELL and 5 yields PQ_GOOD.
        get
        {
            if (iCareCount >= 0 && iCareCount <= 1)
            {
                return PlantQuality.PQ_NORMAL;
            }
            else if (iCareCount >= 2 && iCareCount <= 3)
            {
                return PlantQuality.PQ_WELL;
            }
            else
            {
                return PlantQuality.PQ_GOOD;
            }
        }
    }

    public bool isHarvested = false;
    public bool isWatered = false;

    /// <summary>
    /// 施肥
    /// </summary>
    public DateTime fertilizeTMBegin;
    public DateTime fertilizeTMEnd;

    /// <summary>
    /// 除虫
    /// </summary>
    public DateTime insectsTMBegin;
    public DateTime insectsTMEnd;

    /// <summary>
    /// 坏的时间
    /// </summary>
    public DateTime badTime;
    /// <summary>
    /// 死亡时间
    /// </summary>
    public DateTime dieTM;
    /// <summary>
    /// 上次qeq的收获时间
    /// 用来标定7天的时间
    /// </summary>
    public DateTime lastQeqHarvestTM;
    public bool isFertilized = false;
    public bool isInsects = false;
    public bool isNeedInsects = false;
    public bool isNeedFertilize = false;
    public bool isNeedWatered = false;

    /// <summary>
    /// DateTime fields keep their default value, so both duration checks report false until SetInfo
    /// or ResetInfo sets them.
    /// </summary>
    public PlantInfo()
    {
        plantNid = 0;
        iCareCount = 0;
        plantSid = string.Empty;
        plantName = string.Empty;
        growStage = GrowStage.PLANT_GROW_STAGE_NONE;
        isHarvested = false;
        isWatered = false;
        isFertilized = false;
        isInsects = false;
        isNeedInsects = false;
        isNeedFertilize = false;
        isNeedWatered = false;
    }

    /// <summary>
    /// Needs a mature stage, no harvest yet and a crop id.
    /// </summary>
    public bool CanHarvest
    {
        get
        {
            if (growStage == GrowStage.PLANT_GROW_STAGE_MATURE
                && !isHarvested && plantSid != string.Empty)
            {
                return true;
            }
            return false;
        }
    }

    public GrowStage nextStage
    {
        get
        {
            // Seeding moves through the two TO_ stages and half-mature to mature, then mature goes
            // to DIE, which stays DIE; NONE or any other stage maps to NONE.
            switch (growStage)
            {
                case GrowStage.PLANT_GROW_STAGE_SEEDING:
                    return GrowStage.PLANT_GROW_STAGE_TO_HALF_MATURE;
                case GrowStage.PLANT_GROW_STAGE_TO_HALF_MATURE:
                    return GrowStage.PLANT_GROW_STAGE_HALF_MATURE;
                case GrowStage.PLANT_GROW_STAGE_HALF_MATURE:
                    return GrowStage.PLANT_GROW_STAGE_TO_MATURE;
                case GrowStage.PLANT_GROW_STAGE_TO_MATURE:
                    return GrowStage.PLANT_GROW_STAGE_MATURE;
                case GrowStage.PLANT_GROW_STAGE_MATURE:
                    return GrowStage.PLANT_GROW_STAGE_DIE;
                case GrowStage.PLANT_GROW_STAGE_DIE:
                    return GrowStage.PLANT_GROW_STAGE_DIE;
                default:
                    return GrowStage.PLANT_GROW_STAGE_NONE;
            }
        }

    }

    public bool inFertilizeDuration
    {
        get
        {
            // Both ends are inclusive; SetInfo and ResetInfo set begin and end to the same moment,
            // so the window reports false until its ends are set further apart.
            if (DateTime.Now >= fertilizeTMBegin && DateTime.Now <= fertilizeTMEnd)
            {
                return true;
            }
            return false;
        }
    }

    public bool inInsectsDuration
    {
        get
        {
            if (DateTime.Now >= insectsTMBegin && DateTime.Now <= insectsTMEnd)
            {
                return true;
            }

            return false;
        }
    }

    public void SetInfo(string pltID)
    {
        // An empty string or a single space clears the crop through ResetInfo instead.
        if (pltID != string.Empty && pltID != " ")
        {
            
            plantNid = CommonUtils.ParseInt16(pltID);
            plantSid = pltID;
            // The name is looked up in ItemMgr by the same string id.
            plantName = ItemMgr.i[pltID].name;
            growStage = GrowStage.PLANT_GROW_STAGE_SEEDING;
            isHarvested = false;
            isWatered = false;
            isFertilized = false;
            isInsects = false;
            isNeedInsects = false;
            isNeedFertilize = false;
            // A fresh seedling starts needing water; iCareCount and lastQeqHarvestTM are left as
            // they were.
            isNeedWatered = true;

            fertilizeTMBegin = DateTime.Now;
            fertilizeTMEnd = DateTime.Now;
            insectsTMBegin = DateTime.Now;
            insectsTMEnd = DateTime.Now;
            badTime = DateTime.Now;
            dieTM = DateTime.Now;
        }
        else
        {
            
            ResetInfo();
        }
    }

    /// <summary>
    /// Zeroes iCareCount but, unlike SetInfo, leaves badTime and lastQeqHarvestTM unchanged; no
    /// method here sets lastQeqHarvestTM. Stage NONE makes CanHarvest false.
    /// </summary>
    public void ResetInfo()
    {
        plantNid = 0;
        iCareCount = 0;
        plantSid = string.Empty;
        plantName = string.Empty;
        growStage = GrowStage.PLANT_GROW_STAGE_NONE;
        isHarvested = false;
        isWatered = false;
        isFertilized = false;
        isInsects = false;
        isNeedInsects = false;
        isNeedFertilize = false;
        isNeedWatered = false;
        fertilizeTMBegin = DateTime.Now;
        fertilizeTMEnd = DateTime.Now;
        insectsTMBegin = DateTime.Now;
        insectsTMEnd = DateTime.Now;
        dieTM = DateTime.Now;
    }
}
