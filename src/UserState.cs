/// <summary>
/// Values are None 0, Close 1, Live 3 and Salable 4, so no member has the value 2.
/// </summary>
public enum UserState
{
	None,
	Close,
	Live = 3,
	Salable
}
