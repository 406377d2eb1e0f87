/// <summary>
/// One message of the family main page, as FamilyMsgAction parses it from "familyMsgData". type 2 is a family
/// event whose content is already filled from its message template.
/// </summary>
public class FMsgInfo
{
	public string userId;
	public string name;
	public string time;
	public string content;
	public string headURL;
	public int imgVer;
	public int type;
}
