/*
 * Handles server replies to gift commands and branches on the cmd value that was sent with the
 * request. Successful sends reload the player's money from the reply. Received or accepted gifts
 * go through GiftRec, which applies whichever money, leaf and item fields the reply carries and
 * places some item kinds into the scene. Accept and cmd 9 also rewrite the opt state of the shared
 * InterData record for the two users' dogs, then refresh the news view. Failures branch on the
 * reply's rt field to show alerts or to mark the interaction accepted.
 */
using UnityEngine;
using System.Collections;

public class GiftAction : AbstractBaseAction
{
    public override void DoSuccess(JSONObject json)
    {
        base.DoSuccess(json);
        // The switch reads cmd from the sent request, not the reply. Unlisted cmd values do
        // nothing beyond the base handling.
        switch (json.GetSend<string>("cmd"))
        {
            case "1":
                {
                    GiftManager.i.ParseGiftDatas(json);
                }
                break;
            // These three sent commands share the same success path: show the sent confirmation,
            // then reload both balances.
            case "2":
            case "10":
            case "11":
                GiftSend(json);
                break;
            case "3":
                GiftRec(json);
                break;
            case "6":
                Accept(json);
                break;
            case "9":
                string userId = json.GetSend<string>("u");
                int Dogid = json.GetSend<int>("di");
                int toDogid = json.GetSend<int>("tdi");
                InterData id = InterMng.Instance.GetInterData(DataFactory.MyUserId, Dogid, userId, toDogid);
                // Moves opt back to a base state: 2 or 3 become 1, and 5 or 6 become 4. Any other
                // value is left unchanged.
                switch (id.opt)
                {
                    case "2":
                    case "3":
                        id.opt = "1";
                        break;
                    case "5":
                    case "6":
                        id.opt = "4";
                        break;
                }
                MsgConfirmUI.i.Alert("10115");
                NewsUI.FreshNewUI(5);
                break;
        }
    }

    private static void GiftSend(JSONObject json)
    {
        GiftUI.i.ShowSendSuccessUI();
        // Balances arrive as strings in the reply and are parsed before they replace the local
        // user's values.
        DataFactory.MyUserData.gameMoney = CommonUtils.ParseInt(json.GetRecd<string>("gm"));
        DataFactory.MyUserData.rmbMoney = CommonUtils.ParseInt(json.GetRecd<string>("rmb"));
        if (GiftUI.i != null)
            GiftUI.i.FreshMoney();
    }

    private static void Accept(JSONObject json)
    {
        // Applies the same reply fields as a received gift first, then stores the server's oc
        // value as the interaction's new opt.
        GiftRec(json);        
        string userId = json.GetSend<string>("u");
        int dogid = json.GetSend<int>("di");
        int toDogid = json.GetSend<int>("tdi");
        string opt = json.GetRecd<string>("oc");
        InterData id = InterMng.Instance.GetInterData(DataFactory.MyUserId, dogid, userId, toDogid);
        id.opt = opt;        
        NewsUI.FreshNewUI(5);
    }

    /// <summary>
    /// Each block runs only when its key is present, so a reply with none of md, bd, upda or i
    /// changes nothing.
    /// </summary>
    private static void GiftRec(JSONObject json)
    {
        if (json.RecdHasKey("md"))
        {
            Hashtable md = json.GetRecd<Hashtable>("md");
            // The md table holds both balances as strings; the casts expect that type.
            DataFactory.MyUserData.rmbMoney = CommonUtils.ParseInt((string)md["rmb"]);
            DataFactory.MyUserData.gameMoney = CommonUtils.ParseInt((string)md["gm"]);
        }
        if (json.RecdHasKey("bd"))
        {
            // bd is a list of tables, each giving an item id and index, and every entry is added
            // in turn.
            var bd = json.GetRecd<ArrayList>("bd");
            foreach (Hashtable ht in bd)
            {
                string itemId = CommonUtils.GetVal<string>(ht, "i");
                string idx = CommonUtils.GetVal<string>(ht, "idx");
                AddGiftItem(itemId, idx);
            }
        }
        if (json.RecdHasKey("upda"))
        {
            Hashtable upda = json.GetRecd<Hashtable>("upda");
            DataFactory.MyUserData.prop.m_nLeaf = CommonUtils.GetVal<int>(upda, "cl");            
        }
        // A single item can also come as top-level i and idx fields and is added the same way as a
        // bd entry.
        if (json.RecdHasKey("i"))
        {
            string itemId = json.GetRecd<string>("i");
            string idx = json.GetRecd<string>("idx");
            AddGiftItem(itemId, idx);
        }
    }

    /// <summary>
    /// A null result from the bag means nothing was added, and the scene is left alone. Only
    /// toothpaste and toothbrush items are also placed in the scene.
    /// </summary>
    private static void AddGiftItem(string itemId, string idx)
    {
        BagItem bag = BagMgr.i.AddItem(itemId, idx);
        if (bag == null)
        {
            return;
        }
        switch (bag.sub)
        {
            case (int)FuncType.Toothpaste:
            case (int)FuncType.ToothBrush:
                GameUtils.AddItemToScene(bag);
                break;
            default:
                break;
        }
    }

    public override void DoFail(JSONObject json)
    {
        // A failure reply without an rt field shows nothing here.
        if (json.RecdHasKey("rt"))
        {
            string retType = json.GetRecd<string>("rt");
            int dog = 0;
            string u = null;
            int tDog = 0;
            switch (retType)
            {
                case "1":
                    MsgConfirmUI.i.Alert("10095");
                    break;
                // For rt 2 the interaction is marked accepted and given the Base64-decoded name
                // from the reply, and the alert then shows that name.
                case "2":
                    dog = json.GetSend<int>("di");
                    u = json.GetSend<string>("u");
                    tDog = json.GetSend<int>("tdi");     
                    InterMng.Instance.SetAccept(dog, u, tDog, true);
                    string name = CommonUtils.Base64Decode(json.GetRecd<string>("n"));
                    InterMng.Instance.SetAcceptName(dog, u, tDog, name);
                    MsgConfirmUI.i.Alert("10106", name);
                    NewsUI.FreshNewUI(5);
                    break;
                case "3":
                    u = json.GetSend<string>("u");
                    dog = json.GetSend<int>("di");
                    tDog = json.GetSend<int>("tdi");
                    InterData data = InterMng.Instance.GetInterData(
                        DataFactory.MyUserId, dog, u, tDog);
                    // If no matching interaction is found, the handler ends without an alert.
                    if (data == null)
                        return;
                    name = CommonUtils.Base64Decode(json.GetRecd<string>("n"));
                    MsgConfirmUI.i.Alert("10120", data.tUserName, name);
                    break;
                default:
                    break;
            }
        }
    }
}
