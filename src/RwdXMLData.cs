/// <summary>
/// One reward of the daily reward table (xml/rwd): type 1 coins, 2 bones, 3 exp (val is the amount), 4 an item
/// (val is its id); rate is its weight in the draw.
/// </summary>
public class RwdXMLData
{
	public int id;
	public int type;
	public string val;
	public int rate;
}
