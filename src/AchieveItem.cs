/// <summary>
/// One level of an achievement: reached when the counter is at least Val; lvl 1 to 3 are the copper, silver and
/// king cups.
/// </summary>
public class AchieveItem
{
	public string Name;
	public int Val;
	public int lvl;
}
