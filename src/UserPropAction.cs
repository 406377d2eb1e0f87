/*
 * Applies the server's reply to a user property request. The branch is chosen by the "cmd" value
 * that was sent, not by anything in the reply. Each case updates a few fields on
 * DataFactory.MyUserData or starts a visual effect. Case "8" re-runs
 * UserDataAction.ParseUserPropData before syncing the family post. An unknown command does nothing
 * beyond base.DoSuccess.
 */
using System.Collections;
using System;
using UnityEngine;

public class UserPropAction : AbstractBaseAction
{
    public UserPropAction()
    {
    }

    public override void DoSuccess(JSONObject json)
    {
        base.DoSuccess(json);

        string cmd = json.GetSend<string>("cmd");
        switch (cmd)
        {
            case "1"://幸运大转盘
                {
                    // Power changes only when the reply carries "p", and the value arrives as a
                    // string.
                    if (json.RecdHasKey("p"))
                    {
                        DataFactory.MyUserData.power = CommonUtils.ParseInt(json.GetRecd<string>("p"));
                    }
                    break;
                }
            case "3"://金骨头商品列表
                Hashtable mdd = json.GetRecd<Hashtable>("md"); //金币骨头数据
                DataFactory.MyUserData.rmbMoney = CommonUtils.GetVal<int>(mdd, "rmb");
                break;
            case "4":
                {
                    DataFactory.MyUserData.love = CommonUtils.ParseInt(json.GetRecd<string>("love"));
                    FixUi.FreshTxtLove();
                }
                break;
            case "6"://育种
                {
                    // The dog comes from the sent data, and coins drop at its position using the
                    // sent "mpk" amount.
                    GameData gd = json.GetSend<GameData>("dd");

                    int moneyAdd = json.GetSend<int>("mpk");
                    ItemFactory.DropCoin(DogMgr.i.GetDog(gd.key).transform.position, moneyAdd,"dog");
                    break;
                }
            case "9"://收圣诞奖励
                Debug.Log("收到服务器拜年消息");
                Hashtable bd = json.GetRecd<Hashtable>("bd");
                // The item is added to the bag only when ItemMgr knows its id. The sub-type check
                // then chooses between dropping a bonus at the selected dog and showing an alert
                // with the item name. InterUI.GC runs even when "bd" is missing.
                if (bd != null)
                {
                    string itemId = CommonUtils.GetVal<string>(bd, "i");
                    string idx = CommonUtils.GetVal<string>(bd, "idx");
                    Debug.Log("得到" + itemId);
                    StdItem st = ItemMgr.i[itemId];
                    if (st != null)
                    {
                        BagMgr.i.AddItem(itemId, idx);
                        if (Global.ItemId2Sub(CommonUtils.ParseInt16(itemId)) == 543162368)
                        {
                            ItemFactory.DropBonus(DogMgr.i.GetDog(InterUI.mySltName).position, itemId);
                        }
                        else
                        {
                            if (st != null)
                            {
                                MsgConfirmUI.i.Alert("10253", st.std.name);
                            }
                        }
                    }
                }
                InterUI.GC();
                break;
            case "7"://美人树摇动*1
                {
                    // beautyCnt is increased locally by one, while the rmb balance is taken from
                    // the reply.
                    DataFactory.MyUserData.beautyCnt += 1;
                    Hashtable mdhl = json.GetRecd<Hashtable>("md");
                    DataFactory.MyUserData.rmbMoney = CommonUtils.GetVal<int>(mdhl, "rmb");
                    break;
                }
            case "8"://刷新家族
                {
                    Hashtable upda = json.GetRecd<Hashtable>("upda");
                    UserDataAction.ParseUserPropData(DataFactory.MyUserData, upda);
                    // fresh_type "1" also copies the new post to the family's self info and to
                    // this user's entry in fmembersDic[105]. The inner dictionary and the
                    // FamilyPerson are created when missing. Afterwards, whichever member views
                    // are active are refreshed.
                    string fresh_type = json.GetSend<string>("fresh_type");
                    if (fresh_type == "1" &&
                        FamilyMgr.i != null && 
                        FamilyMgr.i.selfInfo != null)
                    {
                        FamilyMgr.i.selfInfo.t_post = CommonUtils.GetVal<int>(upda, "post");
                        if (!FamilyMembersMgr.i.fmembersDic.ContainsKey(105))
                        {
                            FamilyMembersMgr.i.fmembersDic[105] = new System.Collections.Generic.Dictionary<string, FamilyPerson>();
                        }
                        if (!FamilyMembersMgr.i.fmembersDic[105].ContainsKey(DataFactory.MyUserId))
                        {
                            FamilyMembersMgr.i.fmembersDic[105][DataFactory.MyUserId] = new FamilyPerson();
                        }
                        FamilyMembersMgr.i.fmembersDic[105][DataFactory.MyUserId].t_post = FamilyMgr.i.selfInfo.t_post;
                        if (FMemberLookUI.i != null && FMemberLookUI.i.isAct) { FMemberLookUI.i.FreshUI(); }
                        if (FMembermgrUI.i != null && FMembermgrUI.i.isAct) { FMembermgrUI.i.FreshUI(); }
                    }
                    break;
                }
        }
    }
}
