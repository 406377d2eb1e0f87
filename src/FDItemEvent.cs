/*
 * Shows one row of level and donation values from its data and picks a background by index 0 or 1;
 * the row's input field is visible only while the row is selected.
 */
using UnityEngine;

public class FDItemEvent : MonoBehaviour {
	// 等级
	private int lv;
	// 捐献额
	private int juanXian;
	// 输入框
	public YxInput yx_input;
	public TextMesh txt_lv;
	public TextMesh txt_juanxian;
	public DeviceInfo data;
	public UISprite bg;
	[HideInInspector]
	public int index;
	
	void Start(){
		InitFont ();
	}
	
	public void InitFont(){
		yx_input.label.font = Global.i.nFont;
		yx_input.label.renderer.material = Global.i.nFontMat;
		
		txt_lv.font = Global.i.nFont;
		txt_lv.renderer.material = Global.i.nFontMat;
		txt_juanxian.font = Global.i.nFont;
		txt_juanxian.renderer.material = Global.i.nFontMat;
	}
	
	public void InitUI(){
		txt_lv.text = data.lv.ToString();
		txt_juanxian.text = data.juanxian.ToString();
		// Indices other than 0 and 1 keep whatever sprite the background already has.
		if(index==0){
			bg.spriteName = "oushu";
		}else if(index==1){
			bg.spriteName = "jishu";
		}
		Selected(false);
	}
	
	public void Selected(bool isSelelcted){
		NGUITools.SetActive (yx_input.gameObject, isSelelcted);
	}
}
