/// <summary>
/// Why love orbs are dropped at another player's dog (ItemFactory.DropExp); the value is also the
/// orb type, so a bigger help gives bigger orbs: 1 joy raised, 2 dog cared for, 3 medicine, 4 food.
/// </summary>
public class AwardType
{
    public const int JOYFUL = 1;
    public const int CARE = 2;
    public const int CHILDREN_USING_DRUG = 3;
    public const int CHILDREN_USING_FOOD = 4;
}
