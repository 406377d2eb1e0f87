/// <summary>
/// The web platform of players who are on no social site (the editor, the stores, the game's own page): it keeps
/// the platform friend list empty and publishes nothing.
/// </summary>
public class DftWebPlat : IWebPlatform
{
	private static DftWebPlat instance;

	private DftWebPlat() {}

	public static DftWebPlat GetInstance()
	{
		if (instance == null)
		{
			instance = new DftWebPlat();
			instance.SetPlatData(new PlatformData());
		}
		return instance;
	}

	public static void SubLogout()
	{
		instance = null;
	}
}
