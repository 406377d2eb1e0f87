/// <summary>
/// What the game hands its native plug-in for a purchase, an invitation or a native view.
/// </summary>
public class NativeToolParam {
	public string itemId;
	public string itemName;
	public string itemDesc;
	public string itemPrice;
	public string productId;
	public string userid;
	public string userName;
	public string cookie;
	public string platId;
	public string platToken;
	// The native view to open, also the name its answer is called back under.
	public string viewController;
	// Where the native view writes its picture.
	public string rwPath;
}
