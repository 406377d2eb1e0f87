/*
 * On first access, builds two lists of facility levels from the player's family record: key 0 from
 * device_store and key 1 from device_shop. Each '|'-separated value becomes the contribution of
 * the next level, and levels missing up to five are filled with zero. GC drops the instance, so
 * the next access rebuilds both lists from the family data current at that time.
 */
using UnityEngine;
using System.Collections.Generic;

public class FDeviceMgrMsg {

    private static FDeviceMgrMsg _i;

    public Dictionary<int, List<DeviceInfo>> fdeviceMsgDic; //0-左侧，仓库 1-右侧，商店

    /// <summary>
    /// Lazy singleton; Init runs once per instance, so later changes to the family record appear
    /// only after GC.
    /// </summary>
    public static FDeviceMgrMsg i 
    {
        get
        {
            if (_i == null)
            {
                _i = new FDeviceMgrMsg();
                _i.Init();
            }
            return _i;
        }
    }

    public void Init()
    {
        fdeviceMsgDic = new Dictionary<int, List<DeviceInfo>>();
        //左侧设施
        List<DeviceInfo> left = new List<DeviceInfo>();
        // With no family record or an empty string, levels 1 to 5 all get contribution 0.
        if (FamilyMgr.i.self_familyInfo == null
                            || string.IsNullOrEmpty(FamilyMgr.i.self_familyInfo.device_store))
        {
            for (int i = 0; i < 5; i++)
            {
                DeviceInfo ff_leftLvMsg = new DeviceInfo();
                ff_leftLvMsg.lv = i + 1;
                ff_leftLvMsg.juanxian = 0;
                left.Add(ff_leftLvMsg);
            }
        }
        else
        {
            left.Clear();

            // Entry i becomes level i+1. For "30|12", level 1 gets 30 and level 2 gets 12, and
            // levels 3 to 5 are added below with 0; more than five entries are all kept.
            string[] contastors = FamilyMgr.i.self_familyInfo.device_store.Split('|');
            for (int i = 0; i < contastors.Length; i++)
			{
                DeviceInfo ff_leftLvMsg = new DeviceInfo();
                ff_leftLvMsg.lv = i + 1;
                ff_leftLvMsg.juanxian = CommonUtils.ParseInt(contastors[i]);
                left.Add(ff_leftLvMsg);
			}
            if (left.Count < 5)
            {
                int contastorsCount = left.Count;
                for (int i = contastorsCount; i < 5; i++)
                {
                    DeviceInfo ff_leftLvMsg = new DeviceInfo();
                    ff_leftLvMsg.lv = i + 1;
                    ff_leftLvMsg.juanxian = 0;
                    left.Add(ff_leftLvMsg);
                }
            }
        }
        
        fdeviceMsgDic[0] = left;

        //右侧设施
        List<DeviceInfo> right = new List<DeviceInfo>();
        if (FamilyMgr.i.self_familyInfo == null
                            || string.IsNullOrEmpty(FamilyMgr.i.self_familyInfo.device_shop))
        {
            for (int i = 0; i < 5; i++)
            {
                DeviceInfo ff_rightLvMsg = new DeviceInfo();
                ff_rightLvMsg.lv = i + 1;
                ff_rightLvMsg.juanxian = 0;
                right.Add(ff_rightLvMsg);
            }
        }
        else
        {
            right.Clear();

            // Same parsing and padding as the store list, applied to device_shop.
            string[] shopstors = FamilyMgr.i.self_familyInfo.device_shop.Split('|');
            for (int i = 0; i < shopstors.Length; i++)
            {
                DeviceInfo ff_rightLvMsg = new DeviceInfo();
                ff_rightLvMsg.lv = i + 1;
                ff_rightLvMsg.juanxian = CommonUtils.ParseInt(shopstors[i]);
                right.Add(ff_rightLvMsg);
            }
            if (right.Count < 5)
            {
                int shopstorsCount = right.Count;
                for (int i = shopstorsCount; i < 5; i++)
                {
                    DeviceInfo ff_rightLvMsg = new DeviceInfo();
                    ff_rightLvMsg.lv = i + 1;
                    ff_rightLvMsg.juanxian = 0;
                    right.Add(ff_rightLvMsg);
                }
            }
        }
        fdeviceMsgDic[1] = right;
    }

    /// <summary>
    /// Clears the cached instance; the next access to i builds a new one.
    /// </summary>
    public static void GC()
    {
        _i = null;
    }
    
}
