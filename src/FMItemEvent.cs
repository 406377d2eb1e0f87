/*
 * Shows one family member row. Start sets the fonts, InitUI fills the texts from data, or blanks
 * them when data is null, and Selected shows or hides the visit button. The level, contribution
 * and post texts are optional and null-checked, but txt_name and txt_visit must be assigned.
 */
using UnityEngine;

public class FMItemEvent : MonoBehaviour {

	public TextMesh txt_name;
	public TextMesh txt_lv;
	public TextMesh txt_juanxian;
	public TextMesh txt_zhiwei;
	public UISprite bg;
	public FamilyPerson data;
	public Transform t_visit;
	public TextMesh txt_visit;
	void Start () {
		InitFont ();
	}

	void InitFont()
	{
		txt_name.font = Global.i.nFont;
		txt_name.renderer.material = Global.i.nFontMat;

		if(txt_lv != null)
		{
			txt_lv.font = Global.i.nFont;
			txt_lv.renderer.material = Global.i.nFontMat;
		}
		
		if(txt_juanxian != null)
		{
			txt_juanxian.font = Global.i.nFont;
			txt_juanxian.renderer.material = Global.i.nFontMat;
		}
		
		if(txt_zhiwei != null)
		{
			txt_zhiwei.font = Global.i.nFont;
			txt_zhiwei.renderer.material = Global.i.nFontMat;
		}
		
		txt_visit.font = Global.i.btnFont;
		txt_visit.renderer.material = Global.i.btnMat;
		txt_visit.text = LocalLang.UITxtConst.BTNVISIT;
	}

	public void InitUI()
	{
		// An empty row clears every text, and the Selected(false) call below hides its visit
		// button.
		if(data == null)
		{
			if(txt_lv != null)
			{
				txt_lv.text = string.Empty;
			}
			txt_name.text = string.Empty;
			if(txt_juanxian != null)
			{
				txt_juanxian.text = string.Empty;
			}
			if(txt_zhiwei != null)
			{
				txt_zhiwei.text = string.Empty;
			}
		}
		else
		{
			txt_name.text = data.t_name;
			if(txt_lv != null)
			{
				txt_lv.text = data.t_lv.ToString ();
			}
			if(txt_juanxian != null)
			{
				txt_juanxian.text = data.t_juanxian.ToString ();
			}
			if(txt_zhiwei != null)
			{
				// The post name comes from FamilyPostMgr's dictionary, keyed by the member's
				// t_post.
				txt_zhiwei.text = FamilyPostMgr.i.postAuthoryDic[data.t_post].postName;
			}
		}
		// Each refresh leaves the row unselected, so its visit button starts hidden.
		Selected (false);
	}
	

	public void Selected(bool isShow)
	{
		// The visit button can show only when the row has a member who is not the current user,
		// and then only if isShow is true.
		if(data == null)
		{
			NGUITools.SetActive(t_visit.gameObject,false);
		}
		else if(data.t_userid == DataFactory.MyUserId)
		{
			NGUITools.SetActive(t_visit.gameObject,false);
		}
		else{
			NGUITools.SetActive(t_visit.gameObject,isShow);
		}
	}
	
	void Visit()
	{	
		// Visits the row's user, then closes the family UI.
		ParkMgr.i.VisitUser(data.t_userid);
		FamilyUI.i.OnDestroy();
	}
}
