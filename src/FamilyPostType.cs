/// <summary>
/// Permission bits of a family post (FamilyPostMgr.authoryDic): publishing the declaration, the notice, and
/// upgrading the family.
/// </summary>
public enum FamilyPostType
{
	DECLARATION = 8,
	NOTICE = 16,
	LVUP = 32
}
