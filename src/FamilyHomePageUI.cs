/*
 * Acts as the root of the family screens. OpenUI loads the CreateFamily scene additively on first
 * use and otherwise reactivates the existing root. Each show registers the root with BgClose,
 * opens the home page and hides the creation panel.
 */
using UnityEngine;

public class FamilyHomePageUI : MonoBehaviour
{
	private static FamilyHomePageUI _i;

	public static FamilyHomePageUI i {
		get { return _i;}
	}

	[HideInInspector]
	public bool
		isAct {
		get { return Tool.IsObjActive (gameObject); }
	}
	
	public static void OpenUI ()
	{
		if (_i == null) {
			Application.LoadLevelAdditive ("CreateFamily");
		} else if (!i.isAct) {
			i.SetAwake (true);
		}
	}
	
	public void SetAwake (bool isAwake)
	{
		NGUITools.SetActive (gameObject, isAwake);
		if (isAwake) {
			FreshUI ();		
		}
	}

	void Awake ()
	{
		_i = this;
		transform.parent = Global.i.transform;
	}

	void Start ()
	{
		BgClose.SetTarget(this.transform);
	}
	
	public void FreshUI ()
	{
		BgClose.SetTarget(this.transform);
		// 进入HomePageUI
		HomePageUI.OpenUI ();
		// 初始化创建页面
		CreateFamilyUI.i.SetAwake (false);
	}
	
	public void GC ()
	{
		GameObject.Destroy (gameObject);
		// Clearing _i lets the next OpenUI load the scene again.
		_i = null;
	}

	void OnDestroy(){
		_i = null;
	}
}
