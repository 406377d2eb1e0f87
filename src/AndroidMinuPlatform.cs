using UnityEngine;

/// <summary>
/// The Android channel signed in through the Minu store SDK. Its sign-in answer ({"m":"lg","rs":"1","uid":...,"token":...},
/// rs "0" when not signed in) logs the player in to the game; the id and token also go with each purchase.
/// </summary>
public class AndroidMinuPlatform : IPlatform
{
	private static AndroidMinuPlatform instance;

	public string platId;
	public string platToken;

	private AndroidMinuPlatform() {}

	public static AndroidMinuPlatform GetInstance()
	{
		if (instance == null)
		{
			instance = new AndroidMinuPlatform();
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
		if (!SdkLogIn(val, MyPlat.ANDROID_MINU, out uid, out token))
			return;
		platId = uid;
		platToken = token;
	}
}
