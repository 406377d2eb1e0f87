/// <summary>
/// Facebook addresses: the game's page on Facebook (followed by the app id) and the game server's product pages
/// that Facebook payments name (followed by the item id).
/// </summary>
public class FBApiConfig {
	public const string APP_URL = "https://apps.facebook.com/";
	public const string GRAPH_URL = "https://graph.facebook.com/";

	public static string PRODUCT_URL {
		get { return UrlMgr.server + "facebook/product/"; }
	}
}
