/*
 * Handles server replies for the family post module. A successful command "1" reply is parsed into
 * FamilyPostAuthory records and stored in FamilyPostMgr.i.postAuthoryDic, keyed by post id. The
 * fetched flag is then set, and whichever of FPostMgrUI, FMembermgrUI and FMemberLookUI is active
 * is refreshed. Failures are passed only to the base handler.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// 家族职位模块处理方法
/// </summary>
public class FamilyPostAction : AbstractBaseAction
{
    public override void DoSuccess(JSONObject json)
    {
        base.DoSuccess(json);
        string cmd = json.GetSend<string>("cmd");
        switch (cmd)
        {
            case "1"://加载职位权限
                ArrayList datalist = json.GetRecd<ArrayList>("familyPostData");
                // An empty list returns before ParseList, so isGetFromNet keeps its old value and
                // no screen is refreshed.
                if (datalist.Count == 0)
                {
                    return;
                }
                ParseList(datalist);
                if (FPostMgrUI.i != null && FPostMgrUI.i.isAct)
                {
                    FPostMgrUI.i.FreshUI();
                }
                if (FMembermgrUI.i != null && FMembermgrUI.i.isAct)
                {
                    FMembermgrUI.i.FreshUI();
                }
                if (FMemberLookUI.i != null && FMemberLookUI.i.isAct)
                {
                    FMemberLookUI.i.FreshUI();
                }
                break;
        }
    }

    public override void DoFail(JSONObject json)
    {
        base.DoFail(json);
    }

    public static void ParseList(ArrayList list)
    {
        foreach (Hashtable table in list)
        {
            FamilyPostAuthory post = ParseTable(table);
            // The indexer assignment replaces an existing entry with the same post id instead of
            // throwing, so a repeated load overwrites earlier records.
            FamilyPostMgr.i.postAuthoryDic[post.postId] = post;
        }
        FamilyPostMgr.i.isGetFromNet = true;
    }

    public static FamilyPostAuthory ParseTable(Hashtable table)
    {
        FamilyPostAuthory post = new FamilyPostAuthory();
        post.postId = CommonUtils.GetVal<int>(table, "post");
        post.postName = CommonUtils.GetVal<string>(table, "post_name");
        // The post name arrives Base64 encoded and is decoded in place right after it is read.
        post.postName = CommonUtils.Base64Decode(post.postName);
        post.authory = CommonUtils.GetVal<int>(table, "post_limit");
        return post;
    }
}
