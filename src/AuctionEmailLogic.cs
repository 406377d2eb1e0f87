/// <summary>
/// Requests of the auction mail (m "auction"): the mail list, taking a mail's attachment, clearing the list.
/// </summary>
public class AuctionEmailLogic
{
    public static void SendGetEmailList(BtnClickCall callBack)
    {
        AuctionHouseLogic.Send("9", callBack);
    }

    public static void SendOpen(int emailId, BtnClickCall callBack)
    {
        AuctionHouseLogic.Send("10", callBack, "email_id", emailId);
    }

    public static void ClearEmailList(BtnClickCall callBack)
    {
        AuctionHouseLogic.Send("11", callBack);
    }
}
