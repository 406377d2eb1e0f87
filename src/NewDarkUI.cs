/*
 * A full-screen dimming overlay and loading indicator built from one-pixel GUITextures at depth
 * 90000. Setting isAct true starts a fade that darkens the overlay step by step and then animates
 * the wait frames. This runs until isAct is cleared or Constants.darkTimeout passes, which also
 * posts a notice. The depth setters and Top methods instead show one fixed shade with the wait
 * image hidden.
 */
using UnityEngine;

//
// TV 화면에 검은 화면을 진하게 혹은 연하게 덮어씌우기.
//
public class NewDarkUI : MonoBehaviour {
	/// <summary>
	/// Index 0 of these wait frames is used directly, so at least one frame is needed.
	/// </summary>
	public Texture2D[] waitTts;


	public static NewDarkUI i;
	public GUITexture dark;
	public Texture2D[] tts;
	public Texture2D blackTt;
	public Texture2D darkTt;
	public Texture2D darkTtD;
	public Texture2D noneTt;
	public Texture2D whiteTt;

	public GUITexture wait;

	//==== 어둡게하기 관련 ====
	public bool isAppear;
	/// <summary>
	/// appCnt counts frames since the last step, cntVal is the number of frames per step (1 while
	/// fading, 3 while waiting), and ttIdx is the next frame in tts or waitTts.
	/// </summary>
	public int appCnt;
	public int cntVal;
	public int ttIdx;

	public bool isWait;
	public float prevTime;

	private bool _isAct;
	public bool isAct {
		get {
			return _isAct;
		}
		set {
			if ( _isAct == value ){
				return;
			}
			_isAct = value;

			if ( value ){
				dark.texture = tts[ 0 ];
				Tool.DepthComp( 90000, dark );
				Tool.ActComp( true, dark );
				Tool.ActComp( false, wait );

				// Starting appCnt above cntVal makes the first Update take a step at once.
				appCnt = 3; // 3의 배수일 때. 무시(appear 과정에서 체크됨).
				cntVal = 1;
				ttIdx = 1;
				prevTime = Time.time;
				isAppear = true;
				isWait = false;
			}	else {
				Tool.ActComp( false, dark, wait );
				isAppear = false;
			}
		}
	}


	// NGUI는 NoneTt 사용, NGUI가 아닌 경우는 darkTt 사용.
	public float noneDepth { set{
		dark.texture = noneTt;
		Tool.DepthComp( value, dark );
		Tool.ActComp( true, dark );
		Tool.ActComp( false, wait );
	}}
	public float darkDepth { set{
		dark.texture = darkTt;
		Tool.DepthComp( value, dark );
		Tool.ActComp( true, dark );
		Tool.ActComp( false, wait );
	}}
	public void ActInNGUI(){ // NGUI 안에서만 접근.
		dark.texture = darkTt;
		Tool.ActComp( true, dark );
		Tool.ActComp( false, wait );
	}
	public float blackDepth { set{
		dark.texture = blackTt;
		Tool.DepthComp( value, dark );
		Tool.ActComp( true, dark );
		Tool.ActComp( false, wait );
	}}



	public void Awake ()  {
		i = this;

		if ( Global.i == null ){ // 메인 타이틀 로딩씬에서 이 경로를 탄다.
			return;
		}

		_Start();
	}
	//
	// 아주 일부 다소 늦게 실행되는 것만 Start에서, 그 외에는 Awake에서 실행토록.
	//
	private void _Start () {
		tts = new Texture2D[ 5 ]; 
		for ( int i=0; i<tts.Length; ++i ){
			// i from 0 to 4 gives alpha 0.2 to 1.0, so blackTt is opaque.
			Color color = new Color( 0, 0, 0, (i+1f)/ tts.Length );
			tts[ i ] = Tool.Bld1PxTt( color );
		}
		blackTt = tts[ tts.Length-1 ];
		darkTt = Tool.Bld1PxTt( 0, 0, 0, 255* 0.3f );
		darkTtD = Tool.Bld1PxTt( 0, 0, 0, 255* 0.6f ); // 기본의 두배의 어둡기.
		noneTt = Tool.Bld1PxTt( 0, 0, 0, 0 );
		whiteTt = Tool.Bld1PxTt( Color.white );
			
		dark = Tool.BldGuiTt( darkTt,  0, 0, 960, 640, this );
		dark.gameObject.layer = LayerMask.NameToLayer( "DarkUI" );

		ResInfo info = ResInfoMgr.i.GetPic( "Lang/loading01" );
		// This centres the wait image in the 960 by 640 area; for example, an h of 200 puts it at
		// x 380.
		wait = Tool.BldGuiTt( waitTts[ 0 ], (960-info.h)/2f, (640-info.v)/2f, info.h, info.v, this );
		wait.gameObject.layer = LayerMask.NameToLayer( "DarkUI" );

		Tool.DepthComp( 90000, dark, wait );
		Tool.ActComp( false, dark, wait );

	}


	public void Update()  {
		if ( isAppear ){
			Appear();
			Timeout();
		}
	}


	//// 어둡게 보일때 처리.
	private void Appear(){
		appCnt++;
		if ( appCnt < cntVal ){
			return;
		}
		appCnt = 0;
		// Wait mode advances one frame every third Update and wraps back to frame 0.
		if ( isWait || Tool.CompAct( wait ) ){
			if ( ttIdx == waitTts.Length ){
				ttIdx = 0;
			}
			wait.texture = waitTts[ ttIdx ];
			ttIdx++;
		} else {
			// The fade starts at tts[0] and steps once per frame through tts[1] to tts[4]; on the
			// fifth step the wait image appears and the pace slows to every third frame.
			if ( ttIdx == tts.Length ){
				ttIdx = 1;
				cntVal = 3;
				wait.texture = waitTts[ 0 ];
				Tool.ActComp( true, wait );
			} else {
				dark.texture = tts[ ttIdx ];
				ttIdx++;
			}
		}
	}
	private void Timeout(){
		// prevTime is set only when isAct turns on, so the timeout counts from activation, in wait
		// mode too.
		if ( Time.time - prevTime < Constants.darkTimeout ){
			return;
		}
		isAct = false;
		NoticeUi.iNote( LocalLang.DarkUi.timeout );
	}



	///// 최상위 뎁스에 설정. 어둡지않게만.
	public void TopNone(){
		dark.texture = noneTt;
		Tool.DepthComp( 90000, dark  );
		Tool.ActComp( true, dark );
		Tool.ActComp( false, wait );
	}
	public void TopDark(){
		dark.texture = darkTt;
		Tool.DepthComp( 90000, dark  );
		Tool.ActComp( true, dark );
		Tool.ActComp( false, wait );
	}
	public void TopBlack(){
		dark.texture = blackTt;
		Tool.DepthComp( 90000, dark  );
		Tool.ActComp( true, dark );
		Tool.ActComp( false, wait );
	}
	public void Unact(){
		Tool.ActComp( false, dark, wait );
	}


	public void TopWait(){
		// This must come first because the isAct setter resets isWait and cntVal, which the next
		// two lines override. If the overlay is already active, the setter returns early and the
		// timer is not restarted.
		isAct = true;
		isWait = true;
		cntVal = 3; // 대기가 필요한 경우는 대기 기준으로 진행.
		dark.texture = darkTt;
		Tool.ActComp( true, wait );
	}
}
