/*
 * Loads the market listing scene, which holds the bag list and the add panel, and keeps a single
 * live instance. OpenUI stores the object type in a static field, destroys any open instance and
 * loads the scene; Start then reads that type to set up the add panel and open the matching bag
 * tab.
 */
using UnityEngine;

public class MarketAuctionUI : MonoBehaviour
{

	public MarketBagUI m_bagUI;
	public GameObject m_btnClose;
	
	#region 单体

	private static MarketAuctionUI _i;
	public  static MarketAuctionUI i
	{
		get
		{
			return _i;
		}
	}
	
	#endregion

	/// <summary>
	/// Static so that the value set by OpenUI is still there when the newly loaded scene runs
	/// Start.
	/// </summary>
	private static MarketObjType m_objType = MarketObjType.Item;
	
	public static void OpenUI(MarketObjType objType)
	{
		m_objType = objType;
		Debug.Log("[MarketAuctionUI.OpenUI] m_objType : " + m_objType);

		GC();
		Native.i.LoadLv("MarketAuctionUI");

	}
	
	public static void GC()
	{
		if (i != null)
		{
			GameObject.Destroy(i.gameObject);

			// Hides the add buttons on the main market screen whenever this screen closes.
			MarketUI.i.ShowAddBtns(false);
		}
	}

	void Awake()
	{
		_i = this;
		
		// Without a Global object, the scene sets up the map and item and shop data itself, so it
		// can also run on its own.
		if (Global.i != null)
		{
			transform.parent = Global.i.transform;
		}
		else
		{
			Global.InitMap();
			ItemMgr.i.coreXml = Store.i.GetRes<string>("xml/item");
			ItemMgr.i.desXml = Store.i.GetRes<string>("xml/lang/item_des");
			ShopMgr.i.xml = Store.i.GetRes<string>("xml/shop");
		}
	}

	/// <summary>
	/// Item opens tab 1 (the first item category) and Pet opens tab 0 (dogs); the add panel stays
	/// hidden until an entry is clicked.
	/// </summary>
	void Start () 
	{
		m_bagUI.m_addUI.Init(m_objType);
		if( m_objType == MarketObjType.Item)
		{
			//物品
			m_bagUI.OpenTab(1);
		}
		else
		if( m_objType == MarketObjType.Pet)
		{
			//宠物
			m_bagUI.OpenTab(0);
		}
	}

	void OnBtnClick( GameObject obj)
	{
		if( obj == m_btnClose)
		{
			GC();
		}
	}
}
