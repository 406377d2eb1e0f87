/*
 * Handles activity and lottery replies by the sent cmd. A plain draw (cmd 1) passes the landing
 * index, the money table and any won item to the lottery panel and the bag, each only when its key
 * is present. Commands 2 and 3 are parsed by NActivityMgr as init and get messages.
 */
using System.Collections;
using UnityEngine;

public class LotteryMsgReceive : AbstractBaseAction
{
    public override void DoSuccess(JSONObject json)
    {
        base.DoSuccess(json);
        Debug.Log("[LotteryMsgReceive]  成功收到活动消息");
        string cmd = json.GetSend<string>("cmd");
        Debug.Log("[LotteryMsgReceive]  cmd " + cmd);
        switch (cmd)
        {
            case "1":     //普通抽奖            
                {
                    int index;
                    // The index is read from the key lndex and set as the final index of the draw
                    // on the panel.
                    if(json.RecdHasKey("lndex"))
                    {
                        index = json.GetRecd<int>("lndex");
                        Debug.Log("index ==            " + index);
                        LotteryPanelCtrl.SetFinalIndex(index);
                    }                    
                    if (json.RecdHasKey("md"))
                    {
                        var ht = json.GetRecd<Hashtable>("md");
                        // A null money table is skipped, and the panel's money is left unchanged.
                        if (ht != null)
                        {
                            LotteryPanelCtrl.i.SetMoney(ht);
                        }
                    }
                    if (json.RecdHasKey("bd"))
                    {
                        Debug.Log("得到物品");                        
                        // Unlike in gift replies, bd here is a single item table rather than a
                        // list. The item is added to the bag without being placed in the scene.
                        var bd = json.GetRecd<Hashtable>("bd");
                        string itemId = CommonUtils.GetVal<string>(bd, "i");
                        Debug.Log("itemID ==            " + itemId );
                        string idx = CommonUtils.GetVal<string>(bd, "idx");
                        Debug.Log("idx ==               " + idx);                        
                        BagMgr.i.AddItem(itemId, idx);                       
                    }
                }
                break;
            case "2":
                NActivityMgr.i.ParseInitMsg(json);
                break;
            case "3":
                NActivityMgr.i.ParseGetMsg(json);
                break;
        }        
    }

    public override void DoFail(JSONObject json)
    {
        base.DoSuccess(json);
    }
    
}
