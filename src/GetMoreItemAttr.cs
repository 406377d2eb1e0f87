/*
 * A "more" row in a market list: clicking it sends a request for its stored type and request id,
 * then destroys the row.
 */
using UnityEngine;

public class GetMoreItemAttr : BaseDragItem {
	
	public TextMesh m_txtText;
	
	#region private
	private int m_nType;
	private int m_nRqUUID;
	#endregion
	#region function Functions
	public void SetData( int type, int uuid )
	{
		m_nType = type;
		m_nRqUUID = uuid;
		m_txtText.text = LocalLang.Market.MORE;
	}
	
	void OnBtnClick( GameObject obj )
	{
		if( obj == this.gameObject )
		{
			MarketMgr.i.SendGetRQ( m_nType, m_nRqUUID );
			
			//因为发送请求后在重新加载列表之前，如果SetDispaly，可能进入该函数，故先删除之
			Object.Destroy( this.gameObject );
		}
	}
	#endregion
}
