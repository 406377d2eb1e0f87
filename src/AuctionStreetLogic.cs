/// <summary>
/// Requests of the auction street (m "auction"): the street's stores, opening a family store and changing one.
/// </summary>
public class AuctionStreetLogic
{
    public static void SendGetStreet(BtnClickCall callBack)
    {
        GameUtils.SendMsg(AuctionHouseLogic.NewMsg("6", callBack));
    }

    public static void CreateStore(string name, int familyId, string declare, int stdId, int rateMoney, BtnClickCall callBack)
    {
        JSONObject json = AuctionHouseLogic.NewMsg("7", callBack);
        json.Add("name", name);
        json.Add("family_id", familyId);
        json.Add("declare", declare);
        json.Add("std_id", stdId);
        json.Add("rate_money", rateMoney);
        GameUtils.SendMsg(json);
    }

    public static void ModifyAuction(string name, int storeId, string declare, int rateMoney, BtnClickCall callBack)
    {
        JSONObject json = AuctionHouseLogic.NewMsg("8", callBack);
        json.Add("name", name);
        json.Add("store_id", storeId);
        json.Add("declare", declare);
        json.Add("rate_money", rateMoney);
        GameUtils.SendMsg(json);
    }
}
