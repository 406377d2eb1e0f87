/// <summary>
/// The relation between one of the player's dogs and another player's dog: intimacy value, courtship
/// stage (opt "1".."7") and breeding state.
/// </summary>
public class InterData
{
	public string userId;
	public int dogId;
	public string targetUserId;
	public int tDogId;

	public int Val;
	public string opt = "1";
	public int baby = IBaby.STATE_1_NOT_YET;
	public int rate;
	public int xoCnt;
	/// <summary> The player started the relation. </summary>
	public bool isMy;
	/// <summary> The record came from the server. </summary>
	public bool dbData;

	public string tUserName;
	public string tDogName;
	public int tLvl;
	/// <summary> The other dog is a boy: the player's dog is the one that carries their puppies (InterAction's 103). </summary>
	public bool IsBoy;
	public bool SameSex;

	public string userKey { get { return DataFactory.GenKey(userId, dogId); } }
	public string tUserKey { get { return DataFactory.GenKey(targetUserId, tDogId); } }
	public string key { get { return Key(userId, dogId, targetUserId, tDogId); } }

	/// <summary> The key of the relation of one dog to another. </summary>
	public static string Key(string userId, int dogId, string tUserId, int tDogId)
	{
		return DataFactory.GenKey(userId, dogId) + "_" + DataFactory.GenKey(tUserId, tDogId);
	}

	public int GetLvl()
	{
		return InterMng.GetInterLvl(Val);
	}
}
