/// <summary>
/// Collects fixed asset paths relative to the asset root, for resource folders, language files and
/// a few single textures; folder entries end in a slash so a file name can be appended directly.
/// </summary>
public class PathPrefixConst
{
	public const string RESOURCE_OTHER_FBX_TEXTURES = "Resources/other/fbx/Textures/";
	public const string RESOURCE_UI = "Resources/ui/";
	/// <summary>
	/// This and the next two name single assets without an extension, so they are used whole rather
	/// than joined with a file name.
	/// </summary>
	public const string SCENE_NPC_PHOTO_B = "Scene/ParkRes/NbInfo/Textures/npc_photo_b";
	public const string SCENE_SEX_B = "Scene/ParkRes/Friend/Textures/sex_b";
	public const string SCENE_DOG_PIC = "Scene/LoadRes/Adopt/Icon/d_01";
	public const string SCENE_INTERUI_RES = "Scene/InterUI/res/";
	/// <summary>
	/// Sits at the root, not under Scene/, despite its SCENE_ prefix.
	/// </summary>
	public const string SCENE_LANG = "Lang/";
	public const string SCENE_GIFTUI_RES = "Scene/GiftUI/res/";
	public const string SCENE_RWDUI_RES = "Scene/RwdUI/res/";
	public const string SCENE_SETTLEUI_RES = "Scene/SettleUI/Res/";
	public const string SCENE_SETTLEUI_MSGRES = "Scene/SettleUI/MsgRes/";
	public const string SCENE_SETTLEUI_NEWSRES = "Scene/SettleUI/NewsRes/";
	public const string SCENE_SETTLEUI_TASKRES = "Scene/SettleUI/TaskRes/";
	public const string SCENE_SHOPRES_ITEM = "Scene/ShopRes/Item/";
	public const string SCENE_SHOPRES_SHOP = "Scene/ShopRes/Shop/";
	public const string SCENE_UIRES_FIX = "Scene/UiRes/Fix/";
	public const string SCENE_UIRES_USER = "Scene/UiRes/User/";
	public const string SCENE_UIRES_INFO = "Scene/UiRes/Info/";
	public const string SCENE_BABYUI_RES = "Scene/BabyUI/res/";
	public const string SCENE_LOAD_RES = "Scene/LoadRes/Load/Ui/";
	public const string SCENE_CENTER_RES = "Scene/UiRes/Center/";
	public const string SCENE_CENTER_INFO_RES = "Scene/UiRes/Center/info/";
	public const string SCENE_GUIDE_RES = "Scene/Guide/";
	/// <summary>
	/// Holds the same string as SCENE_SHOPRES_ITEM.
	/// </summary>
	public const string SCENE_SHOP_ITEM_RES = "Scene/ShopRes/Item/";
	public const string SCENE_PHB_RES = "Scene/PhbUI/res/";
}
