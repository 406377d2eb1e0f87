using UnityEngine;

/// <summary>
/// The Android channel signed in through the 360 store SDK. Its sign-in answer ({"m":"lg","rs":"1","uid":...,"token":...},
/// rs "0" when not signed in) logs the player in to the game; the id and token also go with each purchase.
/// </summary>
public class Android360Platform : IPlatform
{
	private static Android360Platform instance;

	public string platId;
	public string platToken;

	private Android360Platform() {}

	public static Android360Platform GetInstance()
	{
		if (instance == null)
		{
			instance = new Android360Platform();
		}
		return instance;
	}

	public static void SubLogout()
	{
		instance = null;
	}

	public override void MsgFromPlat(string val)
	{
		base.MsgFromPlat(val);
		string uid, token;
		if (!SdkLogIn(val, MyPlat.ANDROID_360, out uid, out token))
			return;
		platId = uid;
		platToken = token;
	}
}
