/*
 * A message record holding the sender, type, '|'-separated parameters, gift or interaction data,
 * and callbacks for its dialog buttons.
 */
using System;

public class MsgData : BaseData
{
	public string uuid;
	public string UserId;
	public string fromId;
	public string fromName;
	public int type; //0:系统通知,1:给你新祝福
	public int alertType;//消息栏是否提示
	public string MsgId;
	string[] paramValues;
	public string param;
	
	public string DateCreate;
	public string DateModified;

	public GiftData gift;
	public InterData interData;

	//用来代替静态字段的参数
	public OkFunction OkFunc = null;
	public object OkParam = null;
	public CancelFunction CancelFunc = null;
	public object cancelParam = null;
	public CloseFunction closeFunc = null;
	public object closeParam = null;

	public MsgData ()
	{
	}
	
	public override void Init (string key)
	{
		base.Init (key);
		UserId = key;
	}
	
	public bool isNotice	
	{
		// Type 9 counts as a notice.
		get{ return type == 9;}
	}
	
	public string[] ParamValues
	{
		get{return paramValues;}
	}
	
	public void SetParamValues(string val)
	{
		// Null is ignored. "a|b|c" gives {"a","b","c"}, and the raw text is kept in param.
		if (val == null) {
			return;
		}
		param = val;
		paramValues = val.Split(new char[]{
			'|'
		});
	}

	/// <summary>
	/// Sets the array only; param keeps its earlier value.
	/// </summary>
	public void SetParamValues(params string[] val)
	{
		this.paramValues = val;
	}
}
