/*
 * Lazily created singleton that gates startup in three stages using flags. Login, load and parse
 * must all report before Global.i.AdoptDog runs, an adoption report triggers Global.i.LoadScene,
 * and reference, UI and house reports together trigger Global.i.EnterScene. Reports within a stage
 * may arrive in any order, and each one nudges LoadUi.i.GoFaster.
 */
using UnityEngine;

public class Checker {
	#region flag
	bool isLogin;
	bool isLoad;
	bool isParse;

	bool isAdopt;

	bool isRef;
	bool isUi;
	bool isHouse;
	#endregion
	#region singleton
	static Checker _i;
	/// <summary>
	/// The constructor is private, so the only instance comes from i; LogoutGC drops it, so the
	/// next access starts with every flag false.
	/// </summary>
	Checker() {}
	public static Checker i {
		get {
			if( _i == null )
				_i = new Checker();
			return _i;
		}
	}
	public static void LogoutGC() {
		_i = null;
	}
	#endregion

	public void LoginOk() {
		Debug.Log( "[Checker.LoginOk]" );
		isLogin = true;
		ChkPrep();
	}
	public void LoadOk() {
		Debug.Log( "[Checker.LoadOk]" );
		isLoad = true;
		ChkPrep();
	}
	public void ParseOk() {
		Debug.Log( "[Checker.ParseOk]" );
		isParse = true;
		ChkPrep();
	}
	void ChkPrep() {
		LoadUi.i.GoFaster();
		if( isLogin&&isLoad&&isParse ) {
			Debug.Log( "[Checker.ChkPrep] Preparation is ok and start to adopt puppy." );
			// The stage's flags are cleared before AdoptDog, so adoption fires again only after
			// all three reports arrive anew.
			isLogin = false;
			isLoad = false;
			isParse = false;
			Global.i.AdoptDog();
		}
	}
	public void AdoptOk() {
		Debug.Log( "[Checker.AdoptOk]" );
		isAdopt = true;
		ChkAdopt();
	}
	void ChkAdopt() {
		if( LoadUi.i != null )
			LoadUi.i.GoFaster();
		// Adoption is a one-flag stage, so each AdoptOk leads straight to LoadScene.
		if( isAdopt ) {
			Debug.Log( "[Checker.ChkAdopt] Puppy is ok and start to load scene." );
			isAdopt = false;
			Global.i.LoadScene();
		}
	}
	public void RefOk() {
		Debug.Log( "[Checker.RefOk]" );
		isRef = true;
		ChkScene();
	}
	public void UiOk() {
		Debug.Log( "[Checker.UiOk]" );
		isUi = true;
		ChkScene();
	}
	public void HouseOk() {
		Debug.Log( "[Checker.HouseOk]" );
		isHouse = true;
		ChkScene();
	}
	void ChkScene() {
		if( LoadUi.i != null )
			LoadUi.i.GoFaster();
		if( isRef&&isUi&&isHouse ) {
			Debug.Log( "[Checker.ChkScene] Scenes is ok and start to enter game." );
			isRef = false;
			isUi = false;
			isHouse = false;
			Global.i.EnterScene();
		}
	}
}
