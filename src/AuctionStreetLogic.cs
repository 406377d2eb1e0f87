/// <summary>
/// Requests of the auction street (m "auction"): the street's stores, opening a family store and changing one.
/// </summary>
public class AuctionStreetLogic
{
    public static void SendGetStreet(BtnClickCall callBack)
    {
        AuctionHouseLogic.Send("6", callBack);
    }

    public static void CreateStore(string name, int familyId, string declare, int stdId, int rateMoney, BtnClickCall callBack)
    {
        AuctionHouseLogic.Send("7", callBack, "name", name, "family_id", familyId, "declare", declare, "std_id", stdId,
            "rate_money", rateMoney);
    }

    public static void ModifyAuction(string name, int storeId, string declare, int rateMoney, BtnClickCall callBack)
    {
        AuctionHouseLogic.Send("8", callBack, "name", name, "store_id", storeId, "declare", declare, "rate_money", rateMoney);
    }
}
