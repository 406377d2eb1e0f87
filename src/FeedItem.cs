/// <summary>
/// One feed the player can publish to a social site (xml/lang/feed). Message and Image take the feed's values
/// through string.Format.
/// </summary>
public class FeedItem {
	public string Name;
	public string Caption;
	public string Message;
	public string Description;
	public string Image;
	public string Action_name;
}
