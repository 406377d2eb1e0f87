/// <summary>
/// One dress item in a dog's character configuration, shared by all of the item's mesh paths.
/// </summary>
public class CharacterItem
{
    public string itemId;

    public CharacterItem(string itemId)
    {
        this.itemId = itemId;
    }
}
