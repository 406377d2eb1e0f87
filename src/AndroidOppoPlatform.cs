using UnityEngine;

/// <summary>
/// The OPPO Android channel: the OPPO SDK signs the player in ({"m":"lg","rs":"1","uid":...,"token":...}, rs "0"
/// when not signed in) and keeps the level ranking and the achievements.
/// </summary>
public class AndroidOppoPlatform : IPlatform
{
	private static AndroidOppoPlatform instance;

	private AndroidOppoPlatform() {}

	public static AndroidOppoPlatform GetInstance()
	{
		if (instance == null)
		{
			instance = new AndroidOppoPlatform();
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
		SdkLogIn(val, MyPlat.NONE, out uid, out token);
	}

	// The dog's level goes to the OPPO ranking.
	public void SetTopRank(int level)
	{
		MobileNative.i.SetLevelScore(level.ToString());
	}

	// Achievement id at level lvl, named as the game names it ("<achievement>_<level>").
	public void SetAchievements(int id, int lvl)
	{
		MobileNative.i.UnlockAche(id + "_" + lvl);
	}
}
