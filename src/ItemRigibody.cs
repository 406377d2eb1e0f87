/// <summary>
/// A thing that drops onto the scene with a push and is collected rather than moved: coins, exp and
/// love orbs, sweets, red bonuses, chests.
/// </summary>
public class ItemRigibody : ItemBase
{
}
