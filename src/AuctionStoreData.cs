/// <summary>
/// One family store on the auction street: the plate it stands on, its name, declaration and rate, the family that
/// owns it and the template it was opened from.
/// </summary>
public class AuctionStoreData
{
    public int nId;
    public int nIdx;
    public string strName;
    public string strAuctionDeclare;
    public int nRateMoney;
    public int nFamilyId;
    public string strFamilyName;
    public string strFamilyLv;
    public bool bIsOverDue;
    public AuctionStoreStd auctionStd;
}
