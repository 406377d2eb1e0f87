/*
 * Lists the player's dogs or bag items for sale in a scrolling view, one tab at a time. OpenTab
 * sets the title, shows the tab buttons for the mode, hides the add panel and rebuilds the list.
 * Tab 0 is dogs. Tabs 1 to 4 are the bag categories 0 to 3 from BagMgr. Each rebuild destroys the
 * old entries, resets the drag camera, creates an entry from the dog card or item prefab, and lays
 * the entries out with UIGrid for dogs or UITable for items.
 */
using UnityEngine;
using System.Text;
using System.Collections.Generic;

public class MarketBagUI : MonoBehaviour
{
	public MarketAddUI m_addUI;

	public GameObject m_dogCardPrefab;
	public GameObject m_marketItemPrefab;

	public Transform m_listViewChild;

	public UIDraggableCamera m_draggableCamera;

	public UISprite m_spTitle;

	public TextMesh m_txtTitle;

	/// <summary>
	/// Index 0 is the dog tab and 1 to 4 are item tabs; the code indexes all five slots.
	/// </summary>
	public TabItemAttr[] m_tabs = new TabItemAttr[5];

	/// <summary>
	/// Titles line up with tab indices 0 to 4.
	/// </summary>
	private static string[] titles = new string[]{ LocalLang.Market.DOG,
									 LocalLang.UITxtConst.BTNCARE,
									 LocalLang.UITxtConst.BTNTOJ,
									 LocalLang.UITxtConst.BTNZHUANGBAN,
									 LocalLang.UITxtConst.BTNZHUANGSHI};

	public void OpenTab( int index)
	{
		if( index < 0 || index >= 5)
		{
			Debug.Log("标签页有误 : " + index);
			return;
		}
		Debug.Log("打开标签页 : " + index);

		m_txtTitle.text = titles[ index];
		// The title sprite is found by name, so sprites head0 to head4 must exist.
		m_spTitle.spriteName = "head" + index.ToString();
		
		ShowTab(index);
		m_addUI.SetShow(false);
		
		if( index == 0)
		{
			//狗
  			FreshDogList(DataFactory.MyUserData.dogDict);
		}
		else
		{
			//物品
			List<BagItem> list = BagMgr.i.GetData(index-1);
			FreshItemList(list);
		}
	}

	/// <summary>
	/// Dog mode shows only tab 0. Item mode hides tab 0, shows tabs 1 to 4 and marks only the
	/// chosen tab as enabled.
	/// </summary>
	private void ShowTab(int index)
	{
		if( index == 0)
		{
			//狗蛋
			m_tabs[index].Enable(true);
			for( int i = 1; i < 5; i++)
			{
				Tool.NGUIActive(false, m_tabs[i].gameObject);
			}

			Tool.NGUIActive(true, m_tabs[0].gameObject);

		}
		else
		{
			//物品
			for( int i = 1; i < 5; i++)
			{
				m_tabs[i].Enable(false);
			}
			m_tabs[index].Enable(true);
			Tool.NGUIActive(false, m_tabs[0].gameObject);
			for( int j = 1; j < 5; j++)
			{
				Tool.NGUIActive(true, m_tabs[j].gameObject);
			}
		}
	}

	private void FreshItemList(List<BagItem> list)
	{
		Debug.Log("...........FreshItemList");
		Tool.DestroyAllChild(m_listViewChild);
		ResetDragCamera();

		if( list == null || list.Count == 0)
		{
			return;
		}

		foreach( BagItem item in list)
		{
			//寄卖处不显示isMarket ＝1的物品
			if( item.std.isMarket == 1)
			{
				continue;
			}

			InstItem(item);
		}
		
		// The list root has both layout components; only one is enabled at a time, so switching
		// between dog and item tabs changes the layout.
		m_listViewChild.GetComponent<UIGrid>().enabled = false;
		m_listViewChild.GetComponent<UITable>().enabled = true;

		UITable table = m_listViewChild.GetComponent<UITable>();
		table.repositionNow = true;
	}

	private void FreshDogList(Dictionary<int, GameData> dict)
	{
		Debug.Log("...........FreshDogList");
		Tool.DestroyAllChild(m_listViewChild);
		ResetDragCamera();
		
		if( dict == null || dict.Count == 0)
		{
			return;
		}
		
		foreach( GameData data in dict.Values)
		{
			//主宠物不显示
			if( data.dogId == DataFactory.MyUserData.mainDog)
			{
				continue;
			}

			InstDogItem(data);
		}
		
		m_listViewChild.GetComponent<UITable>().enabled = false;
		m_listViewChild.GetComponent<UIGrid>().enabled = true;
		UIGrid table = m_listViewChild.GetComponent<UIGrid>();
		table.repositionNow = true;
	}


	/// <summary>
	/// //场景视角归位
	/// </summary>
	Vector3 vCamPos0 = new Vector3(185, 230, 0);

	private void ResetDragCamera()
	{
		m_draggableCamera.transform.localPosition = vCamPos0;
	}

	private void InstItem(BagItem bagItem)
	{
		GameObject obj = (GameObject)GameObject.Instantiate(m_marketItemPrefab);
		obj.transform.parent = m_listViewChild;
		obj.transform.localScale = Vector3.one;
		obj.transform.localEulerAngles = Vector3.zero;
		obj.transform.localPosition = Vector3.zero;

		StringBuilder sb = new StringBuilder();
		sb.Append("item_");
		sb.Append(bagItem.key);
		// Entries are named item_ plus the bag key, so each name within the list is unique.
		obj.transform.name = sb.ToString();
		
		MarketItemAttr attr = obj.GetComponent<MarketItemAttr>();
		attr.SetData(bagItem);
		attr.draggableCamera = m_draggableCamera;

		Debug.Log("------------------");
		bagItem.Log();
	}

	private void InstDogItem(GameData dogData)
	{
		GameObject obj = (GameObject)GameObject.Instantiate(m_dogCardPrefab);
		obj.transform.parent = m_listViewChild;
		obj.transform.localScale = Vector3.one;
		obj.transform.localEulerAngles = Vector3.zero;
		obj.transform.localPosition = Vector3.zero;
		
		StringBuilder sb = new StringBuilder();
		sb.Append("dog_");
		sb.Append(dogData.dogId);
		obj.transform.name = sb.ToString();
		
		DogCardAttr attr = obj.GetComponent<DogCardAttr>();
		attr.SetDogData(dogData);
		// Each entry gets the drag camera so it can scroll the list.
		attr.draggableCamera = m_draggableCamera;

		Debug.Log("------------------");
		dogData.Log();
	}

	
	#region interface
	
	void OnBtnClick(GameObject obj)
	{
		// Only the item tabs 1 to 4 are handled; the dog tab is never opened by a click here.
		for( int i = 1; i < 5; i++)
		{
			if( obj == m_tabs[i].gameObject)
			{
				OpenTab(i);
			}
		}
	}

	#endregion
}
