/*
 * A notification banner that slides in from the bottom and queues later messages. Static iNote
 * variants reach the single instance. _Note lays out and opens the banner when it is folded;
 * otherwise it queues the lines, or for a forever notice replaces the text in place. Update slides
 * the panel in Move and, in Time2Hide, shows the next queued message or closes once hideTime
 * passes. When a closing slide ends, Move opens the next queued message or hides the object.
 * _Start creates the queue and sizes, so it must run before any note.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Facebook;



//
// window error는 작은 창 노티스 참고.
//
public class NoticeUi : MouseUi {
	public static NoticeUi i;

	public Transform trans_top;
	public Transform trans_mid;
	public Transform trans_tx;
	public Transform trans_btm;
	public Transform trans_panel;
	public Transform trans_close;

	public TextMesh txt_content;

	/// <summary>
	/// Height per text line; the middle piece is scaled to this value times the line count.
	/// </summary>
	private float midScaleV;

	/// <summary>
	/// isExt means fully open and isFold means fully closed; both are false while the banner
	/// slides.
	/// </summary>
	private bool isExt;
	private bool isFold;
	private bool isMove;
	private float moveSpeed;
	private float moveTime;
	/// <summary>
	/// moveVal is the distance still to slide; opening adds maxH to it and closing subtracts it.
	/// </summary>
	private float moveVal;

	private float maxH;

	private Queue<string[]> cacheTxss;

	//==== 시간 ====
	private bool isTime;
	private float prevTime;
	private float hideTime;

	//==== 위치 ====
	private float topV, midV, btmV;



	// ================================== public ================================== 
	// 포에버는 중지되지 않고 zone 이동 등에서 계속 증가 주의.
	public static void iNoteForever( string tx, params string[] vals ){
		iNoteForever( string.Format( tx, vals ) );
	}
	public static void iNoteForever( string tx ){
		i.NoteForever( tx );
	}
	public static void iNoteFormat( string tx, params string[] vals ){
		tx = string.Format( tx, vals );
		NoticeUi.iNote( tx );
	}
	public static void iNote( string tx ){
		i.Note( tx );
	}
	public static void iNote( params string[] txs ){
		i.Note( txs );
	}
	public static void Unact(){
		i.isAct = false;
	}


	public static void iUnactAll(){
		i.UnactAll();
	}


	// ================================== private =================================
	private bool _isAct;
	private bool isAct {
		get{return _isAct;}
		set {
			if ( _isAct == value ){
				return;
			}
			_isAct = value;

			if ( value ){
				Show( value );

				isFold = false;
				// Adding rather than assigning keeps any distance left over from an interrupted
				// slide.
				moveVal += maxH;
				moveTime = .2f;

				UpdTime();
				isTime = true;
			}	else {
				isExt = false;
				moveVal -= maxH;
				moveTime = .15f;

				isTime = false;
			}
			isMove = true;
		}
	}

	private void Show( bool isShow ){
		NGUITools.SetActive (this.gameObject, isShow);
	}


	private bool _isForever;
	public bool isForever {
		get {
			return _isForever;
		}
		set{
			if ( _isForever == value ){
				return;
			}
			_isForever = value;
			UpdHideTime();
		}
	}




	public void Awake ()  {
		i = this;
	}
	public void _Start () {
		isFold = true;
		cacheTxss = new Queue<string[]>();

		midScaleV = 28; // mid decor의 y값 scale. 1잘 중앙에 위치해야 한다.
		topV = 50f;
		btmV = 32f;

		txt_content.renderer.material = Global.i.fontWhiteMat;
		txt_content.font = Global.i.font;

		_Unact();
		PostStart();
	}

	private void PostStart(){
	}



	// 패널만 비활성화. 패널 아래에 둔 UI등은 비활성화 하면 안되기에.
	private void _Unact(){
		Tool.ActComp( false, this );
		Tool.SetActiveSelf( this.gameObject, true );
	}



	public void Update () {
		if ( isMove ){	Move();		}

		if ( isTime ){	Time2Hide();	}
	}


	void OnClose(){
		isAct = false;
	}



	private void NoteForever( string tx ){
		Note( tx );
		// Note clears isForever, so setting it afterwards is what gives the infinite hide time.
		isForever = true;
	}
	private void Note( string tx ){
		string[] txs = Tool.BreakLines( tx, Native.i.noticeLen );
		_Note( txs );
		isForever = false;
	}
	private void Note( params string[] txs ){
		_Note( txs );
		isForever = false;
	}
	private void _Note( string[] txs ){
		if ( isFold ){
			Layout( txs );
			isAct = true;
		} else {
			if ( !isAct ){	// 닫히는 과정이면 큐에 적재했다가 이후에 다시 뽑아오기.
				cacheTxss.Enqueue( txs );
			} else if ( isForever ){ // 포에버는 문구 변경해주고 지나가기.
				ForeverPosi( txs.Length );
				Cont( txs );
			} else {
				// Queuing a message while open switches the countdown to noticeHideTimes[0], the
				// value used whenever messages are waiting.
				cacheTxss.Enqueue( txs );
				UpdHideTime();
			}
		}
	}


	private void Move(){
		// The slide ends once less than 1 unit remains.
		if ( Mathf.Abs(moveVal) < 1 ){
			isMove = false;
			moveSpeed = 0;

			if ( isAct ){
				isExt = true;
			} else {
				isFold = true;
				if ( cacheTxss.Count > 0 ){
					_Note( cacheTxss.Dequeue() );
				} else {
					Show( false );
				}
			}
			return;
		}
		// SmoothDamp toward the remaining distance gives this frame's step, which is passed to
		// NGuiEVDelta and taken off moveVal.
		float val = Mathf.SmoothDamp( 0, moveVal, ref moveSpeed, moveTime );
		moveVal -= val;

		NGUITools.NGuiEVDelta( trans_panel, val );
	}


	private void Time2Hide(){
		if ( Time.time - prevTime > hideTime ){
			// A queued message replaces the text in place without sliding, and the countdown
			// restarts.
			if ( cacheTxss.Count > 0 ){
				Layout( cacheTxss.Dequeue() );
				UpdTime();
			} else {
				isAct = false;
			}
		}
	}

	private void Layout( string[] txs ){
		Posi( txs.Length );
		Cont( txs );
		SoundManager.Instance.PlaySound( "notice", false );
	}


	private void ForeverPosi( int len ){
		float midHeight = midScaleV * len;
		// Example: 2 lines give midHeight 56, so posiY = -320 + 28 + 32 = -260, the open position
		// above the bottom edge.
		float posiY = -320f +  midHeight/2 + btmV ;
		NGUITools.NGuiEV( trans_panel, posiY );

		maxH = topV + midHeight + btmV;

		InitPosition( midHeight );

	}

	private void InitPosition(float midHeight){
		Vector3 v3 = trans_mid.localScale;
		float temp = midHeight;
		v3.y = temp;
		trans_mid.localScale = v3;

		trans_tx.localPosition = new Vector3( 0, trans_mid.localPosition.y, -1);
		trans_close.localPosition = new Vector3( trans_close.localPosition.x, trans_mid.localPosition.y, 0 );
		// The top and bottom pieces sit on the middle piece's edges; for example, 3 lines give a
		// height of 84, so the top sits at 42 and the bottom at -42.
		trans_top.localPosition = new Vector3( 0, v3.y/2, 0 );
		trans_btm.localPosition = new Vector3( 0, -v3.y/2, 0 );

	}

	private void Posi( int len ){

		if ( isFold ){
			float midHeight = midScaleV * len;
			// When folded, the panel starts lower down; for example, 2 lines give -320 - 28 - 50 =
			// -398, which is exactly maxH (138) below the open position of -260.
			float posiY = -320f -  midHeight/2 -topV ;
	
			NGUITools.NGuiEV( trans_panel, posiY );


			maxH = topV + midHeight + btmV;
			InitPosition( midHeight );
		} else {
			// 위치 수정.
			float midHeight = midScaleV * len;
			// When already open, the panel moves straight to the open position.
			float posiY = -320 + midHeight/2 + btmV;
			NGUITools.NGuiEV( trans_panel, posiY );


			maxH = topV + midHeight + btmV;
			InitPosition( midHeight );
		}
	}


	private void Cont( string[] txs ){
		txt_content.text = Tool.Concat( txs );
	}



	private void UpdTime(){
		prevTime = Time.time;
		UpdHideTime();
	}
	private void UpdHideTime(){
		if ( isForever ) {
			// A forever notice is never hidden by the timer.
			hideTime = float.PositiveInfinity;
		} else if ( cacheTxss.Count > 0 ){
			hideTime = Constants.noticeHideTimes[ 0 ];
		} else {
			hideTime = Constants.noticeHideTimes[ 1 ];
		}
	}






	void UnactAll () {
		// Clearing the queue first means the closing slide ends by hiding the banner rather than
		// opening a queued message.
		cacheTxss.Clear();
		isAct = false;
	}
}
