/*
 * Lazy singleton for family lists keyed by a string index, per-index end flags and counts, the
 * player's own family and membership, and a fixed level-to-value table for levels 1 to 5.
 */
using UnityEngine;
using System.Collections.Generic;

public class FamilyMgr{

    private static FamilyMgr _i;

    /// <summary>
    /// A single space is the starting key, seeded in Init with end flag false and count 0.
    /// </summary>
    public const string DEFAULT_INDEX = " ";

    public string s_index = DEFAULT_INDEX;

    public FamilyInfo self_familyInfo;
    public FamilyPerson selfInfo;

    public Dictionary<string, List<FamilyInfo>> familiesDic;
    public Dictionary<string, bool> familiesEndDic;
    public Dictionary<string, int> familiesCountDic;
     
    public Dictionary<int, int> familyFixDic;

    public static FamilyMgr i
    {
        get
        {
            if (_i == null)
            {
                _i = new FamilyMgr();
                _i.Init();
            }
            return _i;
        }
    }

    private void Init()
    {
        familiesDic = new Dictionary<string, List<FamilyInfo>>();
        familiesEndDic = new Dictionary<string, bool>();
        familiesCountDic = new Dictionary<string, int>();

        s_index = DEFAULT_INDEX;
        familiesEndDic[s_index] = false;
        familiesCountDic[s_index] = 0;

        familyFixDic = new Dictionary<int, int>();
        // Levels outside 1 to 5 have no entry, so indexing them throws.
        familyFixDic.Add(1,150);
        familyFixDic.Add(2,210);
        familyFixDic.Add(3,280);
        familyFixDic.Add(4,360);
        familyFixDic.Add(5,450);
    }

    public static void GC()
    {
        _i = null;
    }
}
