/// <summary>
/// The bag's kinds (BagItem.typeIdx), as BagUi's tabs show them: food, toys, dress, house items.
/// </summary>
public class BagItemTypeIdx
{
    public const int FOOD = BagUi.FEED;
    public const int TOY = BagUi.PLAY;
    public const int CLOTH = BagUi.DRESS;
    public const int PAINT = BagUi.PAINT;
}
