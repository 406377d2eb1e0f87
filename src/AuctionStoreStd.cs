/// <summary>
/// A store template of the auction street: its id (also its icon "auction_house_" + id), the family money it costs
/// to open and the number of sale slots a store of this kind has.
/// </summary>
public class AuctionStoreStd
{
    public int nId;
    public int nRateMoney;
    public int nSpace;
}
