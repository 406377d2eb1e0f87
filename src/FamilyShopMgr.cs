using UnityEngine;
/// <summary>
/// 家族商店道具管理类 本类属于 家族控制器-管理元件多件模式
/// </summary>
public class FamilyShopMgr
{
}
