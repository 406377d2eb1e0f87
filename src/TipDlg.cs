/*
 * Shows one modal tip dialog at a time, either an alert with a single button or a confirm with OK
 * and Cancel. Queued requests become MsgProp entries in a static list. ShowUI takes the head of
 * that list only while the dialog object is inactive, and each button handler hides the dialog,
 * runs the stored callback with its parameter, then calls ShowUI for the next entry. Overloads
 * that take raw strings bypass the queue and clear nowProp, so their buttons fire no callback.
 */
#pragma warning disable 109
public class TipDlg : UnityEngine.MonoBehaviour
{
	public const int COUNT_PER_LINE = 28;
	public const int TYPE_ALERT = 1;
	public const int TYPE_CONFIRM = 2;
	/// <summary>
	/// Set in Awake, so i returns null until this component has woken.
	/// </summary>
	private static TipDlg _i;
	public UnityEngine.TextMesh m_title;
	public UnityEngine.TextMesh m_content;
	public UnityEngine.Transform m_top;
	public UnityEngine.Transform m_center;
	public UnityEngine.Transform m_bottom;
	public UnityEngine.GameObject m_okBtn;
	public UnityEngine.TextMesh m_txtOKBtn;
	public UnityEngine.GameObject m_cancalBtn;
	public UnityEngine.TextMesh m_txtCancelBtn;
	public UnityEngine.GameObject m_btn;
	public UnityEngine.TextMesh m_txtBtn;
	public UISprite m_btmSprite;
	public UISprite m_topSprite;
	/// <summary>
	/// Static FIFO of pending messages, with index 0 shown next; it is shared by every instance and
	/// outlives any one of them.
	/// </summary>
	private static System.Collections.Generic.List<MsgProp> msgList = new System.Collections.Generic.List<MsgProp>();
	public static TipDlg i
	{
		get
		{
			return   _i;
		}
	}
	/// <summary>
	/// The message on screen. The button handlers read its callbacks, and null means no callback
	/// runs.
	/// </summary>
	private MsgProp nowProp;
	
	private void  Awake()
	{
		 _i = this;
	}
	
	private void  Start()
	{
		InitFont();
        // Hidden only after the fonts are set, so isAct starts false and the first ShowUI call can
        // display.
        NGUITools.SetActive(gameObject, false);
		
		return;
	}
	
	private void  InitFont()
	{
		 m_title.font = Global.i.btnFont;
		m_title.renderer.material = Global.i.btnMat;
		m_content.font = Global.i.nFont;
		m_content.renderer.material = Global.i.nFontMat;
		m_txtBtn.font = Global.i.btnFont;
		m_txtBtn.renderer.material = Global.i.btnMat;
		m_txtCancelBtn.font = Global.i.btnFont;
		m_txtCancelBtn.renderer.material = Global.i.btnMat;
		m_txtOKBtn.font = Global.i.btnFont;
		m_txtOKBtn.renderer.material = Global.i.btnMat;
		
		return;
	}
	
	public void  AlertMsg(int type, string title, string content, string strOK, string strCancel, BtnClickCall okCall, object okParam, BtnClickCall cancelCall, object cancelParam)
	{
		UnityEngine.Debug.Log("[TipDlg.AlertMsg]");
		 var prop = new MsgProp();
		prop.type = type;
		prop.isId = false;
		prop.Title = title;
		prop.Content = content;
		prop.okCall = okCall;
		prop.cancelCall = cancelCall;
		prop.okParam = okParam;
		prop.cancelParam = cancelParam;
		prop.strOK = strOK;
		prop.strCancel = strCancel;
		msgList.Add(prop);
		ShowUI();
		
		return;
	}
	
	/// <summary>
	/// Title and content come from MsgManager by id. An unknown id (null result) drops the request
	/// without queueing it, and param is kept for GetFormatContent at show time.
	/// </summary>
	public void  AlertMsg(int type, string msgId, BtnClickCall okCall, object okParam, BtnClickCall cancelCall, object cancelParam, params object[] param)
	{
		UnityEngine.Debug.Log("[TipDlg.AlertMsg] msgId : " + msgId);
		 var getProp = MsgManager.GetMsgProp(msgId);
		if(getProp == null){
			return;
		}
		 var prop = new MsgProp();
		prop.type = type;
		prop.Id = msgId;
		prop.Title = getProp.Title;
		prop.Content = getProp.Content;
		prop.okCall = okCall;
		prop.cancelCall = cancelCall;
		prop.param = param;
		prop.okParam = okParam;
		prop.cancelParam = cancelParam;
		msgList.Add(prop);
		ShowUI();
		
		return;
	}
	
	public bool  isAct
	{
		get
		{
			return Tool.IsObjActive(gameObject);
		}
	}
	
	private void  ShowUI()
	{
		if(msgList.Count <= 0){
			return;
		}
		// While a dialog is visible, the new entry stays queued until a button handler hides the
		// dialog and calls ShowUI again.
		if(isAct){
			return;
		}
		 nowProp = msgList[0];
		msgList.RemoveAt(0);
		string title;
		string content;
		title = nowProp.Title;
		content = nowProp.GetFormatContent();
		// An entry whose type is neither constant is already dequeued here but shows nothing, so
		// later entries wait for the next ShowUI call.
		switch(nowProp.type){
		case TYPE_ALERT:
			Alert_Msg(title, content, nowProp.strOK);
			break;
		case TYPE_CONFIRM:
			Alert_Msg(title, content, nowProp.strOK, nowProp.strCancel);
			break;
		}
		
		return;
	}
	
	private void  Alert_Msg(string strTitle, string strContent, string strOkBtn, string strCancalBtn)
	{
		// Returns before activation, so a dequeued entry with empty content is dropped and the
		// dialog stays hidden.
		if(string.IsNullOrEmpty(strContent)){
			return;
		}
		// Null or empty button text keeps whatever label the previous dialog set.
		if(!string.IsNullOrEmpty(strOkBtn)){
			m_txtOKBtn.text = strOkBtn;
		}
		if(!string.IsNullOrEmpty(strCancalBtn)){
			m_txtCancelBtn.text = strCancalBtn;
		}
		m_title.text = strTitle;
		string[] getLines;
		getLines = Tool.BreakLines(strContent, COUNT_PER_LINE);
		m_content.text = Tool.BreakLine(strContent, COUNT_PER_LINE);
		 var change = m_center.transform.localScale;
		// The center piece grows 60 units per wrapped line. For example, 3 lines give 180, which
		// puts the top at 89 and the bottom at -89.
		change.y = (float)60 * getLines.Length;
		m_center.transform.localScale = change;
		m_center.transform.localPosition = UnityEngine.Vector3.zero;
		m_content.transform.localPosition = new UnityEngine.Vector3(0, 0, -1);
		m_top.transform.localPosition = new UnityEngine.Vector3(0, change.y / 2 - 1, 0);
		m_bottom.transform.localPosition = new UnityEngine.Vector3(0, -change.y / 2 + 1, 0);
		NGUITools.SetActive(gameObject, true);
		// The confirm layout hides the single button and shows OK and Cancel together.
		NGUITools.SetActive(m_btn.gameObject, false);
		NGUITools.SetActive(m_okBtn, true);
		NGUITools.SetActive(m_cancalBtn, true);
		
		return;
	}
	
	private void  Alert_Msg(string strTitle, string strContent, string strBtn)
	{
		if(string.IsNullOrEmpty(strContent)){
			return;
		}
		if(!string.IsNullOrEmpty(strBtn)){
			m_txtBtn.text = strBtn;
		}
		m_title.text = strTitle;
		string[] getLines;
		getLines = Tool.BreakLines(strContent, COUNT_PER_LINE);
		m_content.text = Tool.BreakLine(strContent, COUNT_PER_LINE);
		 var change = m_center.transform.localScale;
		change.y = (float)60 * getLines.Length;
		m_center.transform.localScale = change;
		m_center.transform.localPosition = UnityEngine.Vector3.zero;
		m_content.transform.localPosition = UnityEngine.Vector3.zero;
		// The alert layout uses different edge offsets. With 3 lines the top sits at 85 and the
		// bottom at -87.
		m_top.transform.localPosition = new UnityEngine.Vector3(0, change.y / 2 - 5, 0);
		m_bottom.transform.localPosition = new UnityEngine.Vector3(0, -change.y / 2 + 3, 0);
		NGUITools.SetActive(gameObject, true);
		NGUITools.SetActive(m_okBtn, false);
		NGUITools.SetActive(m_cancalBtn, false);
		NGUITools.SetActive(m_btn.gameObject, true);
		
		return;
	}
	
	public void  AlertMsg(string strTitle, string strContent, string strBtn)
	{
		// Clearing nowProp stops a button press from firing the previous message's callback, and
		// the queue still resumes afterwards.
		nowProp = null;
		Alert_Msg(strTitle, strContent, strBtn);
		
		return;
	}
	
	public void  AlertMsg(string strContent)
	{
		nowProp = null;
		// Routes to the wider layout, which wraps at 36 characters instead of 28.
		Alert_Msg_Scale_Width(LocalLang.CommConst.STR_PROMPT, strContent, LocalLang.UITxtConst.BTNOK);
		
		return;
	}
	
	public void  Alert_Msg_Scale_Width(string strTitle, string strContent, string strBtn)
	{
		if(string.IsNullOrEmpty(strContent)){
			return;
		}
		if(!string.IsNullOrEmpty(strBtn)){
			m_txtBtn.text = strBtn;
		}
		m_title.text = strTitle;
		string[] getLines;
		getLines = Tool.BreakLines(strContent, 36);
		m_content.text = Tool.BreakLine(strContent, 36);
		 var change = m_center.transform.localScale;
		// Height is capped at 640 minus both sprite heights plus 50. With sprites 100 high, 10
		// lines (600) clamp to 490, while the text still holds all 10 lines.
		change.y = UnityEngine.Mathf.Clamp((float)60 * getLines.Length, getLines.Length, 640 - m_btmSprite.transform.localScale.y - m_topSprite.transform.localScale.y + 50);
		m_center.transform.localScale = change;
		m_center.transform.localPosition = UnityEngine.Vector3.zero;
		m_content.transform.localPosition = UnityEngine.Vector3.zero;
		m_top.transform.localPosition = new UnityEngine.Vector3(0, change.y / 2 - 5, 0);
		m_bottom.transform.localPosition = new UnityEngine.Vector3(0, -change.y / 2 + 3, 0);
		NGUITools.SetActive(gameObject, true);
		NGUITools.SetActive(m_okBtn, false);
		NGUITools.SetActive(m_cancalBtn, false);
		NGUITools.SetActive(m_btn.gameObject, true);
		
		return;
	}
	
	public void  AlertMsg(string strTitle, string strContent, string strOkBtn, string strCancalBtn, BtnClickCall okCall)
	{
		// Goes through the queued path, so okCall later runs with a null parameter.
		AlertMsg(TYPE_CONFIRM, strTitle, strContent, strOkBtn, strCancalBtn, okCall, null, null, null);
	}

	public void  AlertMsg(string strTitle, string strContent, string strOkBtn, string strCancalBtn)
	{
		nowProp = null;
		Alert_Msg(strTitle, strContent, strOkBtn, strCancalBtn);
		
		return;
	}
	
	private void  OnClickOK()
	{
		NGUITools.SetActive(gameObject, false);
		// With no callback set, the next queued message is shown at once.
		if(nowProp == null || nowProp.okCall == null){
			ShowUI();
			return;
		}
		// The callback runs after hiding and before ShowUI. If it queues a message, that message
		// shows at once, and the following ShowUI then returns because the dialog is active.
		nowProp.okCall( nowProp.okParam);
		ShowUI();
		
		return;
	}
	
	private void  OnClickCancel()
	{
		NGUITools.SetActive(gameObject, false);
		if(nowProp == null || nowProp.cancelCall == null){
			ShowUI();
			return;
		}
		// Cancel mirrors OK, using cancelCall and cancelParam from the same entry.
		nowProp.cancelCall( nowProp.cancelParam);
		ShowUI();
		
		return;
	}
	
	private void  OnClose()
	{
		// Closing runs no callback but still advances the queue.
		NGUITools.SetActive(gameObject, false);
		ShowUI();
		
		return;
	}
	
	/// <summary>
	/// The string array reaches the object[] overload as the same array, not wrapped as one
	/// element.
	/// </summary>
	public void  AlertMsg(string msgId, BtnClickCall okCall, object okParam, params string[] param)
	{
		AlertMsgType(TYPE_ALERT, msgId, okCall, okParam, null, null, param);
		
		return;
	}
	
	public void  AlertMsg(int type, string msgId, BtnClickCall okCall, object okParam, params string[] param)
	{
		AlertMsgType(type, msgId, okCall, okParam, null, null, param);
		
		return;
	}
	
	/// <summary>
	/// Queues an id-based alert with no callback.
	/// </summary>
	public void  AlertMsg(string msgId, params string[] param)
	{
		AlertMsg(msgId, null, null, param);
		
		return;
	}
	
	/// <summary>
	/// Both callback parameters are null, so each callback receives null.
	/// </summary>
	public void  AlertMsgTypeNullParam(int type, string msgId, BtnClickCall okCall, BtnClickCall cancelCall, params string[] param)
	{
		AlertMsgType(type, msgId, okCall, null, cancelCall, null, param);
		
		return;
	}
	
	public void  AlertMsgType(int type, string msgId, BtnClickCall okCall, object okParam, BtnClickCall cancelCall, object cancelParam, params string[] param)
	{
		AlertMsg(type, msgId, okCall, okParam, cancelCall, cancelParam, param);
		
		return;
	}
	
	public void  AlertMsg(string strTitle, string strContent, string strOK, string strCancel, BtnClickCall okCall, object okParam, BtnClickCall cancelCall, object cancelParam)
	{
		AlertMsg(TYPE_CONFIRM, strTitle, strContent, strOK, strCancel, okCall, okParam, cancelCall, cancelParam);
		
		return;
	}
}
