/// <summary>
/// Who asked for a head picture (HeadImgManager.LoadHead): when it arrives, the screens of that asker are
/// refreshed.
/// </summary>
public class HeadImgType {
	// A user shown in the user panel and the personal centre.
	public const int type_friend = HeadImgManager.FROM_USER_DATA;
}
