/// <summary>
/// One auction mail: its id, read state (2 = attachment taken), what happened (E_EMAIL_STATE) and the lot it is
/// about as it stood then.
/// </summary>
public class AuctionEmailData
{
    public int nEmailId;
    public int nReadState;
    public E_EMAIL_STATE nAuctionState;
    public AuctionHouseItemData data;
}
