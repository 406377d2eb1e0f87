using System.Collections.Generic;

/// <summary>
/// One achievement of xml/lang/achieve_prop: its text (content, {0} = the next level's value) and its levels in
/// rising order of Val.
/// </summary>
public class AchieveProp
{
	public string id;
	public string content;
	public List<AchieveItem> items = new List<AchieveItem>();

	/// <summary>The highest level reached by val; null while none is.</summary>
	public AchieveItem GetAchieveItem(int val)
	{
		AchieveItem ret = null;
		foreach (AchieveItem item in items)
		{
			if (item.Val <= val)
			{
				ret = item;
			}
		}
		return ret;
	}

	/// <summary>The first level val has not reached; null once the top is reached.</summary>
	public AchieveItem GetNextAchieveItem(int val)
	{
		foreach (AchieveItem item in items)
		{
			if (item.Val > val)
			{
				return item;
			}
		}
		return null;
	}
}
