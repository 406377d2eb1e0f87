/// <summary>
/// Requests of the auction house (m "auction"): the house's lots, bid, buy at the fixed price, take off, list a lot.
/// The caller's callback rides along and AuctionAction calls it with the reply.
/// </summary>
public class AuctionHouseLogic
{
    public static JSONObject NewMsg(string cmd, BtnClickCall callBack, params object[] keyVals)
    {
        JSONObject json = GameUtils.GetJSONObject("auction", cmd, keyVals);
        json.JustAdd("callback", callBack);
        return json;
    }

    public static void Send(string cmd, BtnClickCall callBack, params object[] keyVals)
    {
        GameUtils.SendMsg(NewMsg(cmd, callBack, keyVals));
    }

    public static void SendGetAuctionHouseData(AuctionStoreData store, BtnClickCall callBack)
    {
        if (store == null) return;
        Send("1", callBack, "store_id", store.nId);
    }

    public static void SendBid(int id, int price, BtnClickCall callBack)
    {
        Send("2", callBack, "id", id, "price", price);
    }

    public static void SendBuy(int id, BtnClickCall callBack)
    {
        Send("3", callBack, "id", id);
    }

    public static void SendOff(int id, string name, BtnClickCall callBack)
    {
        JSONObject json = NewMsg("4", callBack, "id", id);
        json.JustAdd("name", name);
        GameUtils.SendMsg(json);
    }

    /// <summary>Lists a bag item (bagItem) or a pet (dog) in slot index of the store.</summary>
    public static void SendAdd(AuctionStoreData store, int index, BagItem bagItem, GameData dog, int moneyType,
        int price, int fixedPrice, string des, BtnClickCall callBack)
    {
        if (store == null) return;
        JSONObject json = NewMsg("5", callBack, "store_id", store.nId, "index", index);
        if (bagItem != null)
        {
            json.Add("item_type", 1);
            json.Add("i", bagItem.sId);
            json.Add("idx", bagItem.idx);
        }
        else
        {
            json.Add("item_type", 2);
            json.Add("di", dog.dogId);
        }
        json.Add("money_type", moneyType);
        json.Add("price", price);
        json.Add("fixed_price", fixedPrice);
        json.Add("des", des);
        GameUtils.SendMsg(json);
    }
}
