/// <summary>
/// The platform part of a bone's item id (Global.BoneId2Plat): the web site whose players are sold that bone.
/// 0x62080000 are the Facebook bones (MobileNative) and 0x62090000 the QQ bones (ShopUi).
/// </summary>
public class Plat {
	public const int WEB_RR = 0x62060000;
	public const int WEB_SINA = 0x62070000;
	public const int WEB = 0x62080000;
	public const int WEB_QQ = 0x62090000;
	public const int WEB_365 = 0x620A0000;
}
