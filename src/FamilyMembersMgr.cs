/*
 * Lazy singleton holding family member data under two integer keys, 105 and 106, each with a
 * string-keyed member dictionary and a list. The size properties count the dictionaries, not the
 * lists. GC discards everything, so the next access starts empty.
 */
using UnityEngine;
using System.Collections.Generic;

public class FamilyMembersMgr
{
    private static FamilyMembersMgr _i;

    /// <summary>
    /// Only keys 105 and 106 exist after Init; indexing any other key throws KeyNotFoundException.
    /// </summary>
    public Dictionary<int, Dictionary<string, FamilyPerson>> fmembersDic;
    public Dictionary<int, List<FamilyPerson>> currentListDic;
    public Dictionary<int, System.DateTime> fmemLastTimeDic;
    /// <summary>
    /// 正式成员数
    /// </summary>
    public int officialSize
    {
        get
        {
            return fmembersDic[105].Count;
        }
    }

    /// <summary>
    /// Counts the 106 dictionary, so it reads 0 right after Init.
    /// </summary>
    public int applyingSize
    {
        get
        {
            return fmembersDic[106].Count;
        }
    }

    public static FamilyMembersMgr i 
    {
        get
        {
            if (_i == null)
            {
                _i = new FamilyMembersMgr();
                _i.Init();
            }
            return _i;
        }
    }

    private void Init()
    {
        fmembersDic = new Dictionary<int, Dictionary<string, FamilyPerson>>();
        fmembersDic.Add(105, new Dictionary<string, FamilyPerson>());
        fmembersDic.Add(106, new Dictionary<string, FamilyPerson>());

        currentListDic = new Dictionary<int, List<FamilyPerson>>();
        currentListDic.Add(106, new List<FamilyPerson>());

        currentListDic.Add(105, new List<FamilyPerson>());

        fmemLastTimeDic = new Dictionary<int, System.DateTime>();
    }

    public static void GC()
    {
        _i = null;
    }
}
