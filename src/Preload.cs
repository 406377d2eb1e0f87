using UnityEngine;
using System.Collections;


//
// 프리로딩에서 시작, 게임로딩으로만 진입. go - back - 등에서 발생하므로 index체크가 안됨.
//
public class Preload : MonoBehaviour {

	public bool isChk;

	/// <summary>
	/// Scene index 0 is loaded asynchronously.
	/// </summary>
	public static void LoadGame(){
		Application.LoadLevelAsync ( 0 );
	}


	/// <summary>
	/// Waits one frame before it starts polling whether level 1 can be streamed.
	/// </summary>
	public IEnumerator Start () {
		yield return new WaitForEndOfFrame();

		isChk = true;
}


	public void Update () {
		if ( isChk && Application.CanStreamedLevelBeLoaded( 1 ) ){
			isChk = false;
			LoadGame();
		}
	}
}
