/*
 * Runs the root of the family screen. OpenUI loads the "Family" scene additively when no instance
 * exists and otherwise reactivates the existing one. Awake registers the instance and moves it
 * under Global. Each time the screen is shown, FreshUI points BgClose at it, opens the main page
 * and hides the other family panels. GC clears the family managers' data and destroys the screen,
 * and LogouGC does the same clearing for logout without touching any object.
 */
using UnityEngine;

/**********
*功能：家族界面
***********/

public class FamilyUI : MonoBehaviour {
	private static FamilyUI _i;	
	
	public static FamilyUI i{
		get{return _i;}
	}
	
	public static void OpenUI(){
		if( _i == null ){
			// _i stays null until the loaded scene's FamilyUI runs Awake.
			Application.LoadLevelAdditive("Family");
		}else if(!i.isAct){
			i.SetAwake(true);
		}
	}
	
	/// <summary>
	/// 是否激活
	/// </summary>
	[HideInInspector]
	public bool isAct{
		get{return Tool.IsObjActive(gameObject);}
	}
	
	/// <summary>
	/// 是否显示
	/// </summary>
	public void SetAwake( bool isShow ){
		NGUITools.SetActive(gameObject,isShow);
		if( isShow ){
			FreshUI();
		}
	}
	
	void Awake(){
		_i = this;	
		// Makes the screen a child of the Global object.
		transform.parent = Global.i.transform;		
	}
	
	
	// Use this for initialization
	void Start () {
		FMainPageUI.OpenUI();
		BgClose.SetTarget(transform);
	}
	
	/// <summary>
	/// Every panel it hides must already have its static i set, because each call goes through that
	/// instance.
	/// </summary>
	public void FreshUI(){
		BgClose.SetTarget(transform);
		FMainPageUI.OpenUI();
		FJuanXianUI.i.SetAwake(false);
		FMemberLookUI.i.SetAwake(false);
		FMembermgrUI.i.SetAwake(false);
		FDeviceMgrUI.i.SetAwake(false);
		FStorageUI.i.SetAwake(false);
		FamilyMgrUI.i.SetAwake(false);
		FUpgradeUI.i.SetAwake(false);
		FPostMgrUI.i.SetAwake(false);
		FDelcareUI.i.SetAwake(false);
		FamilyAssignUI.i.SetAwake(false);
	}
	
	/// <summary>
	/// 垃圾回收
	/// </summary>
	public void GC(){
		FamilyMembersMgr.GC();
		FamilyPostMgr.GC();
		FDeviceMgrMsg.GC();
		FMainPageMgr.GC();
		FUpgradeMgr.GC();
        Destroy(gameObject);
	}
	
    /// <summary>
    /// 退出登录垃圾回收
    /// </summary>
    public static void LogouGC(){
        FamilyMgr.GC();
        FamilyMembersMgr.GC();
        FamilyPostMgr.GC();
        FDeviceMgrMsg.GC();
        FMainPageMgr.GC();
        FUpgradeMgr.GC();
    }

	public void OnDestroy(){
		// Clearing _i makes the next OpenUI load the scene again.
		_i = null;
		Destroy(gameObject);
	}
}
