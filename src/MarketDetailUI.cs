/*
 * Shows a 3D preview of one market pet or bag item, with a short text description and rotate
 * buttons. OpenUI stores the object in static fields and either loads the scene, whose Awake calls
 * Show, or shows the existing instance again. Show builds the description and model for the type;
 * item models depend on the item's category. The rotate buttons set m_nRotState while held, and
 * Update turns the model each frame. Hiding or rebuilding first destroys the previous models
 * through Gc3D.
 */
using UnityEngine;
using System.Text;

public class MarketDetailUI : MonoBehaviour
{
	public Transform m_tf3dTier;
	
	public Transform m_tfDog;
	public Transform m_tfItem;

	public GameObject m_btnClose;
	public GameObject m_btnLeft;
	public GameObject m_btnRight;

	public DogCardAttr m_dogCard;

	public GameObject m_gDogDes;
	public GameObject m_gItemDes;

	/// <summary>
	/// Static so that OpenUI can set them before the scene loads and Awake can read them; Gc3D sets
	/// both to null.
	/// </summary>
	private static GameData m_dogData;
	private static BagItem m_bagItem;

	/// <summary>
	/// Degrees turned around Y each frame: 0 means still, 1 left button, -1 right button.
	/// </summary>
	private int m_nRotState = 0;

	// Registration key of the item model currently shown.
	private string m_strItemKey;

	public string commit;

	#region 单体

	private static MarketDetailUI _i;
	public  static MarketDetailUI i
	{
		get
		{
			return _i;
		}
	}
	
	#endregion
	
	private static MarketObjType m_objType = MarketObjType.Item;
	
	public static void OpenUI(BagItem bagItem)
	{
		OpenUI(MarketObjType.Item, null, bagItem);
	}

	public static void OpenUI(GameData dogData)
	{
		OpenUI(MarketObjType.Pet, dogData, null);
	}

	private static void OpenUI( MarketObjType objType, GameData dogData, BagItem bagItem)
	{
		m_objType = objType;
		m_dogData = dogData;
		m_bagItem = bagItem;
		Debug.Log("[MarketDetailUI.OpenUI] m_objType : " + m_objType);

		// Loads the scene only once; later calls reuse the instance, and SetShow(true) runs Show
		// again with the new data.
		if( i == null)
		{
			Native.i.LoadLv("MarketDetailUI");
		}
		else
		{
			i.SetShow(true);
		}
	}
	
	public static void GC()
	{
		if (i != null)
		{
			i.SetShow(false);
			GameObject.Destroy(i.gameObject);
		}
	}
	
	void Awake()
	{
		_i = this;
		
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

		Show();
	}

	private void Show()
	{
		if( m_objType == MarketObjType.Item)
		{
			InitItemUI();
			GenBagItem(m_bagItem);
		}
		else
		if( m_objType == MarketObjType.Pet)
		{
			InitDogUI();
			GenDog(m_dogData, string.Empty);
		}

		SetDogStand();
	}

	private void InitItemUI()
	{
		ShowRotateBtn(false);
		Tool.NGUIActive(false, m_dogCard.gameObject);
		Tool.NGUIActive(false, m_gDogDes);
		Tool.NGUIActive(true, m_gItemDes);

		string des = m_bagItem.std.des;
		const int MAX_CHAR = 28;
		const int LINE_WIDTH = 20;
		// Long descriptions are cut to 27 characters plus "...", for example 40 characters become
		// 30, and then wrapped at 20 per line.
		if( des.Length >= MAX_CHAR)
		{
			des = des.Substring(0, MAX_CHAR-1) + "...";
		}
		Tool.GetBtnText(m_gItemDes).text = Tool.BreakLine(des, LINE_WIDTH);
	}

	private void InitDogUI()
	{
		ShowRotateBtn(true);
		Tool.NGUIActive(true, m_gDogDes);
		Tool.NGUIActive(false, m_gItemDes);
		
		StringBuilder sb = new StringBuilder();
		sb.Append(LocalLang.BabyConst.SLT_HUNXUE_DES);
		sb.Append(m_dogData.hunxue);
		sb.Append("\n");
		
		sb.Append(LocalLang.DogInfoConst.ARR_1);
		sb.Append(m_dogData.dx);
		sb.Append("\n");
		
		// A dog with xt of 50 or less shows the generic label; above that it shows its breed name,
		// for example type 2 and xt 70 give DOG_NAMES[1] followed by (70%).
		string strType = m_dogData.xt <= 50 ?
										LocalLang.DogInfoConst.STR_FCZ : Constants.DOG_NAMES[m_dogData.type-1] + "("+ m_dogData.xt +"%)";
		
		sb.Append(strType);
		Tool.GetBtnText(m_gDogDes).text = Tool.BreakLine(sb.ToString(), 14);

		m_dogCard.SetDogData(m_dogData);
		// The arguments are in (GameObject, bool) order here, unlike the (bool, GameObject) calls
		// above.
		Tool.NGUIActive(m_dogCard.gameObject, true);
	}

	private void ShowRotateBtn(bool bShow)
	{
		Tool.NGUIActive(bShow, m_btnLeft);
		Tool.NGUIActive(bShow, m_btnRight);
	}

	/// <summary>
	/// 骨骼动画
	/// </summary>
	private void SetDogStand()
	{
		if( m_tfDog != null)
		{
			Animation anim = m_tfDog.GetComponent<Animation>();
			if( anim != null)
			{
				anim.Play("stand");
			}
		}
	}

	/// <summary>
	/// Rotation is applied per frame, so its speed depends on the frame rate.
	/// </summary>
	void Update()
	{
		if( m_nRotState == 0)
		{
			return;
		}
		
		if( m_tfDog != null)
		{
			m_tfDog.Rotate(new Vector3(0, m_nRotState, 0));
		}
	}

	/// <summary>
	/// Builds a one-count bag item for an item id with index 0 and a key ending in _market, then
	/// previews it; if ItemMgr has no data for the id, nothing is shown.
	/// </summary>
	private void GenBagItem(string itemId)
	{
		#region 生成 物品对象

		BagItem item = new BagItem();
		
		item.sId = itemId;
		if( ItemMgr.i.HasntData(item.sId))
		{
			return;
		}
		item.idx = "0";
		item.num = 1;
		item.money = 2;
		item.ttlMoney = 3;
		item.key = item.sId + "_" + item.idx + "_market";
		
		Global.ImproveItem(item);
		
		// One day more than the item's maximum, with isExpire false, so the item counts as fresh.
		item.day = (int)item.std.maxDay + 1;
		item.isExpire = false;

		#endregion
		
		GenBagItem(item);
	}

	private void GenBagItem( BagItem item)
	{
		// Categories 0 and 1 show the item model, 2 dresses the player's own main dog in the item,
		// and 3 builds a paint model; any other value builds nothing.
		switch( item.typeIdx)
		{
		case 0:
			Debug.Log("___BagUi.FEED");
			GenItem(item);
			break;
		case 1:
			Debug.Log("___BagUi.PLAY");
			GenItem(item);
			break;
		case 2:
			Debug.Log("___BagUi.DRESS");
			GenMyMainDog(item.sId);
			ShowRotateBtn(true);
			break;
		case 3:
			Debug.Log("___BagUi.PAINT");
			GenPaint(item);
			break;
		default:
			Debug.Log("___default");
			break;
		}
	}

	private void GenMyMainDog(string strCloth)
	{
		GameData data = DataFactory.MyGameData;
		GenDog(data, strCloth);
	}
	

	/// <summary>
	/// 生成一只宠物
	/// </summary>
	/// <param name="dogData">生成的宠物对象</param>
	/// <param name="strCloth">宠物的服装(注意,如果是自己的宏物),不生成服装传字符串空</param>
	private void GenDog(GameData dogData, string strCloth)
	{
		// Gc3D clears m_dogData, so the field is set again from the argument afterwards.
		Gc3D();

		m_dogData = dogData;

		m_dogData.Log();
		
		//生成宠物
		m_tfDog = DogMgr.i.BldMarketDog(dogData, m_tf3dTier, strCloth, Constants.LAYER_DOG);
	}
	
	private void GenItem(BagItem bagItem)
	{
		Gc3D();
		
		m_bagItem = bagItem;

		m_bagItem.Log();

		m_tfItem = GameUtils.AddDetailItemToScene(bagItem, m_tf3dTier, Constants.LAYER_DOG);
		// Kept so GcItem can unregister the model under the same key.
		m_strItemKey = bagItem.key;
	}

	private void GenPaint(BagItem bagItem)
	{
		Gc3D();

		m_bagItem = bagItem;
		
		m_bagItem.Log();
		
		m_tfItem = PaintMgr.i.BldDetailItem(bagItem, m_tf3dTier, Constants.LAYER_DOG);
		m_strItemKey = bagItem.key;
	}
	
	#region interface

	void OnBtnClick(GameObject obj)
	{
		if( obj == m_btnClose)
		{
			SetShow(false);
		}
	}

	void OnPress( GameObject obj)
	{
		if( obj == m_btnLeft)
		{
			m_nRotState = 1;
		}
		else
		if( obj == m_btnRight)
		{
			m_nRotState = -1;
		}
	}

	void OnRelease( GameObject obj)
	{
		if( obj == m_btnLeft
		   || obj == m_btnRight)
		{
			m_nRotState = 0;
		}
	}

	#endregion

	#region live
	
	public void SetShow(bool bShow)
	{
		// Old models are removed before the object is deactivated, so a hidden panel holds no 3D
		// objects.
		if( !bShow)
		{
			//消除前一次的3D模型对象
			Gc3D();
		}
		Tool.NGUIActive(gameObject, bShow);
		if( bShow)
		{
			Show();
		}
	}
	#endregion

	#region data
	
	
	private void Gc3D()
	{
		GcDog();
		GcItem();
	}

	private void GcDog()
	{
		if( m_tfDog != null)
		{
			// The dog model is unregistered by its transform name, while item models use
			// m_strItemKey.
			ItemManager.RemoveItem(m_tfDog.name);
			GameObject.Destroy(m_tfDog.gameObject);
		}
		m_dogData = null;
	}

	private void GcItem()
	{
		if( m_tfItem != null)
		{
			ItemManager.RemoveItem(m_strItemKey);
			GameObject.Destroy(m_tfItem.gameObject);
		}
		m_bagItem = null;
	}

	#endregion
}
