/// <summary>
/// Requests of the auction mail (m "auction"): the mail list, taking a mail's attachment, clearing the list.
/// </summary>
public class AuctionEmailLogic
{
    public static void SendGetEmailList(BtnClickCall callBack)
    {
        GameUtils.SendMsg(AuctionHouseLogic.NewMsg("9", callBack));
    }

    public static void SendOpen(int emailId, BtnClickCall callBack)
    {
        JSONObject json = AuctionHouseLogic.NewMsg("10", callBack);
        json.Add("email_id", emailId);
        GameUtils.SendMsg(json);
    }

    public static void ClearEmailList(BtnClickCall callBack)
    {
        GameUtils.SendMsg(AuctionHouseLogic.NewMsg("11", callBack));
    }
}
