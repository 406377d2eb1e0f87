/*
 * Renders one family entry in the home-page list. InitUI fills the texts from data, picks a
 * background by position and starts loading the family photo; the callback sets the photo texture
 * once the download succeeds.
 */
using UnityEngine;

public class HFamilyItem : MonoBehaviour {
	[HideInInspector]
	public FamilyInfo data;
	public Transform t_selectedbg;	// 选中背景
	public TextMesh txt_lv;
	public TextMesh txt_name;
	public TextMesh txt_leadername; // 族长名
	public TextMesh txt_dognum; // 族员数
	public TextMesh txt_money;  // 族热度
	public Material mat;
	public UITexture photo;
	public UISprite bg;

	void Awake()
	{
		// Each item clones the material, so setting one photo's texture does not change every item
		// that shares mat.
		photo.material = Object.Instantiate(mat) as Material;
	}

	void Start(){
		InitFont ();
	}
	
	public void Select(bool isSelected){
		NGUITools.SetActive (t_selectedbg.gameObject, isSelected);
	}
	
	void InitFont(){
		txt_lv.font = Global.i.nFont;
		txt_lv.renderer.material = Global.i.nFontWhiteMat;
		
		txt_name.font = Global.i.nFont;
		txt_name.renderer.material = Global.i.nFontMat;

		txt_money.font = Global.i.nFont;
		txt_money.renderer.material = Global.i.nFontMat;
		
		txt_dognum.font = Global.i.nFont;
		txt_dognum.renderer.material = Global.i.nFontMat;
		
		txt_leadername.font = Global.i.nFont;
		txt_leadername.renderer.material = Global.i.nFontMat;
	}
	
	public void InitUI(int i){
		// Backgrounds cycle every three rows: index 0 gives paizi, 4 gives paizi1 and 5 gives
		// paizi2.
		int pzIdx = i % 3;
		string pzName = "paizi";
		if (pzIdx > 0) {
			pzName += pzIdx;
		}
		bg.spriteName = pzName;
		Select (false);
		txt_lv.text = data.f_level.ToString ();
		txt_name.text = data.f_name;
		txt_dognum.text = data.f_num.ToString ();
		txt_leadername.text = data.f_leaderName;
		txt_money.text = data.f_money.ToString ();
		SetPhoto ();
	}

	private void SetPhoto(){
		SetPhoto (data);
	}
	public void SetPhoto(FamilyInfo data){
		GameUtils.GetWWW (new ImgData () {
			HeadUrl = data.headURL,
			ImgVer = data.imgVer
		}, new LoadCallback (GetResCallback), data);
	}
	
	public void GetResCallback(WWW www,object param){
		// Failed or empty downloads leave the previous photo in place.
		if(www==null || !string.IsNullOrEmpty(www.error) || www.texture == null){
			return;
		}
		photo.material.mainTexture = www.texture;
	}
}
