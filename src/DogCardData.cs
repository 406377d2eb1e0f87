/// <summary>
/// One dog card of the player ("dcd" {i, e}): the card's item id and, for a card that runs out, its expiry date.
/// </summary>
public class DogCardData
{
	public string itemId;
	public string expire;
}
