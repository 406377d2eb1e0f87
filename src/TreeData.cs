using System;
using System.Collections.Generic;

/// <summary>
/// The money tree's state from "upda": watering ("tr_ttl_ts", "tr_i_td_ts", "tr_td_ts"), shaking ("s_tr_t",
/// "s_c_b_t", "t_u") and the divine and golden fruits with the friends picking them ("ft", "fppl", "fpst", "gfppl",
/// "gfpt").
/// </summary>
public class TreeData
{
    public class WaterData
    {
        /// <summary>Times this user watered today.</summary>
        public int m_nMyWaterTime;
        /// <summary>Times the tree was watered today.</summary>
        public int m_nTotalTimes;
    }

    public class ShakeData
    {
        public int m_nMyShakeTimes;
        /// <summary>Shakes paid with bones.</summary>
        public int m_nShakeByBoneTimes;
        /// <summary>Friends who shook the tree today, by user id.</summary>
        public Dictionary<string, int> m_shakeFriend = new Dictionary<string, int>();
    }

    public class FruitInfo
    {
        public bool m_bHavaFruit;
        /// <summary>User ids of the friends picking.</summary>
        public List<string> m_pickList = new List<string>();
        public bool m_bStartPick;
        public DateTime m_fStartPickTime;
    }

    public class FruitData
    {
        public FruitInfo m_myFruitInfo = new FruitInfo();
        public FruitInfo m_myGoldFruitInfo = new FruitInfo();
    }

    /// <summary>Times the tree has been watered in all.</summary>
    public int m_nTotalWaterTime;
    public WaterData m_waterData = new WaterData();
    public ShakeData m_shakeTreeData = new ShakeData();
    public FruitData m_fruitData = new FruitData();

    /// <summary>A new day: today's watering and shaking counts start again.</summary>
    public void Reset()
    {
        m_waterData.m_nMyWaterTime = 0;
        m_waterData.m_nTotalTimes = 0;
        m_shakeTreeData.m_nMyShakeTimes = 0;
        m_shakeTreeData.m_nShakeByBoneTimes = 0;
        m_shakeTreeData.m_shakeFriend.Clear();
    }
}
