/*
 * Pages through the family officials, OnePageSize at a time, loading them into the FMItemEvent
 * rows under t_itemParent. Awake stores the instance that OpenUI and i use. FreshUI works out the
 * page count and shows page 1. The next and last page methods move the page, and SetPageData fills
 * the rows. ClickItem keeps at most one row selected.
 */
using UnityEngine;
using static LocalLang;
public class FMemberLookUI : MonoBehaviour {
	
	public const int OnePageSize = 6;

	public Transform t_lastPage;
	public Transform t_nextPage;
	public TextMesh txt_showPages;
	public Transform t_itemParent;

	/// <summary>
	/// Set in Awake, so i is null until this object has woken.
	/// </summary>
	private static FMemberLookUI _i;
	/// <summary>
	/// 当前页面数.
	/// </summary>
	private int currentPage = 0;
	/// <summary>
	/// 总页面数.
	/// </summary>
	private int pageSize = 0;

	[HideInInspector]
	public GameObject selected;
	public static FMemberLookUI i{get{return _i;}}

	
	public static void OpenUI()
	{	
		if(!i.isAct)
		{
			i.SetAwake (true);
		}
	}
	
	[HideInInspector]
	public bool isAct{get{return Tool.IsObjActive(gameObject);}}
	
	void Awake()
	{
		_i = this;
	}

	void Start () {
		InitFont ();
		FreshUI ();
	}


	void InitFont()
	{
		txt_showPages.font = Global.i.nFont;
		txt_showPages.renderer.material = Global.i.nFontMat;
	}
	
	public void SetAwake(bool isShow)
	{
		NGUITools.SetActive (gameObject, isShow);
		if(isShow)
		{
			FreshUI();
		}
	}

	public void FreshUI()
	{
		currentPage = 1;
		selected = null;
		int _mod = FamilyMembersMgr.i.officialSize%OnePageSize;
		// Rounds up. For example, 14 officials give 14 % 6 = 2, so pageSize is 14 / 6 + 1 = 3.
		pageSize = (_mod == 0)? FamilyMembersMgr.i.officialSize/OnePageSize : FamilyMembersMgr.i.officialSize/OnePageSize + 1;
		if(pageSize == 0)
		{
			// With no officials the label reads "0/0" and SetPageData clears every row.
			currentPage = 0;
		}
		txt_showPages.text = currentPage + "/" + pageSize;
		
		SetPageData ();
	}
	
	void ShowNextPage()
	{
		if(currentPage >= pageSize)
		{
			return;
		}
		currentPage++;
		txt_showPages.text = currentPage + "/" + pageSize;
		selected = null;
		SetPageData ();
	}
	

	void ShowLastPage()
	{
		if(currentPage <= 1)
		{
			return;
		}
		currentPage--;
		txt_showPages.text = currentPage + "/" + pageSize;
		for(int i =0; i < t_itemParent.childCount; i++)
		{
			NGUITools.SetActive(t_itemParent.GetChild (i).gameObject,true);
		}
		selected = null;
		SetPageData ();
	}
	
	void SetPageData()
	{
		if(pageSize == 0)
		{
			for(int i = 0; i < t_itemParent.childCount; i++ )
			{
				Transform t = t_itemParent.GetChild (i);
				FMItemEvent item = t.GetComponent<FMItemEvent>();
				item.data = null; 
				item.InitUI();
			}
			return;
		}

		for(int i =0; i < t_itemParent.childCount; i++)
		{
			NGUITools.SetActive(t_itemParent.GetChild (i).gameObject,true);
		}
		
		// The first list index shown on this page. On page 3 it is (3 - 1) * 6 = 12.
		int index = (currentPage - 1) * OnePageSize;
		
		// Pages before the last fill every child row, so the list must have at least index +
		// childCount entries.
		if(pageSize != currentPage)
		{
			for(int i = 0; i < t_itemParent.childCount; i++ )
			{
				Transform t = t_itemParent.GetChild (i);
				FMItemEvent item = t.GetComponent<FMItemEvent>();
				item.data = FamilyMembersMgr.i.currentListDic[105][index + i]; 
				item.InitUI();
			}
		}
		else
		{
			// On the last page only the remaining members get rows. With 14 officials, page 3 has
			// restCnt = 2, so rows 0 and 1 get members and rows 2 to 5 are blanked.
			int restCnt = FamilyMembersMgr.i.officialSize - index;
			for(int i = 0; i < restCnt; i++)
			{
				Transform t = t_itemParent.GetChild (i);
				FMItemEvent item = t.GetComponent<FMItemEvent>();
				item.data = FamilyMembersMgr.i.currentListDic[105][index + i]; 
				item.InitUI();
			}
			
			for(int i = restCnt; i < t_itemParent.childCount; i++)
			{
				Transform t = t_itemParent.GetChild (i);
				FMItemEvent item = t.GetComponent<FMItemEvent>();
				item.data = null; 
				item.InitUI();
			}
		}
	}

	void Close()
	{
		SetAwake (false);
		FMainPageUI.OpenUI ();
	}

	void ClickItem(GameObject obj)
	{
		// Clicking the already selected row, or an empty row, changes nothing.
		if(obj == selected)
		{
			return;
		}

		FMItemEvent script = null;
		script = obj.GetComponent<FMItemEvent > ();		
		if(script.data == null)
		{
			return;
		}

		// The new row's visit button is shown before the old row's is hidden.
		script.Selected (true);
		if(selected != null)
		{
			script = selected.GetComponent<FMItemEvent >();
			script.Selected (false);
		}

		selected = obj;
	}
}
