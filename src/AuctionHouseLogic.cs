/// <summary>
/// Requests of the auction house (m "auction"): the house's lots, bid, buy at the fixed price, take off, list a lot.
/// The caller's callback rides along and AuctionAction calls it with the reply.
/// </summary>
public class AuctionHouseLogic
{
    public static JSONObject NewMsg(string cmd, BtnClickCall callBack)
    {
        JSONObject json = new JSONObject();
        json.Add("m", "auction");
        json.Add("cmd", cmd);
        json.JustAdd("callback", callBack);
        return json;
    }

    public static void SendGetAuctionHouseData(AuctionStoreData store, BtnClickCall callBack)
    {
        if (store == null) return;
        JSONObject json = NewMsg("1", callBack);
        json.Add("store_id", store.nId);
        GameUtils.SendMsg(json);
    }

    public static void SendBid(int id, int price, BtnClickCall callBack)
    {
        JSONObject json = NewMsg("2", callBack);
        json.Add("id", id);
        json.Add("price", price);
        GameUtils.SendMsg(json);
    }

    public static void SendBuy(int id, BtnClickCall callBack)
    {
        JSONObject json = NewMsg("3", callBack);
        json.Add("id", id);
        GameUtils.SendMsg(json);
    }

    public static void SendOff(int id, string name, BtnClickCall callBack)
    {
        JSONObject json = NewMsg("4", callBack);
        json.Add("id", id);
        json.JustAdd("name", name);
        GameUtils.SendMsg(json);
    }

    /// <summary>Lists a bag item (bagItem) or a pet (dog) in slot index of the store.</summary>
    public static void SendAdd(AuctionStoreData store, int index, BagItem bagItem, GameData dog, int moneyType,
        int price, int fixedPrice, string des, BtnClickCall callBack)
    {
        if (store == null) return;
        JSONObject json = NewMsg("5", callBack);
        json.Add("store_id", store.nId);
        json.Add("index", index);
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
