/*
 * A singleton message dialog. OpenUI loads the LvMsg scene on first use, and that scene's Awake
 * registers the instance; later calls just reactivate and clear it. SendMsg rejects empty input,
 * then adds the Base64-encoded text to the static json under the static key and sends it, so
 * callers must set both statics first.
 */
using UnityEngine;
public class LeaveMsgUI : MonoBehaviour
{
	
	#region private

	private static LeaveMsgUI _i;
	public Transform btn_send;
	public YxInput yx_input;
	public Transform btn_close;
	public TextMesh txt_send;

	#endregion

	#region public

	public static string key;
	[HideInInspector]
	public static JSONObject json;
	
	
	#endregion
	public static LeaveMsgUI i{get{return _i;}}
	#region function Functions
	public static void OpenUI()
	{
		if( i == null ) 
		{
			// i stays null until the loaded scene's Awake runs.
			Application.LoadLevelAdditive ("LvMsg");
		}
		else
		{
			if( !i.isAct )
			{
				i.SetAwake(true);
			}
		}
		
	}	
	#endregion

	#region call back functions
	#endregion	
	
	#region Properties
	[HideInInspector]
	public bool isAct { get { return Tool.IsObjActive( this.gameObject ); } }
	public void SetAwake(bool isShow)
	{
		NGUITools.SetActive(this.gameObject,isShow);
		// Because the text is cleared on each show, a reopened dialog never keeps old text.
		if( isShow ) FreshUI();
	}
	#endregion

	#region private functioins
	void Awake ()  {
		_i = this;
		this.transform.parent = Global.i.transform;// 签名给平台UI下面，让平台的关闭按钮可见
	}
	
	void Start ()  {
		InitFont();
	}
	void InitFont()
	{
		txt_send.font = Global.i.btnFont;
		txt_send.renderer.material = Global.i.btnMat;
		txt_send.text = LocalLang.SEND_MSG;

		yx_input.label.font = Global.i.nFont;
		yx_input.label.renderer.material = Global.i.nFontMat;
	}
	void FreshUI()
	{
		yx_input.text = string.Empty;
		yx_input.label.text = string.Empty;
	}
	void SendMsg()
	{
		if( string.IsNullOrEmpty( yx_input.text ) )
		{
			// Empty input shows a prompt and leaves the dialog open.
			TipDlg.i.AlertMsg( LocalLang.CommConst.STR_PROMPT, LocalLang.LVMSG_NULL, LocalLang.OK );
			return;
		}
		if( json == null )
		{
			Debug.LogError("json is null in lvmsg scene");
			return;
		}
		// 需要编码utf-8格式数据
		json.Add( key, CommonUtils.Base64Encode(yx_input.text) );
		GameUtils.SendMsg( json);
		SetAwake( false );
	}
	void Close()
	{
		SetAwake(false);
	}
	#endregion
}
