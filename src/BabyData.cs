/// <summary>
/// One puppy record ("bbd"): its parents, code, breed and state.
/// </summary>
public class BabyData
{
	public string uuid;
	public string userId;
	public int dogId;
	public string tUserId;
	public int tDogId;
	public string dogType;
	public string dogSex;
	public string relation;
	public string dogCode;
	public int state;
	public string matherName;
	public string hunxue;
}
