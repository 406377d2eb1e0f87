/*
 * Builds the family permission tables: eight bit-valued permissions with localized names, a list
 * copy of them with isHave cleared, and six default posts, ids 100 to 105, each with a permission
 * mask. Init must build authoryDic first, because the list is copied from it. GC drops the
 * instance, so the next access rebuilds the defaults and resets isGetFromNet to false.
 */
using UnityEngine;
using System.Collections.Generic;

public class FamilyPostAuthory
{
    public int postId;
    public string postName;
    /// <summary>
    /// Bitmask over the authoryDic keys; 255 sets all eight bits, 1 through 128.
    /// </summary>
    public int authory;
}

public class FamilyAuthory
{
    public string name;
    public int id;
    /// <summary>
    /// Set false for every entry when the list is built.
    /// </summary>
    public bool isHave;
}


public class FamilyPostMgr {
    private static FamilyPostMgr _i;

    // key - 权限码 value - 名称
    public Dictionary<int, string> authoryDic;

    public Dictionary<int, FamilyPostAuthory> postAuthoryDic;

    public List<FamilyAuthory> familyAuthoryList;

    public bool isGetFromNet;

    public static FamilyPostMgr i
    {
        get
        {
            if (_i == null)
            {
                _i = new FamilyPostMgr();
                _i.Init();
            }
            return _i;
        }
    }

    private void Init()
    {
        SetAuthoryDic();
        SetFamilyAuthoryList();

        SetDefaultPostAuthoryDic();
        isGetFromNet = false;
    }

    /// <summary>
    /// Each entry gets a fresh FamilyAuthory, so changing isHave in the list leaves authoryDic
    /// unchanged.
    /// </summary>
    private void SetFamilyAuthoryList()
    {
        familyAuthoryList = new List<FamilyAuthory>();

        foreach (var item in authoryDic)
        {
            FamilyAuthory authory = new FamilyAuthory();
            authory.id = item.Key;
            authory.name = item.Value;
            authory.isHave = false;
            if (authory.id != 105)
            {
                familyAuthoryList.Add(authory);
            }
        }
    }

    /// <summary>
    /// Keys are single bits, 1, 2, 4 up to 128, so a mask can combine them: 1 + 8 = 9 grants post
    /// changes and the declaration.
    /// </summary>
    private void SetAuthoryDic()
    {
        authoryDic = new Dictionary<int, string>();
        authoryDic.Add(1, LocalLang.FAMILY_UPDOWN_POST);
        authoryDic.Add(2, LocalLang.FAMILY_RECRUIT);
        authoryDic.Add(4, LocalLang.FAMILY_DEL_MEMBER);
        authoryDic.Add(8, LocalLang.FAMILY_DECLARATION);
        authoryDic.Add(16, LocalLang.FAMILY_GONGGAO);
        authoryDic.Add(32, LocalLang.FAMILY_UPLVL_TAG);
        authoryDic.Add(64, LocalLang.FAMILY_PIC_MGR);
        authoryDic.Add(128, LocalLang.FAMILY_SHESHI_MGR);
    }

    /// <summary>
    /// Only the leader, post 100, gets 255, every permission; posts 101 to 105 start at 0, none.
    /// </summary>
    private void SetDefaultPostAuthoryDic()
    {
        postAuthoryDic = new Dictionary<int, FamilyPostAuthory>();

        FamilyPostAuthory leader = new FamilyPostAuthory();
        leader.postId = 100;
        leader.postName = LocalLang.FAMILY_POST_LEADER;
        leader.authory = 255;
        postAuthoryDic.Add(leader.postId, leader);
         
        FamilyPostAuthory fuleader = new FamilyPostAuthory();
        fuleader.postId = 101;
        fuleader.postName = LocalLang.FAMILY_POST_FU_LEADER;
        fuleader.authory = 0;
        postAuthoryDic.Add(fuleader.postId, fuleader);
         
        FamilyPostAuthory mem1 = new FamilyPostAuthory();
        mem1.postId = 102;
        mem1.postName = LocalLang.FAMILY_POST_1_MEM;
        mem1.authory = 0;
        postAuthoryDic.Add(mem1.postId, mem1);
         
        FamilyPostAuthory mem2 = new FamilyPostAuthory();
        mem2.postId = 103;
        mem2.postName = LocalLang.FAMILY_POST_2_MEM;
        mem2.authory = 0; 
        postAuthoryDic.Add(mem2.postId, mem2);
         
        FamilyPostAuthory mem3 = new FamilyPostAuthory();
        mem3.postId = 104;
        mem3.postName = LocalLang.FAMILY_POST_3_MEM;
        mem3.authory = 0;
        postAuthoryDic.Add(mem3.postId, mem3);
         
        FamilyPostAuthory omem = new FamilyPostAuthory();
        omem.postId = 105;
        omem.postName = LocalLang.FAMILY_POST_O_MEM;
        omem.authory = 0;
        postAuthoryDic.Add(omem.postId, omem);
    }

    public static void GC()
    {
        _i = null;
    }
}
